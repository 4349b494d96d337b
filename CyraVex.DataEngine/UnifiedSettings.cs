/*
 * Shared bit values for settings words: each constant is one bit, except CARDINALITY, a two-bit
 * field, and WEB_PROTECT_SETTINGS, a mask over bits 16 to 27.
 */
namespace CyraVex.DataEngine
{
	public class UnifiedSettings
	{
		public const int SET_LOCK = 0x1;
		public const int SET_OUT = 0x2;
		public const int WEB_INPUT = 0x4;
		public const int WEB_INPUT_INTERNAL = 0x8;
		public const int WEB_OUTPUT = 0x10;
		public const int WEB_OUTPUT_INTERNAL = 0x20;
		public const int RESET_SPACE = 0x40;
		public const int DYNAMIC_SPACE = 0x80;
		public const int CARDINALITY = 0x1800;
		public const int WEB_PROTECT_SETTINGS= 0x0FFF0000;

	}
}

/*
 * Groups chart layout constants in one class: margins, axis tick length, depth, default start and
 * sweep angles, item and point spacing, a no-data message and a trace log path.
 */
namespace CyraVex.Renderer.Chart.Base
{	
	public class Consts
	{
		public const int	POINT_TYPE_COUNT		= 7;
		public const float	TITLE_MARGIN		= 6f;
		public const float	AXIS_MARKS			= 6f;	// the pixel of inside tick of axis (including title font height and etc.)
		public const float	Z_DEPTH				= 10f;
		public const int	DEFAULT_ITEM_WIDTH	= 10;
		public const int	DEFAULT_START_ANGLE	= 135;
		/// <summary>
		/// With the start angle of 135 degrees, a sweep of 270 ends at 405 degrees, which is 45
		/// degrees after one full turn.
		/// </summary>
		public const int	DEFAULT_SWEEP_ANGLE	= 270;
		public const float	DEFAULT_MARGIN		= 20f;
		public const float	DEFAULT_OUTER_MARGIN= 10f;
		public const int	DEFAULT_ITEM_SPACE	= 2;

		public const int	DEFAULT_POINTS_DISTANCE= 4;

		public const int	DEFAULT_SERIES_MARGIN= 2;

		public const string NO_DATA_SOURCE="No data source specified";
	
		public const string TRACE_FILENAME= @"c:\chart_trace.log";
	}
}

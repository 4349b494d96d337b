/*
 * Button flags are powers of two so several can be combined in one value, e.g. Ok|Cancel = 3.
 */
using System.Windows.Forms;

namespace CyraVex.Forms.Messages
{
	public enum MessageBoxButton
	{
		None = 0, Cancel = 1, Ok = 2,
		No = 4, NoToAll = 8, Yes = 16, YesToAll = 32,
		Retry = 64, Ignore = 128, Abort = 256,
	};

	public enum MessageBoxImage
	{
		None = 0, Application, Asterisk, Error, Exclamation, Hand, Information,
		Question, Warning, WinLogo,
	};

	public enum MessageBoxResult
	{
		/// <summary>
		/// Results are sequential rather than bit flags, so exactly one is returned.
		/// </summary>
		None = 0, Abort, Cancel, Ok, No, NoToAll, Yes, YesToAll, Retry, Ignore,
	};
}

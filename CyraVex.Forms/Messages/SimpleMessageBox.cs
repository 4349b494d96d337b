using System.Windows.Forms;

namespace CyraVex.Forms.Messages
{
	/// <summary>
	/// A message box with buttons of the caller's own labels, shown by SimpleExceptionBox without
	/// details. The result is the index of the clicked label.
	/// </summary>
	public static class SimpleMessageBox
	{
		public static int ShowCustomDialog(string text, string caption, MessageBoxImage icon, params string[] buttons)
		{
			return ShowCustomDialog(null, text, caption, icon, -1, buttons);
		}

		public static int ShowCustomDialog(IWin32Window owner, string text, string caption, MessageBoxImage icon, int defaultButton, params string[] buttons)
		{
			return SimpleExceptionBox.ShowCustomDialog(owner, text, null, caption, icon, defaultButton, buttons);
		}
	}
}

/*
 * Opens the modal information dialog for one of the four applications. Each public method passes
 * its enum value and the caller's display name to a shared helper, which blocks until the user
 * closes the dialog.
 */
namespace CyraVex.Forms.AppInfo
{
	public static class Info
	{
		private static void Show(CyraVexApplication app, string appName)
		{
			// The using block disposes the dialog once ShowDialog returns, because a modal form is
			// hidden when it closes rather than disposed.
			using (AppInfoDialog dlg = new AppInfoDialog(app, appName))
			{
				dlg.ShowDialog();
			}
		}

		public static void ShowManagementStudio(string appName)
		{
			Show(CyraVexApplication.ManagementStudio, appName);
		}

		public static void ShowDevelopmentStudio(string appName)
		{
			Show(CyraVexApplication.DevelopmentStudio, appName);
		}

		public static void ShowIntegrationStudio(string appName)
		{
			Show(CyraVexApplication.IntegrationStudio, appName);
		}

		public static void ShowSolutionExplorer(string appName)
		{
			Show(CyraVexApplication.SolutionExplorer, appName);
		}
	}

}

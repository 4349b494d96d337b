/*
 * Names the four applications whose information dialog can be shown.
 */
using System.Windows.Forms;
using CyraVex.Client;
using CyraVex.Forms.AppInfo;

namespace CyraVex.Forms.AppInfo
{
	internal enum CyraVexApplication
	{
		ManagementStudio, DevelopmentStudio, IntegrationStudio, SolutionExplorer
	}
}

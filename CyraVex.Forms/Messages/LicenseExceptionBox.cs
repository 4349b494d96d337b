/*
 * Shows why a licensed module cannot be used. It asks the license service at serviceAddress for
 * per-module usage and builds a text listing each matching module with its current users, then
 * passes that text to SimpleExceptionBox. If the usage query throws, the exception is first shown
 * in an ExceptionDialog. After that, as with a null result, only a warning naming the server is
 * shown and Abort is returned.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

using static CyraVex.Certificate.Licenses.Enums;
using CyraVex.Client;
using CyraVex.Certificate;
using CyraVex.Service.Client.Certificate;
using CyraVex.Certificate.Objects;
using CyraVex.Resources;


namespace CyraVex.Forms.Messages
{
	public class LicenseExceptionBox
	{
		public static MessageBoxResult ShowDialog( string serviceAddress, ModuleType moduleType )
		{
			// Same dialog with no owner window.
			return ShowDialog( null, serviceAddress, moduleType );
		}

		public static MessageBoxResult ShowDialog( IWin32Window owner, string serviceAddress, ModuleType moduleType )
		{
			// A whitespace-only address counts as missing and throws, just like null or empty.
			if( String.IsNullOrWhiteSpace( serviceAddress ) )
				throw new ArgumentNullException( "serviceAddress" );

			Assembly myAssembly = typeof(LicenseExceptionBox).Assembly;

			StringBuilder msg = new StringBuilder();
			string exceptionMessage = null;
			string moduleName = TypeDescriptor.GetConverter( typeof( ModuleType ) ).ConvertToString( moduleType );

			ModuleInfo[] moduleInfos = null;
			try
			{
				moduleInfos = new CertificateClient( null ).LicenseUsage( serviceAddress );
			}
			catch( Exception ex )
			{
				using( Exceptions.ExceptionDialog dialog = new Exceptions.ExceptionDialog( ex ) )
				{
					dialog.ShowDialog();
				}
			}

			if( moduleInfos != null )
			{
				// Wyœwietlanie u¿ycia licencji
				bool anyUsedModule = false;
				foreach( ModuleInfo info in moduleInfos )
				{
					// A module is listed when its flags share any bit with moduleType; a
					// moduleType of 0 lists every module the service returned.
					if( (moduleType & info.Module) != 0 || moduleType == 0 )
					{
						anyUsedModule = true;

						// The heading gets the module name, the number of current users
						// (Usage.Length) and info.Count; the ":" and user lines follow only when
						// someone uses it.
						msg.AppendFormat( Text.GetLocal( myAssembly, "CurrentLicenseUsageFmt", TypeDescriptor.GetConverter( typeof( ModuleType ) ).ConvertToString( info.Module ),
							info.Usage.Length, info.Count ) );
						if( info.Usage.Length > 0 )
						{
							msg.AppendLine( ":" ).AppendLine();

							foreach( Identity id in info.Usage )
							{
								string clientInfo = id.WindowsName;
								if( !String.IsNullOrWhiteSpace( id.UserName ) )
									clientInfo += String.Format( " ({0})", id.UserName );
								// Each user line reads WindowsName, then " (UserName)" if a user
								// name is set, then the machine name in brackets.
								msg.AppendFormat( "{0} [{1}]\n", clientInfo, id.MachineName );
							}
						}
					}
				}

				// No returned module matched moduleType, so the message says the module has no
				// license instead of reporting an exceeded limit.
				if( !anyUsedModule )
				{
					exceptionMessage = Text.GetLocal( myAssembly, "NoModuleLicenseFmt", moduleName );
					msg.AppendFormat( "{0} '{1}'", Text.GetLocal( myAssembly, "NoLicense" ), moduleName );
				}
				else
				{
					exceptionMessage = Text.GetLocal( myAssembly, "LicenseLimitExceededFmt", moduleName );
				}
			}
			else
			{
				// The server address serves as the caption, so the warning shows which server
				// could not be reached.
				string title = serviceAddress;
				MessageBox.Show( Text.GetLocal( myAssembly, "LicenseServerInaccessible" ), title, MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return MessageBoxResult.Abort;
			}

			return SimpleExceptionBox.ShowDialog( owner, exceptionMessage, msg.ToString(), Text.GetLocal( myAssembly, "NoLicense" ), MessageBoxButton.Ok, MessageBoxImage.Exclamation );
		}
	}
}

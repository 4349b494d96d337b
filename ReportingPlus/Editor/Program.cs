using CyraVex.Log;
using CyraVex.Service.Client.Manager;
using System;
using System.Threading;
using System.Windows.Forms;

namespace ReportingPlus.Editor
{
    internal static class Program
    {
        static Form mainWindow;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.ThreadException += Application_ThreadException;
            // CatchException routes UI-thread exceptions to ThreadException instead of ending the
            // process; it must be set before any window is created, or the call throws.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The CyraVex service client of the designer: asks once for the service's address when
            // none answers, offers a client update, reads the certificate's functions.
            ServiceClientManager.Start(true);

            Designer designer = new Designer(args);

            mainWindow = designer;
            Application.Run(designer);

            // Runs only after the designer window closes and the message loop returns.
            LicenseProxy.LicenseInstance.StoreActivity();
            ServiceClientManager.Stop(true);
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            SetException(e.Exception);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may be a non-Exception, leaving null, which SetException ignores.
            SetException(e.ExceptionObject as Exception);
        }

        private static void SetException(Exception e)
        {
            if (e != null)
            {
                Logger.Fatal(e);

                DisplayException(e);
            }
        }

        private static void DisplayException(Exception e)
        {
            // Clears any wait cursor left on so the dialog is usable.
            System.Windows.Forms.Application.UseWaitCursor = false;
            using (CyraVex.Forms.Exceptions.ExceptionDialog dlg = new CyraVex.Forms.Exceptions.ExceptionDialog(e))
            {
                // mainWindow is null if the failure happens before the designer exists, so the dialog is
                // shown without an owner.
                dlg.ShowDialog(mainWindow);
            }
        }
    }
}

/*
 * Starts the UI on an STA thread with visual styles and routes unhandled UI-thread exceptions to
 * DlgExceptionViewer, replacing the default error dialog.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace BraviVel
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Application.Run(new FormMain());
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            DlgExceptionViewer.ShowException(e.Exception);
        }
    }
}

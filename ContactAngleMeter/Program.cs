/*
 * Starts the application by building the main form and running the message loop on it only if it
 * is not already disposed, then disposes it and forces a garbage collection.
 */
using System;
using System.Windows.Forms;

namespace ContactAngleMeter
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm mainFrm = new MainForm();

            if (mainFrm.IsDisposed == false)
            {
                Application.Run(mainFrm);
            }

            mainFrm.Dispose();
            GC.Collect();
        }
    }
}

using System;
using System.Windows.Forms;

namespace ContactAngleMeter.UI
{
    /// <summary>
    /// Splash screen with a progress bar, shown from its own thread while the program starts.
    /// </summary>
    public partial class SplashForm : Form
    {
        public SplashForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the progress in percent. Calls from another thread are marshalled onto the thread
        /// that owns the splash window.
        /// </summary>
        public void UpdateProgress(int progress)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateProgress), progress);
                return;
            }
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, progress));
        }
    }
}

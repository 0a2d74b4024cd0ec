using System;
using System.Collections.Generic;
using ContactAngleMeter.Data;
using Renvadex.CaptureLib;

namespace ContactAngleMeter.UI
{
    /// <summary>
    /// Start-up work shown behind the splash screen: scans the cameras into the project settings.
    /// Runs on the calling thread and reports its progress as it goes.
    /// </summary>
    public class Hardworker
    {
        /// <summary>
        /// Raised with the progress in percent.
        /// </summary>
        public event EventHandler<HardWorkerEventArgs> ProgressChanged;

        /// <summary>
        /// Raised once all the work is done.
        /// </summary>
        public event EventHandler HardWorkDone;

        /// <summary>
        /// Does the start-up work.
        /// </summary>
        public void DoHardWork()
        {
            OnProgressChanged(10);
            List<string> names;
            try
            {
                // Scanning only: no camera is bound here, so the object holds no device.
                using (new Camera(out names, false, ProjectSettings.Instance.DeviceNo)) { }
            }
            catch (NoRenvadexCameraException)
            {
                // No camera is no error at start-up: the camera window stays off.
                names = new List<string>();
            }
            OnProgressChanged(80);
            ProjectSettings.Instance.CameraList = names;
            OnProgressChanged(100);

            if (HardWorkDone != null)
            {
                HardWorkDone(this, EventArgs.Empty);
            }
        }

        private void OnProgressChanged(int progress)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new HardWorkerEventArgs(progress));
            }
        }
    }
}

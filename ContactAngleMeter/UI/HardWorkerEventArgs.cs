/*
 * Event data carrying one integer progress value, fixed at construction.
 */
using System;

namespace ContactAngleMeter.UI
{
    public class HardWorkerEventArgs : EventArgs
    {
        public HardWorkerEventArgs(int progress)
        {
            Progress = progress;
        }

        public int Progress { get; private set; }
    }
}

/*
 * Wraps a single TimerEvents value for a handler; only the constructor can set it.
 */
using System;

namespace ContactAngleMeter.UI
{
    public class TimerEventArgs : System.EventArgs
    {
        public TimerEvents MEvent { get; private set; }
        public TimerEventArgs(TimerEvents e)
        {
            this.MEvent = e;
        }
    }
}

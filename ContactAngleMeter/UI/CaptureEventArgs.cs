/*
 * Wraps a single CaptureEvents value for a handler; only the constructor can set it.
 */
using System;

namespace ContactAngleMeter.UI
{
    public class CaptureEventArgs : System.EventArgs
    {
        public CaptureEvents MEvent { get; private set; }
        public CaptureEventArgs( CaptureEvents e) 
        {
            this.MEvent = e;
        }
    }
}

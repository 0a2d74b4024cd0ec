/*
 * Carries a MyLine's locked state to LockedEvent handlers; the value is set only by the
 * constructor.
 */
using System;

namespace ContactAngleMeter.Data
{
    public class LockedEventArgs : System.EventArgs 
    {
        public LockedEventArgs(bool lockedStatus)
        {
            this.LockedStatus = lockedStatus;
        }
        public bool LockedStatus 
        {
            get;
            private set;
        }
    }
}

/*
 * Carries which edit kind a modify event reports, set once at creation.
 */
namespace ContactAngleMeter
{
    using System;

    public class ModifyingEventArgs : EventArgs
    {
        public ModifyingEvents mEvent { get; private set; }
        public ModifyingEventArgs(ModifyingEvents e)
        {
            mEvent = e;
        }
    }
}

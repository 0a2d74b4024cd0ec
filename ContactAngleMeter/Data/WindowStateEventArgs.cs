/*
 * Event arguments that carry a single VideoFormState value to event handlers.
 */
using System;
using ContactAngleMeter.UI;

namespace ContactAngleMeter.Data
{
    public class WindowStateEventArgs : EventArgs
    {
        public VideoFormState State;

        public WindowStateEventArgs(VideoFormState ws)
        {
            State = ws;
        }
    }
}

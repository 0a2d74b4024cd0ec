namespace ContactAngleMeter.UI
{
    using System;

    public class MediaStatusArgs : EventArgs
    {
        /// <summary>
        /// Says which state the video player has entered.
        /// </summary>
        public MediaStatus mEvent { get; private set; }
        public MediaStatusArgs(MediaStatus e)
        {
            mEvent = e;
        }
    }
}

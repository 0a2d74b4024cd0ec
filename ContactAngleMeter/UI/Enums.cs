/*
 * State enums for a timer, capture actions and media playback.
 */
namespace ContactAngleMeter.UI
{
    public enum TimerEvents { Start, Stop, Reset };
    public enum CaptureEvents { Stopped, Started, Clicked  };
    public enum MediaStatus { Stopped, Paused, Running};
}

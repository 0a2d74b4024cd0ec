/*
 * Panel with double buffering and user painting switched on, so repaints go through an off-screen
 * buffer.
 */
using System.Windows.Forms;

namespace ContactAngleMeter
{
    public class DoubleBufferPanel : Panel
    {
        public DoubleBufferPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
              ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
        }
    }
}

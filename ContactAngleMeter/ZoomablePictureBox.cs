namespace ContactAngleMeter
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// Double-buffered scrollable control that paints an image scaled by Zoom and shifted by the
    /// scroll position. The same transform is left on the Graphics after painting, so a derived
    /// class drawing after base.OnPaint works in image pixels.
    /// </summary>
    public class ZoomablePictureBox : ScrollableControl
    {
        private const float ZoomStep = 1.25f;
        private const float MinZoom = 0.05f;
        private const float MaxZoom = 32f;

        private Image _image;
        private float _zoom = 1f;
        private InterpolationMode _interpolationMode = InterpolationMode.NearestNeighbor;

        public ZoomablePictureBox()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
              ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            UpdateStyles();
            AutoScroll = true;
        }

        #region Properties

        /// <summary>
        /// The displayed image; setting it resizes the scroll area to the zoomed image.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                UpdateScrollSize();
            }
        }

        /// <summary>
        /// Scale factor from image pixels to screen pixels; 1 shows the image at its own size.
        /// </summary>
        [DefaultValue(1f)]
        public float Zoom
        {
            get { return _zoom; }
            set
            {
                _zoom = Math.Max(MinZoom, Math.Min(MaxZoom, value));
                UpdateScrollSize();
            }
        }

        /// <summary>
        /// How the image is resampled when Zoom is not 1.
        /// </summary>
        [DefaultValue(InterpolationMode.NearestNeighbor)]
        public InterpolationMode InterpolationMode
        {
            get { return _interpolationMode; }
            set
            {
                _interpolationMode = value;
                Invalidate();
            }
        }

        #endregion Properties

        #region Zoom

        public void Zoom_In()
        {
            Zoom = Zoom * ZoomStep;
        }

        public void Zoom_Out()
        {
            Zoom = Zoom / ZoomStep;
        }

        /// <summary>
        /// Fits the whole image into the control, keeping its aspect ratio.
        /// </summary>
        public void Zoom_OriginalSize()
        {
            if (_image == null)
                return;
            // Without a scroll area the scroll bars go, so the client area is the full control.
            AutoScrollMinSize = Size.Empty;
            Size client = ClientSize;
            if (client.Width <= 0 || client.Height <= 0)
                return;
            Zoom = Math.Min((float)client.Width / _image.Width, (float)client.Height / _image.Height);
        }

        /// <summary>
        /// The scroll area follows the zoomed image size.
        /// </summary>
        private void UpdateScrollSize()
        {
            if (_image != null)
                AutoScrollMinSize = new Size((int)(_image.Width * _zoom), (int)(_image.Height * _zoom));
            else
                AutoScrollMinSize = Size.Empty;
            Invalidate();
        }

        #endregion Zoom

        #region Painting

        /// <summary>
        /// Screen = image * Zoom + AutoScrollPosition, the transform that
        /// DrawablePanel.BackTrackMousePoint inverts. It stays set on e.Graphics.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Matrix m = new Matrix(_zoom, 0, 0, _zoom, 0, 0))
            {
                m.Translate(AutoScrollPosition.X / _zoom, AutoScrollPosition.Y / _zoom);
                g.Transform = m;
            }
            if (_image != null)
            {
                g.InterpolationMode = _interpolationMode;
                // Half offset puts each source pixel on its own zoomed square.
                g.PixelOffsetMode = PixelOffsetMode.Half;
                g.DrawImage(_image, new Rectangle(0, 0, _image.Width, _image.Height),
                    0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel);
                g.PixelOffsetMode = PixelOffsetMode.Default;
            }
            base.OnPaint(e);
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Invalidate();
        }

        #endregion Painting
    }
}

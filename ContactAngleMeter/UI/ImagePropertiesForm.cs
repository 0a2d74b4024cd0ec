using System;
using System.Windows.Forms;
using Emgu.CV;
using Emgu.CV.Structure;

namespace ContactAngleMeter.UI
{
    /// <summary>
    /// Modal dialog that adjusts the brightness and contrast of a gray image with a live preview.
    /// The source image is never changed; the adjusted copy is ResultImage.
    /// </summary>
    public partial class ImagePropertiesForm : Form
    {
        private Image<Gray, byte> _sourceImage;

        /// <summary>
        /// The source image with the chosen brightness and contrast applied.
        /// </summary>
        public Image<Gray, byte> ResultImage { get; private set; }

        public ImagePropertiesForm(Image<Gray, byte> image)
        {
            InitializeComponent();
            _sourceImage = image;
            ResultImage = image.Clone();
            UpdatePreview();
        }

        /// <summary>
        /// Brightness is added to each pixel; contrast stretches the pixel around mid-gray 128.
        /// </summary>
        private void ApplyAdjustment()
        {
            int brightness = brightnessTrackBar.Value;
            double contrast = contrastTrackBar.Value / 100.0;

            // One entry per gray level, so each pixel is a table look-up.
            byte[] table = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                double v = (i - 128) * contrast + 128 + brightness;
                table[i] = (byte)Math.Max(0, Math.Min(255, (int)Math.Round(v)));
            }

            byte[,,] src = _sourceImage.Data;
            byte[,,] dst = ResultImage.Data;
            int width = _sourceImage.Width;
            int height = _sourceImage.Height;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    dst[y, x, 0] = table[src[y, x, 0]];
        }

        private void UpdatePreview()
        {
            brightnessLabel.Text = "Brightness: " + brightnessTrackBar.Value;
            contrastLabel.Text = "Contrast: " + (contrastTrackBar.Value / 100.0).ToString("0.00");
            // Bitmap gives a new bitmap each time, so the previous preview is released here.
            System.Drawing.Image oldPreview = previewPictureBox.Image;
            previewPictureBox.Image = ResultImage.Bitmap;
            if (oldPreview != null)
                oldPreview.Dispose();
        }

        #region Event Handlers

        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            ApplyAdjustment();
            UpdatePreview();
        }

        #endregion Event Handlers
    }
}

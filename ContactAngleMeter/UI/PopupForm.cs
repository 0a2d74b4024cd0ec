/*
 * Shows DropClass._outImg stretched to fill the form, and saves it as a BMP from the picture box's
 * context menu. WndProc activates the form when a child notification arrives while the form lacks
 * focus.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using ContactAngleMeter.Data;
using System;

namespace ContactAngleMeter.UI
{
    public partial class PopupForm : Form
    {
        public PopupForm(DropClass dc)
        {
            InitializeComponent();
            screenshotPictureBox.Image = dc._outImg;
        }
        
        protected override void WndProc(ref Message m)
        {
            const int WM_PARENTNOTIFY = 0x0210;

            // The message is still passed to base.WndProc, so normal handling continues after
            // activation.
            if (!this.Focused && m.Msg == WM_PARENTNOTIFY)
            {
                this.Activate();
            }
            base.WndProc(ref m);
        }
        #region Event Handlers
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // "*" is only the initial name text; DefaultExt appends .bmp when the user omits it.
            saveFileDialog.FileName = "*";
            saveFileDialog.DefaultExt = "bmp";
            saveFileDialog.ValidateNames = true;
            saveFileDialog.Filter = "Bitmap Image|*.bmp";

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Any exception from Save is caught and reported with a message box, not rethrown.
                try
                {
                    this.screenshotPictureBox.Image.Save(
                            saveFileDialog.FileName,
                            ImageFormat.Bmp);

                    MessageBox.Show(this, "Image Successfully Saved to Disk.", "Saving...", MessageBoxButtons.OK);
                }
                catch
                {
                    MessageBox.Show(this, "Error in writing Image to Disk.", "Saving...", MessageBoxButtons.OK);
                }
            }
        }
#endregion
    }
}

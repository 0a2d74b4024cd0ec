/*
 * Hosts one drop image for contact-angle measurement. The constructor copies the bitmap, wraps it
 * in ImageProcessing and a DropAnalysis, and hands both to the DrawablePanel that draws and edits
 * points. Toolbar handlers call into the panel's DropAnalysis (clear, snake, rebuild, auto shape,
 * tangents, flip, reprocess) and then invalidate the panel so it repaints. Changes from the panel
 * or the analysis come back through dropPanel_OnModifyEvent. It enables tools according to whether
 * the surface line is locked, resets the angle button and forwards the event to OnModifyEvent
 * subscribers. Contact angles are read from the locked left and right tangent lines.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ContactAngleMeter.Data;

namespace ContactAngleMeter.UI
{
    public partial class DropForm : Form
    {
        /// <summary>
        /// The same instance is passed to the DropAnalysis constructor, and several handlers
        /// redisplay ImgProcessor.UnProcessedImage after changing DropDetails.DropImage.
        /// </summary>
        public ImageProcessing ImgProcessor;

        /// <summary>
        /// Get and set are asymmetric: get reads the lock state from the analysis, while set only
        /// enables or disables the drop-point item, Automate, Find Angle and Operations, leaving
        /// the line itself untouched.
        /// </summary>
        bool SurfaceLineDrawn
        {
            get
            {
                return DropDetails.SurfaceLine.Locked;
            }
            set
            {
                dropPointsToolStripMenuItem.Enabled = value;
                automateButton.Enabled = value;
                findTangent.Enabled = value;
                operationsDropDownButton.Enabled = value;
            }
        }

        public MyLine SurfaceLine
        {
            get { return DropDetails.SurfaceLine; }
            set { DropDetails.SurfaceLine = value; }
        }

        public string LeftContactAngle
        {
            // Yields "_" while the left tangent is unlocked, otherwise the angle in default double
            // formatting.
            get
            {
                double? leftAngle = GetLeftContactAngle();
                if (!leftAngle.HasValue)
                    return "_";
                else
                    return leftAngle.ToString();
            }
        }

        public string RightContactAngle
        {
            get
            {
                double? rightAngle = GetRightContactAngle();
                if (!rightAngle.HasValue)
                    return "_";
                else
                    return rightAngle.ToString();
            }
        }

        /// <summary>
        /// True only when both tangents are locked; findTangent_Click uses this to decide whether
        /// to switch the button into hysteresis mode.
        /// </summary>
        private bool HasTangents()
        {
            if (DropDetails.WorkingDropShape.LeftTangent.Locked == true
                && DropDetails.WorkingDropShape.RightTangent.Locked == true)
                return true;
            else
                return false;
        }

        private double? GetLeftContactAngle()
        {
            MyLine leftTangent = DropDetails.WorkingDropShape.LeftTangent;

            // Adding 180 before the modulo folds negative angles into range: Angle -30 gives 150,
            // Angle 30 gives 210 % 180 = 30.
            if (leftTangent.Locked)
                return (180.0 + leftTangent.Angle) % 180.0;
            else
                return null;
        }

        private double? GetRightContactAngle()
        {
            MyLine rightTangent = DropDetails.WorkingDropShape.RightTangent;

            if (rightTangent.Locked)
            {
                // Negative angles are mirrored to their magnitude, so -40 gives 40; otherwise the
                // supplement is taken, so 30 gives 150 and 0 gives 180 % 180 = 0.
                if (rightTangent.Angle < 0.0)
                    return Math.Abs(rightTangent.Angle);
                else
                    return (180.0 - rightTangent.Angle) % 180.0;
            }
            else
                return null;
        }

        public delegate void OnChangeEventHandler(object sender, EventArgs e);

        [Browsable(false)]
        public DropAnalysis DropDetails { get; set; }

        public event OnChangeEventHandler OnModifyEvent;

        [Browsable(false)]
        public Bitmap OriginalImage { get; set; }

        public Image GrayImage { get; set; }

        public DropForm(Bitmap DropImage)
        {
            // Must run first, since dropPanel and the tool items are created here.
            InitializeComponent();
            // Kept as a separate copy from the bitmap given to ImageProcessing.
            OriginalImage = (Bitmap)DropImage.Clone();
            ImgProcessor = new ImageProcessing(DropImage);
            DropDetails = new DropAnalysis(ImgProcessor);
            dropPanel.Drop = DropDetails;
            dropPanel.Image = ImgProcessor.UnProcessedImage.Bitmap;
            // Panel edits and analysis changes both route into the same handler.
            dropPanel.OnModifyEvent += new DrawablePanel.ModifiedEventHandler(dropPanel_OnModifyEvent);
            dropPanel.Drop.Changed += new DropAnalysis.ChangedEventHandler(dropPanel_OnModifyEvent);
            dropPanel.MouseMove += new MouseEventHandler(dropPanel_MouseMove);
            dropPanel.Zoom_OriginalSize();
            // Tools stay disabled until a surface line is locked.
            SurfaceLineDrawn = false;
        }

        private void dropPanel_MouseMove(object sender, MouseEventArgs e)
        {
            MyPoint currentMousePoint = ((DrawablePanel)sender).BackTrackMousePoint(e);
            // Shifts the point to one-based and pads to four digits, so X = 7 shows as "0008".
            this.XValue.Text = (currentMousePoint.X + 1).ToString("0000");
            this.YValue.Text = (currentMousePoint.Y + 1).ToString("0000");
        }

        public Image SaveImage()
        {
            return dropPanel.Image;
        }

        public Image SaveScreenShot()
        {
            // Overlays both angle strings on the panel screenshot, left at (35,35) and right at
            // (35,65), in the tangent colors from settings.
            Image tempImage = dropPanel.Screenshot();
            using (Graphics tempGFofBMP = Graphics.FromImage(tempImage))
            {
                String RightAngleString = " Right Angle :  " + RightContactAngle;
                String LeftAngleString = " Left Angle :  " + LeftContactAngle;
                Font angleFont = new Font("Arial", 13);
                SolidBrush leftBrush = new SolidBrush(Properties.Settings.Default.LeftTangentColor);
                SolidBrush rightBrush = new SolidBrush(Properties.Settings.Default.RightTangentColor);
                PointF leftAngleBounds = new PointF(35, 35);
                PointF rightAngleBounds = new PointF(35, 65);
                tempGFofBMP.DrawString(LeftAngleString, angleFont, leftBrush, leftAngleBounds);
                tempGFofBMP.DrawString(RightAngleString, angleFont, rightBrush, rightAngleBounds);
                angleFont.Dispose();
                leftBrush.Dispose();
                rightBrush.Dispose();
            }
            return tempImage;
        }

        #region ToolStrip Buttons

        private void zoomOutButton_Click(object sender, EventArgs e)
        {
            dropPanel.Zoom_Out();
        }

        private void zoomInButton_Click(object sender, EventArgs e)
        {
            dropPanel.Zoom_In();
        }

        private void zoomOriginalButton_Click(object sender, EventArgs e)
        {
            dropPanel.Zoom_OriginalSize();
        }

        private void linePointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The two menu items act as a pair: selecting one unchecks the other.
            dropPanel.SelectedItem = CurrentDrawingItem.Line;
            linePointsToolStripMenuItem.Checked = true;
            dropPointsToolStripMenuItem.Checked = false;
        }

        private void dropPointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dropPanel.SelectedItem = CurrentDrawingItem.Point;
            linePointsToolStripMenuItem.Checked = false;
            dropPointsToolStripMenuItem.Checked = true;
        }

        private void clearDropPointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Resetting the label returns findTangent_Click to tangent-finding mode, so a stale
            // hysteresis is not reported after the points change.
            findTangent.Text = "Find Angle";
            dropPanel.Drop.ClearDropPoints();
            dropPanel.Invalidate();
        }

        private void clearLinePointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            findTangent.Text = "Find Angle";
            dropPanel.Drop.ClearLinePoints();
            // Without a line the dependent tools are disabled again.
            SurfaceLineDrawn = false;
            dropPanel.Invalidate();
        }

        private void snakingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            findTangent.Text = "Find Angle";
            dropPanel.Drop.Snake();
            dropPanel.Invalidate();
        }

        private void rebuildingSplineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            findTangent.Text = "Find Angle";
            dropPanel.Drop.Rebuild();
            dropPanel.Invalidate();
        }

        private void automateButton_Click(object sender, EventArgs e)
        {
            findTangent.Text = "Find Angle";
            
            dropPanel.Drop.AutoDropShape();
            dropPanel.Invalidate();
        }

        private void findTangent_Click(object sender, EventArgs e)
        {
            // The label is the mode switch; "Find Hysteresis" contains no "Angle", so the branches
            // never overlap.
            if (findTangent.Text.Contains("Angle"))
            {
                dropPanel.Drop.FindSplineTangents();
                dropPanel.Invalidate();
                if (HasTangents())
                    findTangent.Text = "Find Hysteresis";
            }
            else if (findTangent.Text.Contains("Hysteresis"))
            {
                double? leftAngle = GetLeftContactAngle();
                double? rightAngle = GetRightContactAngle();

                if (leftAngle != null && rightAngle != null)
                {
                    // Hysteresis is the absolute difference of the two angles, e.g. 150 and 140
                    // give 10; nothing is shown unless both tangents are locked.
                    double hyst = Math.Abs(leftAngle.Value - rightAngle.Value);
                    MessageBox.Show("Hysteresis: " + hyst,
                        "Contact Angle Hysteresis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            // Subscribers are notified after either branch.
            if (OnModifyEvent != null)
                OnModifyEvent(this, EventArgs.Empty);
        }

        private void resetToDefaultButton_Click(object sender, EventArgs e)
        {
            // Processing history is cleared before the panel is pointed back at the unprocessed
            // bitmap.
            dropPanel.Drop.DropImage.ClearStack();
            dropPanel.Image = dropPanel.Drop.DropImage.UnProcessedImage.Bitmap;
            // Clearing line points also disables the line-dependent tools.
            clearLinePointsToolStripMenuItem_Click(this, e);
            clearDropPointsToolStripMenuItem_Click(this, e);
            dropPanel.Invalidate();
        }

        private void calibrateToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void rotate180ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MyLine surfaceLine = dropPanel.Drop.SurfaceLine;
            // Without a locked surface line there is nothing to flip about, so the click is
            // ignored.
            if (!surfaceLine.Locked)
                return;
            findTangent.Text = "Find Angle";
            // Drop points are cleared before the image is flipped about the surface line.
            clearDropPointsToolStripMenuItem_Click(this, e);
            dropPanel.Drop.DropImage.FlipImageVertical(surfaceLine);
            dropPanel.Image = ImgProcessor.UnProcessedImage.Bitmap;
            dropPanel.Invalidate();
        }

        #endregion ToolStrip Buttons

        #region Form Events

        /// <summary>
        /// While the form lacks focus, WM_PARENTNOTIFY activates it first. Base processing still runs
        /// for every message.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (!Focused)
            {
                if (m.Msg == 0x0210)
                {
                    Activate();
                }
            }
            base.WndProc(ref m);
        }

        private void dropPanel_OnModifyEvent(object sender, EventArgs e)
        {
            // Tool availability tracks the surface line's lock state on every change.
            if (DropDetails.SurfaceLine.Locked == true)
                SurfaceLineDrawn = true;
            else
                SurfaceLineDrawn = false;
            // Any modification invalidates earlier tangents, so the button falls back to angle
            // mode.
            findTangent.Text = "Find Angle";
            if (e is ModifyingEventArgs)
                if (((ModifyingEventArgs)e).mEvent == ModifyingEvents.ChangingLine
                    || ((ModifyingEventArgs)e).mEvent == ModifyingEvents.MovingLinePoint)
                {
                    // The cast only happens for line events, where the sender is expected to be
                    // the panel.
                    DrawablePanel tempPanel = (DrawablePanel)sender;
                    if (tempPanel.Drop.SurfaceLine.Locked == true)
                    {
                        // A change to a locked surface line re-rotates the image, and the panel is
                        // repointed at the updated bitmap.
                        dropPanel.Drop.RotateImage();
                        dropPanel.Image = ImgProcessor.UnProcessedImage.Bitmap;
                        dropPanel.Invalidate();
                    }
                }
            // Forwarded with the original sender and arguments.
            if (OnModifyEvent != null)
                OnModifyEvent(sender, e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Subscribers hear about the close before the analysis is torn down.
            if (OnModifyEvent != null)
                OnModifyEvent(this, e);
            // Handlers are detached before disposal so no event reaches a disposed analysis.
            dropPanel.OnModifyEvent -= dropPanel_OnModifyEvent;
            dropPanel.Drop.Changed -= dropPanel_OnModifyEvent;
            dropPanel.Drop.Dispose();
            dropPanel.Drop = null;
            // Forced to false so the close proceeds whatever a subscriber set.
            e.Cancel = false;
            base.OnClosing(e);
        }

        #endregion Form Events

        private void modifyImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog edits the current unprocessed image.
            ImagePropertiesForm imgProp = new ImagePropertiesForm(DropDetails.DropImage.UnProcessedImage);
            if (imgProp.ShowDialog() == DialogResult.OK)
            {
                // Only on OK is a clone of the dialog's result processed and shown; the dialog is
                // disposed on every outcome.
                DropDetails.DropImage.ProcessImage(imgProp.ResultImage.Clone());
                dropPanel.Image = ImgProcessor.UnProcessedImage.Bitmap;
                dropPanel.Invalidate();
            }
            imgProp.Dispose();
            imgProp = null;
        }
    }
}

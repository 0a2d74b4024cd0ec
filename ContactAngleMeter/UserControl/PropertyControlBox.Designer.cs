namespace ContactAngleMeter.UserControl
{
    partial class PropertyControlBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.propertyBox = new System.Windows.Forms.GroupBox();
            this.propertyTrackBar = new Renvadex.CaptureLib.MediaSlider();
            this.propertyCheckBox = new System.Windows.Forms.CheckBox();
            this.propertyNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.propertyBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // propertyBox
            // 
            this.propertyBox.Controls.Add(this.propertyTrackBar);
            this.propertyBox.Controls.Add(this.propertyCheckBox);
            this.propertyBox.Controls.Add(this.propertyNumericUpDown);
            this.propertyBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyBox.Location = new System.Drawing.Point(0, 0);
            this.propertyBox.Name = "propertyBox";
            this.propertyBox.Size = new System.Drawing.Size(250, 45);
            this.propertyBox.TabIndex = 0;
            this.propertyBox.TabStop = false;
            this.propertyBox.Text = "Property";
            // 
            // propertyTrackBar
            // 
            this.propertyTrackBar.Animated = false;
            this.propertyTrackBar.AnimationSize = 0.2F;
            this.propertyTrackBar.AnimationSpeed = Renvadex.CaptureLib.MediaSlider.AnimateSpeed.Slow;
            this.propertyTrackBar.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.propertyTrackBar.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.propertyTrackBar.BackColor = System.Drawing.SystemColors.Control;
            this.propertyTrackBar.BackgroundImage = null;
            this.propertyTrackBar.ButtonAccentColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.propertyTrackBar.ButtonBorderColor = System.Drawing.Color.Black;
            this.propertyTrackBar.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.propertyTrackBar.ButtonCornerRadius = ((uint)(4u));
            this.propertyTrackBar.ButtonSize = new System.Drawing.Size(14, 14);
            this.propertyTrackBar.ButtonStyle = Renvadex.CaptureLib.MediaSlider.ButtonType.Circle;
            this.propertyTrackBar.ContextMenuStrip = null;
            this.propertyTrackBar.Cursor = System.Windows.Forms.Cursors.Default;
            this.propertyTrackBar.LargeChange = 2;
            this.propertyTrackBar.Location = new System.Drawing.Point(3, 19);
            this.propertyTrackBar.Margin = new System.Windows.Forms.Padding(0);
            this.propertyTrackBar.Maximum = 999;
            this.propertyTrackBar.Minimum = -999;
            this.propertyTrackBar.Name = "propertyTrackBar";
            this.propertyTrackBar.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.propertyTrackBar.ShowButtonOnHover = false;
            this.propertyTrackBar.Size = new System.Drawing.Size(146, 18);
            this.propertyTrackBar.SliderFlyOut = Renvadex.CaptureLib.MediaSlider.FlyOutStyle.None;
            this.propertyTrackBar.SmallChange = 1;
            this.propertyTrackBar.SmoothScrolling = false;
            this.propertyTrackBar.TabIndex = 3;
            this.propertyTrackBar.TickColor = System.Drawing.Color.DarkGray;
            this.propertyTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.propertyTrackBar.TickType = Renvadex.CaptureLib.MediaSlider.TickMode.None;
            this.propertyTrackBar.TrackBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.propertyTrackBar.TrackDepth = 6;
            this.propertyTrackBar.TrackFillColor = System.Drawing.Color.Black;
            this.propertyTrackBar.TrackProgressColor = System.Drawing.Color.Navy;
            this.propertyTrackBar.TrackShadow = true;
            this.propertyTrackBar.TrackShadowColor = System.Drawing.Color.DarkGray;
            this.propertyTrackBar.TrackStyle = Renvadex.CaptureLib.MediaSlider.TrackType.Rounded;
            this.propertyTrackBar.Value = 0;
            // 
            // propertyCheckBox
            // 
            this.propertyCheckBox.AutoSize = true;
            this.propertyCheckBox.Location = new System.Drawing.Point(202, 18);
            this.propertyCheckBox.Name = "propertyCheckBox";
            this.propertyCheckBox.Size = new System.Drawing.Size(48, 17);
            this.propertyCheckBox.TabIndex = 2;
            this.propertyCheckBox.Text = "Auto";
            this.propertyCheckBox.UseVisualStyleBackColor = true;
            this.propertyCheckBox.CheckedChanged += new System.EventHandler(this.propertyCheckBox_CheckedChanged);
            // 
            // propertyNumericUpDown
            // 
            this.propertyNumericUpDown.Location = new System.Drawing.Point(152, 17);
            this.propertyNumericUpDown.Name = "propertyNumericUpDown";
            this.propertyNumericUpDown.Size = new System.Drawing.Size(48, 20);
            this.propertyNumericUpDown.TabIndex = 0;
            this.propertyNumericUpDown.ValueChanged += new System.EventHandler(this.propertyNumericUpDown_ValueChanged);
            // 
            // PropertyControlBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.propertyBox);
            this.Name = "PropertyControlBox";
            this.Size = new System.Drawing.Size(250, 45);
            this.propertyBox.ResumeLayout(false);
            this.propertyBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyNumericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox propertyBox;
        private System.Windows.Forms.NumericUpDown propertyNumericUpDown;
        private System.Windows.Forms.CheckBox propertyCheckBox;
        private Renvadex.CaptureLib.MediaSlider propertyTrackBar;
    }
}

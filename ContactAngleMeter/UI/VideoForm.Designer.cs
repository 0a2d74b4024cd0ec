namespace ContactAngleMeter.UI
{
    partial class VideoForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseCamera();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cameraToolStrip = new System.Windows.Forms.ToolStrip();
            this.cameraDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            this.resolutionComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.startPreviewButton = new System.Windows.Forms.ToolStripButton();
            this.stopPreviewButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.captureButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.startRecordButton = new System.Windows.Forms.ToolStripButton();
            this.stopRecordButton = new System.Windows.Forms.ToolStripButton();
            this.timerToolStrip = new System.Windows.Forms.ToolStrip();
            this.timerLabel = new System.Windows.Forms.ToolStripLabel();
            this.elapsedTimeLabel = new System.Windows.Forms.ToolStripLabel();
            this.timerStartButton = new System.Windows.Forms.ToolStripButton();
            this.timerStopButton = new System.Windows.Forms.ToolStripButton();
            this.timerResetButton = new System.Windows.Forms.ToolStripButton();
            this.videoPanel = new System.Windows.Forms.Panel();
            this.propertiesPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.elapsedTimer = new System.Windows.Forms.Timer(this.components);
            this.cameraToolStrip.SuspendLayout();
            this.timerToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // cameraToolStrip
            // 
            this.cameraToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cameraDropDown,
            this.resolutionComboBox,
            this.toolStripSeparator1,
            this.startPreviewButton,
            this.stopPreviewButton,
            this.toolStripSeparator2,
            this.captureButton,
            this.toolStripSeparator3,
            this.startRecordButton,
            this.stopRecordButton});
            this.cameraToolStrip.Location = new System.Drawing.Point(0, 0);
            this.cameraToolStrip.Name = "cameraToolStrip";
            this.cameraToolStrip.Size = new System.Drawing.Size(640, 25);
            this.cameraToolStrip.TabIndex = 0;
            this.cameraToolStrip.Text = "toolStrip1";
            // 
            // cameraDropDown
            // 
            this.cameraDropDown.Image = global::ContactAngleMeter.Properties.Resources.select_camera_mode;
            this.cameraDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cameraDropDown.Name = "cameraDropDown";
            this.cameraDropDown.Size = new System.Drawing.Size(77, 22);
            this.cameraDropDown.Text = "Camera";
            this.cameraDropDown.ToolTipText = "Select Camera";
            // 
            // resolutionComboBox
            // 
            this.resolutionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.resolutionComboBox.Name = "resolutionComboBox";
            this.resolutionComboBox.Size = new System.Drawing.Size(150, 25);
            this.resolutionComboBox.ToolTipText = "Resolution";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // startPreviewButton
            // 
            this.startPreviewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.startPreviewButton.Image = global::ContactAngleMeter.Properties.Resources.start_camera;
            this.startPreviewButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.startPreviewButton.Name = "startPreviewButton";
            this.startPreviewButton.Size = new System.Drawing.Size(23, 22);
            this.startPreviewButton.Text = "Start Camera";
            this.startPreviewButton.Click += new System.EventHandler(this.startPreviewButton_Click);
            // 
            // stopPreviewButton
            // 
            this.stopPreviewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopPreviewButton.Image = global::ContactAngleMeter.Properties.Resources.pause_camera;
            this.stopPreviewButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stopPreviewButton.Name = "stopPreviewButton";
            this.stopPreviewButton.Size = new System.Drawing.Size(23, 22);
            this.stopPreviewButton.Text = "Stop Camera";
            this.stopPreviewButton.Click += new System.EventHandler(this.stopPreviewButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // captureButton
            // 
            this.captureButton.Image = global::ContactAngleMeter.Properties.Resources.snapshot_icon;
            this.captureButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.captureButton.Name = "captureButton";
            this.captureButton.Size = new System.Drawing.Size(69, 22);
            this.captureButton.Text = "Capture";
            this.captureButton.Click += new System.EventHandler(this.captureButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // startRecordButton
            // 
            this.startRecordButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.startRecordButton.Image = global::ContactAngleMeter.Properties.Resources.startVideoRecordingButton;
            this.startRecordButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.startRecordButton.Name = "startRecordButton";
            this.startRecordButton.Size = new System.Drawing.Size(23, 22);
            this.startRecordButton.Text = "Start Recording";
            this.startRecordButton.Click += new System.EventHandler(this.startRecordButton_Click);
            // 
            // stopRecordButton
            // 
            this.stopRecordButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopRecordButton.Image = global::ContactAngleMeter.Properties.Resources.stopVideoRecordingButton;
            this.stopRecordButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stopRecordButton.Name = "stopRecordButton";
            this.stopRecordButton.Size = new System.Drawing.Size(23, 22);
            this.stopRecordButton.Text = "Stop Recording";
            this.stopRecordButton.Click += new System.EventHandler(this.stopRecordButton_Click);
            // 
            // timerToolStrip
            // 
            this.timerToolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.timerToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.timerLabel,
            this.elapsedTimeLabel,
            this.timerStartButton,
            this.timerStopButton,
            this.timerResetButton});
            this.timerToolStrip.Location = new System.Drawing.Point(0, 455);
            this.timerToolStrip.Name = "timerToolStrip";
            this.timerToolStrip.Size = new System.Drawing.Size(640, 25);
            this.timerToolStrip.TabIndex = 1;
            this.timerToolStrip.Text = "toolStrip2";
            // 
            // timerLabel
            // 
            this.timerLabel.Name = "timerLabel";
            this.timerLabel.Size = new System.Drawing.Size(42, 22);
            this.timerLabel.Text = "Timer :";
            // 
            // elapsedTimeLabel
            // 
            this.elapsedTimeLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.elapsedTimeLabel.Name = "elapsedTimeLabel";
            this.elapsedTimeLabel.Size = new System.Drawing.Size(55, 22);
            this.elapsedTimeLabel.Text = "00:00:00";
            // 
            // timerStartButton
            // 
            this.timerStartButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.timerStartButton.Name = "timerStartButton";
            this.timerStartButton.Size = new System.Drawing.Size(35, 22);
            this.timerStartButton.Text = "Start";
            this.timerStartButton.Click += new System.EventHandler(this.timerStartButton_Click);
            // 
            // timerStopButton
            // 
            this.timerStopButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.timerStopButton.Name = "timerStopButton";
            this.timerStopButton.Size = new System.Drawing.Size(35, 22);
            this.timerStopButton.Text = "Stop";
            this.timerStopButton.Click += new System.EventHandler(this.timerStopButton_Click);
            // 
            // timerResetButton
            // 
            this.timerResetButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.timerResetButton.Name = "timerResetButton";
            this.timerResetButton.Size = new System.Drawing.Size(39, 22);
            this.timerResetButton.Text = "Reset";
            this.timerResetButton.Click += new System.EventHandler(this.timerResetButton_Click);
            // 
            // videoPanel
            // 
            this.videoPanel.BackColor = System.Drawing.Color.Black;
            this.videoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoPanel.Location = new System.Drawing.Point(0, 25);
            this.videoPanel.Name = "videoPanel";
            this.videoPanel.Size = new System.Drawing.Size(363, 430);
            this.videoPanel.TabIndex = 2;
            this.videoPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.videoPanel_Paint);
            this.videoPanel.Resize += new System.EventHandler(this.videoPanel_Resize);
            // 
            // propertiesPanel
            // 
            this.propertiesPanel.AutoScroll = true;
            this.propertiesPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.propertiesPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.propertiesPanel.Location = new System.Drawing.Point(363, 25);
            this.propertiesPanel.Name = "propertiesPanel";
            this.propertiesPanel.Size = new System.Drawing.Size(277, 430);
            this.propertiesPanel.TabIndex = 3;
            this.propertiesPanel.WrapContents = false;
            // 
            // elapsedTimer
            // 
            this.elapsedTimer.Interval = 500;
            this.elapsedTimer.Tick += new System.EventHandler(this.elapsedTimer_Tick);
            // 
            // VideoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.videoPanel);
            this.Controls.Add(this.propertiesPanel);
            this.Controls.Add(this.timerToolStrip);
            this.Controls.Add(this.cameraToolStrip);
            this.Icon = global::ContactAngleMeter.Properties.Resources.video;
            this.MinimizeBox = false;
            this.Name = "VideoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Video Window";
            this.cameraToolStrip.ResumeLayout(false);
            this.cameraToolStrip.PerformLayout();
            this.timerToolStrip.ResumeLayout(false);
            this.timerToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip cameraToolStrip;
        private System.Windows.Forms.ToolStripDropDownButton cameraDropDown;
        private System.Windows.Forms.ToolStripComboBox resolutionComboBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton startPreviewButton;
        private System.Windows.Forms.ToolStripButton stopPreviewButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton captureButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton startRecordButton;
        private System.Windows.Forms.ToolStripButton stopRecordButton;
        private System.Windows.Forms.ToolStrip timerToolStrip;
        private System.Windows.Forms.ToolStripLabel timerLabel;
        private System.Windows.Forms.ToolStripLabel elapsedTimeLabel;
        private System.Windows.Forms.ToolStripButton timerStartButton;
        private System.Windows.Forms.ToolStripButton timerStopButton;
        private System.Windows.Forms.ToolStripButton timerResetButton;
        private System.Windows.Forms.Panel videoPanel;
        private System.Windows.Forms.FlowLayoutPanel propertiesPanel;
        private System.Windows.Forms.Timer elapsedTimer;
    }
}

using Emgu.CV;

namespace ContactAngleMeter.UI
{
    partial class DropForm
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
            dropPanelToolStrip = new System.Windows.Forms.ToolStrip();
            zoomOutButton = new System.Windows.Forms.ToolStripButton();
            zoomOriginalButton = new System.Windows.Forms.ToolStripButton();
            zoomInButton = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            shapeDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            linePointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            dropPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            resetToDefaultButton = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            automateButton = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            findTangent = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            operationsDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            clearLinePointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            clearDropPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            snakingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            rebuildingSplineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            rotate180ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            calibrateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            modifyImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            dropPanel = new DrawablePanel();
            statusStrip1 = new System.Windows.Forms.StatusStrip();
            XStatusText = new System.Windows.Forms.ToolStripStatusLabel();
            XValue = new System.Windows.Forms.ToolStripStatusLabel();
            YStatusText = new System.Windows.Forms.ToolStripStatusLabel();
            YValue = new System.Windows.Forms.ToolStripStatusLabel();
            dropPanelToolStrip.SuspendLayout();
            tableLayoutPanel.SuspendLayout();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // dropPanelToolStrip
            // 
            dropPanelToolStrip.AutoSize = false;
            dropPanelToolStrip.CanOverflow = false;
            dropPanelToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            dropPanelToolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            dropPanelToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { zoomOutButton, zoomOriginalButton, zoomInButton, toolStripSeparator1, shapeDropDownButton, resetToDefaultButton, toolStripSeparator6, automateButton, toolStripSeparator7, findTangent, toolStripSeparator2, operationsDropDownButton, toolStripSeparator5 });
            dropPanelToolStrip.Location = new System.Drawing.Point(0, 0);
            dropPanelToolStrip.Name = "dropPanelToolStrip";
            dropPanelToolStrip.Size = new System.Drawing.Size(789, 42);
            dropPanelToolStrip.Stretch = true;
            dropPanelToolStrip.TabIndex = 0;
            dropPanelToolStrip.Text = "Drop Shape ToolBox";
            // 
            // zoomOutButton
            // 
            zoomOutButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            zoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            zoomOutButton.Image = Properties.Resources.zoom_out_icon;
            zoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            zoomOutButton.Name = "zoomOutButton";
            zoomOutButton.Size = new System.Drawing.Size(36, 39);
            zoomOutButton.Text = "Zoom Out";
            zoomOutButton.Click += zoomOutButton_Click;
            // 
            // zoomOriginalButton
            // 
            zoomOriginalButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            zoomOriginalButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            zoomOriginalButton.Image = Properties.Resources.zoom_original_icon;
            zoomOriginalButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            zoomOriginalButton.Name = "zoomOriginalButton";
            zoomOriginalButton.Size = new System.Drawing.Size(36, 39);
            zoomOriginalButton.Text = "Fit To Window";
            zoomOriginalButton.Click += zoomOriginalButton_Click;
            // 
            // zoomInButton
            // 
            zoomInButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            zoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            zoomInButton.Image = Properties.Resources.zoom_in_icon;
            zoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            zoomInButton.Name = "zoomInButton";
            zoomInButton.Size = new System.Drawing.Size(36, 39);
            zoomInButton.Text = "Zoom In";
            zoomInButton.Click += zoomInButton_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 42);
            // 
            // shapeDropDownButton
            // 
            shapeDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            shapeDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { linePointsToolStripMenuItem, dropPointsToolStripMenuItem });
            shapeDropDownButton.Image = Properties.Resources.actions_icon;
            shapeDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            shapeDropDownButton.Name = "shapeDropDownButton";
            shapeDropDownButton.Size = new System.Drawing.Size(45, 39);
            shapeDropDownButton.Text = "Select Line/Drop";
            // 
            // linePointsToolStripMenuItem
            // 
            linePointsToolStripMenuItem.Image = Properties.Resources.draw_vertex;
            linePointsToolStripMenuItem.Name = "linePointsToolStripMenuItem";
            linePointsToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            linePointsToolStripMenuItem.Text = "Line Points";
            linePointsToolStripMenuItem.Click += linePointsToolStripMenuItem_Click;
            // 
            // dropPointsToolStripMenuItem
            // 
            dropPointsToolStripMenuItem.Enabled = false;
            dropPointsToolStripMenuItem.Image = Properties.Resources.draw_wave;
            dropPointsToolStripMenuItem.Name = "dropPointsToolStripMenuItem";
            dropPointsToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            dropPointsToolStripMenuItem.Text = "Drop Points";
            dropPointsToolStripMenuItem.Click += dropPointsToolStripMenuItem_Click;
            // 
            // resetToDefaultButton
            // 
            resetToDefaultButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resetToDefaultButton.Image = Properties.Resources.arrow_undo;
            resetToDefaultButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            resetToDefaultButton.Name = "resetToDefaultButton";
            resetToDefaultButton.Size = new System.Drawing.Size(36, 39);
            resetToDefaultButton.Text = "Reset";
            resetToDefaultButton.Click += resetToDefaultButton_Click;
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new System.Drawing.Size(6, 42);
            // 
            // automateButton
            // 
            automateButton.Image = Properties.Resources.action_machine;
            automateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            automateButton.Name = "automateButton";
            automateButton.Size = new System.Drawing.Size(96, 39);
            automateButton.Text = "Automate";
            automateButton.Click += automateButton_Click;
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new System.Drawing.Size(6, 42);
            // 
            // findTangent
            // 
            findTangent.Image = Properties.Resources.draw_angle;
            findTangent.ImageTransparentColor = System.Drawing.Color.Magenta;
            findTangent.Name = "findTangent";
            findTangent.Size = new System.Drawing.Size(100, 39);
            findTangent.Text = "Find Angle";
            findTangent.Click += findTangent_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 42);
            // 
            // operationsDropDownButton
            // 
            operationsDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { clearLinePointsToolStripMenuItem, clearDropPointsToolStripMenuItem, toolStripSeparator3, snakingToolStripMenuItem, rebuildingSplineToolStripMenuItem, toolStripSeparator4, rotate180ToolStripMenuItem, toolStripSeparator8, calibrateToolStripMenuItem, modifyImageToolStripMenuItem });
            operationsDropDownButton.Image = Properties.Resources.action_user_icon;
            operationsDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            operationsDropDownButton.Name = "operationsDropDownButton";
            operationsDropDownButton.Size = new System.Drawing.Size(110, 39);
            operationsDropDownButton.Text = "Operations";
            // 
            // clearLinePointsToolStripMenuItem
            // 
            clearLinePointsToolStripMenuItem.Name = "clearLinePointsToolStripMenuItem";
            clearLinePointsToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            clearLinePointsToolStripMenuItem.Text = "Clear Line Points";
            clearLinePointsToolStripMenuItem.Click += clearLinePointsToolStripMenuItem_Click;
            // 
            // clearDropPointsToolStripMenuItem
            // 
            clearDropPointsToolStripMenuItem.Name = "clearDropPointsToolStripMenuItem";
            clearDropPointsToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            clearDropPointsToolStripMenuItem.Text = "Clear Drop Points";
            clearDropPointsToolStripMenuItem.Click += clearDropPointsToolStripMenuItem_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(163, 6);
            // 
            // snakingToolStripMenuItem
            // 
            snakingToolStripMenuItem.Name = "snakingToolStripMenuItem";
            snakingToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            snakingToolStripMenuItem.Text = "Snaking";
            snakingToolStripMenuItem.Click += snakingToolStripMenuItem_Click;
            // 
            // rebuildingSplineToolStripMenuItem
            // 
            rebuildingSplineToolStripMenuItem.Name = "rebuildingSplineToolStripMenuItem";
            rebuildingSplineToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            rebuildingSplineToolStripMenuItem.Text = "Rebuilding Spline";
            rebuildingSplineToolStripMenuItem.Click += rebuildingSplineToolStripMenuItem_Click;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(163, 6);
            // 
            // rotate180ToolStripMenuItem
            // 
            rotate180ToolStripMenuItem.Name = "rotate180ToolStripMenuItem";
            rotate180ToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            rotate180ToolStripMenuItem.Text = "Rotate 180";
            rotate180ToolStripMenuItem.Click += rotate180ToolStripMenuItem_Click;
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new System.Drawing.Size(163, 6);
            // 
            // calibrateToolStripMenuItem
            // 
            calibrateToolStripMenuItem.Name = "calibrateToolStripMenuItem";
            calibrateToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            calibrateToolStripMenuItem.Text = "Calibrate";
            calibrateToolStripMenuItem.Visible = false;
            calibrateToolStripMenuItem.Click += calibrateToolStripMenuItem_Click;
            // 
            // modifyImageToolStripMenuItem
            // 
            modifyImageToolStripMenuItem.Name = "modifyImageToolStripMenuItem";
            modifyImageToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            modifyImageToolStripMenuItem.Text = "Modify Image";
            modifyImageToolStripMenuItem.Click += modifyImageToolStripMenuItem_Click;
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(6, 42);
            // 
            // tableLayoutPanel
            // 
            tableLayoutPanel.AutoSize = true;
            tableLayoutPanel.ColumnCount = 3;
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel.Controls.Add(dropPanel, 1, 1);
            tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel.Location = new System.Drawing.Point(0, 42);
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.RowCount = 3;
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel.Size = new System.Drawing.Size(789, 438);
            tableLayoutPanel.TabIndex = 2;
            // 
            // dropPanel
            // 
            dropPanel.AutoScroll = true;
            dropPanel.AutoScrollMinSize = new System.Drawing.Size(783, 432);
            dropPanel.Cursor = System.Windows.Forms.Cursors.Cross;
            dropPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            dropPanel.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            dropPanel.Location = new System.Drawing.Point(3, 3);
            dropPanel.Name = "dropPanel";
            dropPanel.Size = new System.Drawing.Size(783, 432);
            dropPanel.TabIndex = 1;
            dropPanel.Text = "dropPanel";
            dropPanel.Zoom = 1F;
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { XStatusText, XValue, YStatusText, YValue });
            statusStrip1.Location = new System.Drawing.Point(0, 480);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new System.Drawing.Size(789, 22);
            statusStrip1.SizingGrip = false;
            statusStrip1.TabIndex = 0;
            // 
            // XStatusText
            // 
            XStatusText.Name = "XStatusText";
            XStatusText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            XStatusText.Size = new System.Drawing.Size(20, 17);
            XStatusText.Text = "X :";
            XStatusText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // XValue
            // 
            XValue.Name = "XValue";
            XValue.Size = new System.Drawing.Size(34, 17);
            XValue.Text = "         ";
            // 
            // YStatusText
            // 
            YStatusText.Name = "YStatusText";
            YStatusText.Size = new System.Drawing.Size(17, 17);
            YStatusText.Text = "Y:";
            // 
            // YValue
            // 
            YValue.Name = "YValue";
            YValue.Size = new System.Drawing.Size(31, 17);
            YValue.Text = "        ";
            // 
            // DropForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(789, 502);
            Controls.Add(tableLayoutPanel);
            Controls.Add(dropPanelToolStrip);
            Controls.Add(statusStrip1);
            DoubleBuffered = true;
            Name = "DropForm";
            dropPanelToolStrip.ResumeLayout(false);
            dropPanelToolStrip.PerformLayout();
            tableLayoutPanel.ResumeLayout(false);
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Form Designer generated code

        private System.Windows.Forms.ToolStrip dropPanelToolStrip;
        private DrawablePanel dropPanel;
        private System.Windows.Forms.ToolStripButton zoomInButton;
        private System.Windows.Forms.ToolStripButton zoomOriginalButton;
        private System.Windows.Forms.ToolStripButton zoomOutButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton shapeDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem linePointsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dropPointsToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton operationsDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem rebuildingSplineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearDropPointsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearLinePointsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem snakingToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton automateButton;
        private System.Windows.Forms.ToolStripButton findTangent;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel XStatusText;
        private System.Windows.Forms.ToolStripStatusLabel XValue;
        private System.Windows.Forms.ToolStripStatusLabel YStatusText;
        private System.Windows.Forms.ToolStripStatusLabel YValue;
        private System.Windows.Forms.ToolStripMenuItem calibrateToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton resetToDefaultButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem rotate180ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem modifyImageToolStripMenuItem;
    }
}

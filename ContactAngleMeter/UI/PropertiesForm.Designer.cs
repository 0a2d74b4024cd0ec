namespace ContactAngleMeter.UI
{
    partial class PropertiesForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.saveOptionsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblFilenameImage = new System.Windows.Forms.Label();
            this.imageFilenameprefix = new System.Windows.Forms.TextBox();
            this.lblDefaultFolderImage = new System.Windows.Forms.Label();
            this.imageSaveDefaultFolder = new System.Windows.Forms.TextBox();
            this.defaultFolderBrowse = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.askEveryTimeCheckBox = new System.Windows.Forms.CheckBox();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.dropPointColor = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.leftAngleColor = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.linePointColor = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.rightAngleColor = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.dropShapeColor = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.surfaceLineColor = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.cameraNvideoControlSaveGroupBox = new System.Windows.Forms.GroupBox();
            this.SavePropertyCheckBox = new System.Windows.Forms.CheckBox();
            this.saveOptionsPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.cameraNvideoControlSaveGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // saveOptionsPanel
            // 
            this.saveOptionsPanel.ColumnCount = 3;
            this.saveOptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.02F));
            this.saveOptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65.98F));
            this.saveOptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 93F));
            this.saveOptionsPanel.Controls.Add(this.lblFilenameImage, 0, 1);
            this.saveOptionsPanel.Controls.Add(this.imageFilenameprefix, 1, 1);
            this.saveOptionsPanel.Controls.Add(this.lblDefaultFolderImage, 0, 0);
            this.saveOptionsPanel.Controls.Add(this.imageSaveDefaultFolder, 1, 0);
            this.saveOptionsPanel.Controls.Add(this.defaultFolderBrowse, 2, 0);
            this.saveOptionsPanel.Location = new System.Drawing.Point(6, 19);
            this.saveOptionsPanel.Name = "saveOptionsPanel";
            this.saveOptionsPanel.RowCount = 2;
            this.saveOptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 51.1811F));
            this.saveOptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 48.8189F));
            this.saveOptionsPanel.Size = new System.Drawing.Size(362, 105);
            this.saveOptionsPanel.TabIndex = 8;
            // 
            // lblFilenameImage
            // 
            this.lblFilenameImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFilenameImage.AutoSize = true;
            this.lblFilenameImage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFilenameImage.Location = new System.Drawing.Point(3, 72);
            this.lblFilenameImage.Name = "lblFilenameImage";
            this.lblFilenameImage.Size = new System.Drawing.Size(85, 13);
            this.lblFilenameImage.TabIndex = 2;
            this.lblFilenameImage.Text = "Filename";
            // 
            // imageFilenameprefix
            // 
            this.imageFilenameprefix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.imageFilenameprefix.Location = new System.Drawing.Point(94, 68);
            this.imageFilenameprefix.Multiline = true;
            this.imageFilenameprefix.Name = "imageFilenameprefix";
            this.imageFilenameprefix.Size = new System.Drawing.Size(171, 21);
            this.imageFilenameprefix.TabIndex = 3;
            this.imageFilenameprefix.TextChanged += new System.EventHandler(this.imageFilenameprefix_TextChanged);
            // 
            // lblDefaultFolderImage
            // 
            this.lblDefaultFolderImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDefaultFolderImage.AutoSize = true;
            this.lblDefaultFolderImage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDefaultFolderImage.Location = new System.Drawing.Point(3, 20);
            this.lblDefaultFolderImage.Name = "lblDefaultFolderImage";
            this.lblDefaultFolderImage.Size = new System.Drawing.Size(85, 13);
            this.lblDefaultFolderImage.TabIndex = 0;
            this.lblDefaultFolderImage.Text = "Default Folder";
            // 
            // imageSaveDefaultFolder
            // 
            this.imageSaveDefaultFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.imageSaveDefaultFolder.Location = new System.Drawing.Point(94, 16);
            this.imageSaveDefaultFolder.Multiline = true;
            this.imageSaveDefaultFolder.Name = "imageSaveDefaultFolder";
            this.imageSaveDefaultFolder.ReadOnly = true;
            this.imageSaveDefaultFolder.Size = new System.Drawing.Size(171, 21);
            this.imageSaveDefaultFolder.TabIndex = 1;
            // 
            // defaultFolderBrowse
            // 
            this.defaultFolderBrowse.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.defaultFolderBrowse.Location = new System.Drawing.Point(283, 12);
            this.defaultFolderBrowse.Name = "defaultFolderBrowse";
            this.defaultFolderBrowse.Size = new System.Drawing.Size(64, 29);
            this.defaultFolderBrowse.TabIndex = 10;
            this.defaultFolderBrowse.Text = "Browse";
            this.defaultFolderBrowse.UseVisualStyleBackColor = true;
            this.defaultFolderBrowse.Click += new System.EventHandler(this.defaultFolderBrowse_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.askEveryTimeCheckBox);
            this.groupBox1.Controls.Add(this.saveOptionsPanel);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(374, 156);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Save Options";
            // 
            // askEveryTimeCheckBox
            // 
            this.askEveryTimeCheckBox.AutoSize = true;
            this.askEveryTimeCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.askEveryTimeCheckBox.Location = new System.Drawing.Point(6, 133);
            this.askEveryTimeCheckBox.Name = "askEveryTimeCheckBox";
            this.askEveryTimeCheckBox.Size = new System.Drawing.Size(96, 17);
            this.askEveryTimeCheckBox.TabIndex = 9;
            this.askEveryTimeCheckBox.Text = "Ask Every time";
            this.askEveryTimeCheckBox.UseVisualStyleBackColor = true;
            this.askEveryTimeCheckBox.CheckedChanged += new System.EventHandler(this.askEveryTimeCheckBox_CheckedChanged);
            // 
            // dropPointColor
            // 
            this.dropPointColor.BackColor = System.Drawing.SystemColors.Control;
            this.dropPointColor.Location = new System.Drawing.Point(77, 23);
            this.dropPointColor.Name = "dropPointColor";
            this.dropPointColor.Size = new System.Drawing.Size(29, 30);
            this.dropPointColor.TabIndex = 10;
            this.dropPointColor.UseVisualStyleBackColor = false;
            this.dropPointColor.Click += new System.EventHandler(this.dropPointColor_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Drop Points";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.leftAngleColor);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.linePointColor);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.rightAngleColor);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.dropShapeColor);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.surfaceLineColor);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.dropPointColor);
            this.groupBox2.Location = new System.Drawing.Point(12, 174);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(374, 107);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Colours";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(253, 32);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(55, 13);
            this.label6.TabIndex = 21;
            this.label6.Text = "Left Angle";
            // 
            // leftAngleColor
            // 
            this.leftAngleColor.Location = new System.Drawing.Point(321, 23);
            this.leftAngleColor.Name = "leftAngleColor";
            this.leftAngleColor.Size = new System.Drawing.Size(29, 30);
            this.leftAngleColor.TabIndex = 20;
            this.leftAngleColor.UseVisualStyleBackColor = false;
            this.leftAngleColor.Click += new System.EventHandler(this.leftAngleColor_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(9, 65);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 13);
            this.label7.TabIndex = 19;
            this.label7.Text = "Line Points";
            // 
            // linePointColor
            // 
            this.linePointColor.Location = new System.Drawing.Point(77, 59);
            this.linePointColor.Name = "linePointColor";
            this.linePointColor.Size = new System.Drawing.Size(29, 30);
            this.linePointColor.TabIndex = 18;
            this.linePointColor.UseVisualStyleBackColor = false;
            this.linePointColor.Click += new System.EventHandler(this.linePointColor_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(126, 32);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 13);
            this.label4.TabIndex = 17;
            this.label4.Text = "Drop Shape";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rightAngleColor
            // 
            this.rightAngleColor.Location = new System.Drawing.Point(321, 59);
            this.rightAngleColor.Name = "rightAngleColor";
            this.rightAngleColor.Size = new System.Drawing.Size(29, 30);
            this.rightAngleColor.TabIndex = 16;
            this.rightAngleColor.UseVisualStyleBackColor = false;
            this.rightAngleColor.Click += new System.EventHandler(this.rightAngleColor_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(253, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Right Angle";
            // 
            // dropShapeColor
            // 
            this.dropShapeColor.Location = new System.Drawing.Point(207, 23);
            this.dropShapeColor.Name = "dropShapeColor";
            this.dropShapeColor.Size = new System.Drawing.Size(29, 30);
            this.dropShapeColor.TabIndex = 14;
            this.dropShapeColor.UseVisualStyleBackColor = false;
            this.dropShapeColor.Click += new System.EventHandler(this.dropShapeColor_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(126, 68);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "Surface Line";
            // 
            // surfaceLineColor
            // 
            this.surfaceLineColor.Location = new System.Drawing.Point(207, 59);
            this.surfaceLineColor.Name = "surfaceLineColor";
            this.surfaceLineColor.Size = new System.Drawing.Size(29, 30);
            this.surfaceLineColor.TabIndex = 12;
            this.surfaceLineColor.UseVisualStyleBackColor = false;
            this.surfaceLineColor.Click += new System.EventHandler(this.surfaceLineColor_Click);
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(43, 375);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 13;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(268, 375);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 14;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // cameraNvideoControlSaveGroupBox
            // 
            this.cameraNvideoControlSaveGroupBox.Controls.Add(this.SavePropertyCheckBox);
            this.cameraNvideoControlSaveGroupBox.Location = new System.Drawing.Point(12, 302);
            this.cameraNvideoControlSaveGroupBox.Name = "cameraNvideoControlSaveGroupBox";
            this.cameraNvideoControlSaveGroupBox.Size = new System.Drawing.Size(374, 46);
            this.cameraNvideoControlSaveGroupBox.TabIndex = 16;
            this.cameraNvideoControlSaveGroupBox.TabStop = false;
            this.cameraNvideoControlSaveGroupBox.Text = "Camera and Video Control";
            // 
            // SavePropertyCheckBox
            // 
            this.SavePropertyCheckBox.AutoSize = true;
            this.SavePropertyCheckBox.Location = new System.Drawing.Point(101, 19);
            this.SavePropertyCheckBox.Name = "SavePropertyCheckBox";
            this.SavePropertyCheckBox.Size = new System.Drawing.Size(164, 17);
            this.SavePropertyCheckBox.TabIndex = 17;
            this.SavePropertyCheckBox.Text = "Save Property Control Values";
            this.SavePropertyCheckBox.UseVisualStyleBackColor = true;
            this.SavePropertyCheckBox.CheckedChanged += new System.EventHandler(this.SavePropertyCheckBox_CheckedChanged);
            // 
            // PropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 409);
            this.Controls.Add(this.cameraNvideoControlSaveGroupBox);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "PropertiesForm";
            this.Text = "Properties";
            this.saveOptionsPanel.ResumeLayout(false);
            this.saveOptionsPanel.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.cameraNvideoControlSaveGroupBox.ResumeLayout(false);
            this.cameraNvideoControlSaveGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel saveOptionsPanel;
        private System.Windows.Forms.Label lblFilenameImage;
        private System.Windows.Forms.TextBox imageFilenameprefix;
        private System.Windows.Forms.Label lblDefaultFolderImage;
        private System.Windows.Forms.TextBox imageSaveDefaultFolder;
        private System.Windows.Forms.Button defaultFolderBrowse;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox askEveryTimeCheckBox;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.Button dropPointColor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button leftAngleColor;
        private System.Windows.Forms.Button linePointColor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button rightAngleColor;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button dropShapeColor;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button surfaceLineColor;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.GroupBox cameraNvideoControlSaveGroupBox;
        private System.Windows.Forms.CheckBox SavePropertyCheckBox;
    }
}

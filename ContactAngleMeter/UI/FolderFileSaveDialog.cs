/*
 * Edits the default save folder and filename prefix. The constructor loads both from
 * Settings.Default, Browse replaces the folder through a FolderBrowserDialog, and Ok copies both
 * back to Settings.Default before closing. Cancel closes without writing anything.
 */
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System;

namespace ContactAngleMeter.UI
{
    public partial class FolderFileSaveDialog : Form
    {
        /// <summary>
        /// The folder box is read-only, so only Browse can change it.
        /// </summary>
        private void InitializeComponent()
        {
            this.saveOptionsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblFilenameImage = new System.Windows.Forms.Label();
            this.imageFilenameprefix = new System.Windows.Forms.TextBox();
            this.lblDefaultFolderImage = new System.Windows.Forms.Label();
            this.imageSaveDefaultFolder = new System.Windows.Forms.TextBox();
            this.defaultFolderBrowse = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.saveOptionsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // saveOptionsPanel
            // 
            this.saveOptionsPanel.ColumnCount = 3;
            this.saveOptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.02F));
            this.saveOptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65.98F));
            this.saveOptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 87F));
            this.saveOptionsPanel.Controls.Add(this.lblFilenameImage, 0, 1);
            this.saveOptionsPanel.Controls.Add(this.imageFilenameprefix, 1, 1);
            this.saveOptionsPanel.Controls.Add(this.lblDefaultFolderImage, 0, 0);
            this.saveOptionsPanel.Controls.Add(this.imageSaveDefaultFolder, 1, 0);
            this.saveOptionsPanel.Controls.Add(this.defaultFolderBrowse, 2, 0);
            this.saveOptionsPanel.Location = new System.Drawing.Point(1, 1);
            this.saveOptionsPanel.Name = "saveOptionsPanel";
            this.saveOptionsPanel.RowCount = 2;
            this.saveOptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 51.18111F));
            this.saveOptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 48.81889F));
            this.saveOptionsPanel.Size = new System.Drawing.Size(362, 105);
            this.saveOptionsPanel.TabIndex = 9;
            // 
            // lblFilenameImage
            // 
            this.lblFilenameImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFilenameImage.AutoSize = true;
            this.lblFilenameImage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFilenameImage.Location = new System.Drawing.Point(3, 72);
            this.lblFilenameImage.Name = "lblFilenameImage";
            this.lblFilenameImage.Size = new System.Drawing.Size(87, 13);
            this.lblFilenameImage.TabIndex = 2;
            this.lblFilenameImage.Text = "Filename";
            this.lblFilenameImage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // imageFilenameprefix
            // 
            this.imageFilenameprefix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.imageFilenameprefix.Location = new System.Drawing.Point(96, 68);
            this.imageFilenameprefix.Multiline = true;
            this.imageFilenameprefix.Name = "imageFilenameprefix";
            this.imageFilenameprefix.Size = new System.Drawing.Size(175, 21);
            this.imageFilenameprefix.TabIndex = 3;
            // 
            // lblDefaultFolderImage
            // 
            this.lblDefaultFolderImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDefaultFolderImage.AutoSize = true;
            this.lblDefaultFolderImage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDefaultFolderImage.Location = new System.Drawing.Point(3, 20);
            this.lblDefaultFolderImage.Name = "lblDefaultFolderImage";
            this.lblDefaultFolderImage.Size = new System.Drawing.Size(87, 13);
            this.lblDefaultFolderImage.TabIndex = 0;
            this.lblDefaultFolderImage.Text = "Default Folder";
            this.lblDefaultFolderImage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // imageSaveDefaultFolder
            // 
            this.imageSaveDefaultFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.imageSaveDefaultFolder.Location = new System.Drawing.Point(96, 16);
            this.imageSaveDefaultFolder.Multiline = true;
            this.imageSaveDefaultFolder.Name = "imageSaveDefaultFolder";
            this.imageSaveDefaultFolder.ReadOnly = true;
            this.imageSaveDefaultFolder.Size = new System.Drawing.Size(175, 21);
            this.imageSaveDefaultFolder.TabIndex = 1;
            // 
            // defaultFolderBrowse
            // 
            this.defaultFolderBrowse.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.defaultFolderBrowse.Location = new System.Drawing.Point(286, 12);
            this.defaultFolderBrowse.Name = "defaultFolderBrowse";
            this.defaultFolderBrowse.Size = new System.Drawing.Size(64, 29);
            this.defaultFolderBrowse.TabIndex = 10;
            this.defaultFolderBrowse.Text = "Browse";
            this.defaultFolderBrowse.UseVisualStyleBackColor = true;
            this.defaultFolderBrowse.Click += new System.EventHandler(this.defaultFolderBrowse_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(77, 112);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(69, 27);
            this.okButton.TabIndex = 10;
            this.okButton.Text = "Ok";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(182, 112);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(69, 27);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // FolderFileSaveDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 142);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.saveOptionsPanel);
            this.Name = "FolderFileSaveDialog";
            this.Text = "Save....";
            this.saveOptionsPanel.ResumeLayout(false);
            this.saveOptionsPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #region Properties
        public string DefaultFolder 
        {
            get
            {
                return imageSaveDefaultFolder.Text;
            }
            set
            {
                imageSaveDefaultFolder.Text = value;
            }
        }
        public string DefaultFileName 
        {
            get
            {
                return imageFilenameprefix.Text;
            }
            set
            {
                // Blank or whitespace values are ignored and the previous text kept.
                if (value.Trim().Length < 1)
                    return;
                // A value containing any invalid filename character is also ignored; otherwise it
                // is trimmed, so "  run1 " becomes "run1". Text typed into the box is returned
                // unchecked.
                int i = value.IndexOfAny(Path.GetInvalidFileNameChars());
                if (i < 0)
                    imageFilenameprefix.Text = value.Trim();
                
            }
        }
        #endregion
        public FolderFileSaveDialog()
        {
            InitializeComponent();
            this.DefaultFolder = ContactAngleMeter.Properties.Settings.Default.DefaultFolder;
            this.DefaultFileName = ContactAngleMeter.Properties.Settings.Default.DefaultFilePrefix;            
        }

        #region Event Handlers

        private void okButton_Click(object sender, EventArgs e)
        {
            ContactAngleMeter.Properties.Settings.Default.DefaultFolder = this.DefaultFolder;
            ContactAngleMeter.Properties.Settings.Default.DefaultFilePrefix = this.DefaultFileName;
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion
        private void defaultFolderBrowse_Click(object sender, EventArgs e)
        {
            this.folderBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;
            // Opening at the current folder; the folder changes only when the browser returns OK.
            this.folderBrowserDialog.SelectedPath = this.DefaultFolder;
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                this.DefaultFolder = folderBrowserDialog.SelectedPath;
            }
        }
    }
}

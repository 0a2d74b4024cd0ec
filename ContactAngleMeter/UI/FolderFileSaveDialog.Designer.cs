namespace ContactAngleMeter.UI
{
    partial class FolderFileSaveDialog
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

        private System.Windows.Forms.TableLayoutPanel saveOptionsPanel;
        private System.Windows.Forms.Label lblFilenameImage;
        private System.Windows.Forms.TextBox imageFilenameprefix;
        private System.Windows.Forms.Label lblDefaultFolderImage;
        private System.Windows.Forms.TextBox imageSaveDefaultFolder;

        private System.Windows.Forms.Button defaultFolderBrowse;

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        #endregion
    }
}

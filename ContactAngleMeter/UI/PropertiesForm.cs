/*
 * Edits drawing colours, the image-save folder, the filename prefix and two flags held in
 * Properties.Settings.Default. The constructor copies each setting into a control, and the public
 * properties read and write those controls directly, so the controls hold the only working copy
 * while the form is open. Handlers put colour and folder dialog choices into those controls, and
 * change handlers enable Save. Save writes everything back, persists it and closes; Close discards
 * edits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Imaging;


namespace ContactAngleMeter.UI
{
    public partial class PropertiesForm : Form
    {
        
        public PropertiesForm()
        {
            // Must run before the assignments below, because every property here reads or writes a
            // control that InitializeComponent creates.
            InitializeComponent();
            this.LeftAngleColor = Properties.Settings.Default.LeftTangentColor;
            this.RightAngleColor = Properties.Settings.Default.RightTangentColor;
            this.DropPointColor = Properties.Settings.Default.DropPointsColor;
            this.LinePointColor = Properties.Settings.Default.LinePointsColor;
            this.DropShapeColor = Properties.Settings.Default.DropColor;
            this.SurfaceLineColor = Properties.Settings.Default.LineColor;
            this.DefaultFolder = Properties.Settings.Default.DefaultFolder;
            // The DefaultFileName setter ignores blank or invalid values, so such a stored prefix
            // leaves the box unchanged.
            this.DefaultFileName = Properties.Settings.Default.DefaultFilePrefix;
            this.AskEveryTime = Properties.Settings.Default.ShouldAskEveryTime;
            this.CheckSave = ContactAngleMeter.Properties.Settings.Default.SaveProperty;

            // A blank stored folder, or the literal value "none", falls back to the user's My
            // Pictures folder.
            if (this.DefaultFolder == "" || this.DefaultFolder == "none")
            {
                this.DefaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }
        }

                
       

        /// <summary>
        /// Each colour lives only in its swatch button's BackColor, so setting the property also
        /// repaints the swatch.
        /// </summary>
        public Color LeftAngleColor
        {
            get { return leftAngleColor.BackColor; }
            set { leftAngleColor.BackColor = value; }
        }

        public Color RightAngleColor
        {
            get { return rightAngleColor.BackColor; }
            set { rightAngleColor.BackColor = value; }
        }

        public Color DropPointColor
        {

            get { return dropPointColor.BackColor; }
            set { dropPointColor.BackColor = value; }
        }

        public Color LinePointColor
        {
            get { return linePointColor.BackColor; }
            set { linePointColor.BackColor = value; }
        }

        public Color DropShapeColor
        {
            get { return dropShapeColor.BackColor; }
            set { dropShapeColor.BackColor = value; }
        }

        public Color SurfaceLineColor
        {
            get { return surfaceLineColor.BackColor; }
            set { surfaceLineColor.BackColor = value; }
        }

        /// <summary>
        /// Backed by a read-only text box, so only this setter, from the constructor or Browse,
        /// changes it.
        /// </summary>
        public string DefaultFolder
        {
            get
            {
                return this.imageSaveDefaultFolder.Text;

            }
            set
            {
                this.imageSaveDefaultFolder.Text = value;
            }
        }

        public string DefaultFileName
        {

            get
            {
                return this.imageFilenameprefix.Text;

            }
            // Trims the value and silently ignores it when it is whitespace only or contains any
            // Path.GetInvalidFileNameChars character, keeping the previous text; "  drop  "
            // becomes "drop", while "a/b" changes nothing. Text typed into the box bypasses this
            // setter.
            set
            {
                string file_name=value;
                if (file_name.Trim().Length < 1)
                    return;
                int result = file_name.IndexOfAny(Path.GetInvalidFileNameChars());
                if(result<0)
                this.imageFilenameprefix.Text=value.Trim();
                
            }
        }

        public bool AskEveryTime
        {
            get { return this.askEveryTimeCheckBox.Checked; }
            // Checking the box disables Browse and makes the prefix box read-only, keeping them in
            // step with it.
            set
            {
                this.askEveryTimeCheckBox.Checked = value;
                this.defaultFolderBrowse.Enabled = !value;
                this.imageFilenameprefix.ReadOnly = value;
            }
        }


        /// <summary>
        /// Sets and Gets the value of CheckBox Checked or Not
        /// </summary>
        public bool CheckSave
        {
            get { return this.SavePropertyCheckBox.Checked; }
            set { this.SavePropertyCheckBox.Checked = value; }
        } 
        protected override void WndProc(ref Message m)
        {
            // WM_PARENTNOTIFY (User clicked on a child control of a non active form window)
            int WM_PARENTNOTIFY = 0x0210;
            // Activate runs whenever the form itself lacks focus when a child reports this
            // message; base.WndProc still handles it afterwards.
            if (!this.Focused && m.Msg == WM_PARENTNOTIFY)
                this.Activate();

            base.WndProc(ref m);
        }

        private void defaultFolderBrowse_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current folder; on Cancel the folder stays as it was. This
            // handler does not touch the Save button.
            folderBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;
            folderBrowserDialog.SelectedPath = this.DefaultFolder;
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                DefaultFolder = folderBrowserDialog.SelectedPath;
            }
        }

        private void askEveryTimeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Reassigning Checked its current value raises no further CheckedChanged, so this does
            // not recurse; it only syncs Browse and the prefix box.
            AskEveryTime = askEveryTimeCheckBox.Checked;
            saveButton.Enabled = true;
        }

        private void dropPointColor_Click(object sender, EventArgs e)
        {

            // All six colour handlers share one ColorDialog, so it opens on the last colour chosen
            // anywhere; Cancel changes nothing.
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                DropPointColor = colorDialog.Color;
                saveButton.Enabled = true;
            }
        }

        private void dropShapeColor_Click(object sender, EventArgs e)
        {
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                DropShapeColor = colorDialog.Color;
                saveButton.Enabled = true;
            }
        }

        private void leftAngleColor_Click(object sender, EventArgs e)
        {
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                LeftAngleColor = colorDialog.Color;
                saveButton.Enabled = true;
            }
        }

        private void linePointColor_Click(object sender, EventArgs e)
        {
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                LinePointColor = colorDialog.Color;
                saveButton.Enabled = true;
            }
        }

        private void surfaceLineColor_Click(object sender, EventArgs e)
        {
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                SurfaceLineColor = colorDialog.Color;
                saveButton.Enabled = true;
            }
        }

        private void rightAngleColor_Click(object sender, EventArgs e)
        {
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                RightAngleColor = colorDialog.Color;
                saveButton.Enabled = true;
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // Only an empty prefix blocks saving; the warning returns without writing any setting
            // and leaves the form open.
            if (DefaultFileName == "")
            {
                MessageBox.Show("Please Select a valid Filename", "Error Saving...", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Properties.Settings.Default.LeftTangentColor = this.LeftAngleColor;
            Properties.Settings.Default.RightTangentColor = this.RightAngleColor;
            Properties.Settings.Default.DropPointsColor = this.DropPointColor;
            Properties.Settings.Default.LinePointsColor = this.LinePointColor;
            Properties.Settings.Default.DropColor = this.DropShapeColor;
            Properties.Settings.Default.LineColor = this.SurfaceLineColor;

            Properties.Settings.Default.DefaultFolder = this.DefaultFolder;
            Properties.Settings.Default.DefaultFilePrefix = this.DefaultFileName;
            Properties.Settings.Default.ShouldAskEveryTime = this.AskEveryTime;
            Properties.Settings.Default.SaveProperty = this.CheckSave;
            // Persists the assigned values; without it they last only for this run.
            Properties.Settings.Default.Save();
            this.Close();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            // Nothing is written to the settings here, so unsaved edits are dropped.
            this.Close();
        }


        
        private void SavePropertyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckSave = this.SavePropertyCheckBox.Checked;
            saveButton.Enabled = true;


        }

        private void imageFilenameprefix_TextChanged(object sender, EventArgs e)
        {
                // Any edit, including the constructor's load, enables Save; the text is checked
                // only on Save.
                saveButton.Enabled = true;
        }
    }
}

/*
 * Opens still images as maximized MDI child drop windows and lists them in a table window. Images
 * come from a file, from a camera window, or from a video player window. Each image becomes a
 * DropForm wrapped in a DropClass and added to the DropWindows binding list, which the TableForm
 * shows as rows. The camera, player and table windows are separate forms placed beside the main
 * form, and the capture button takes its image from whichever source window is showing. The camera
 * and player windows are never open together: showing one disposes the other. The ...Shown
 * properties create these windows on demand and keep the menu checks and buttons in step, while
 * ListChanged enables the Save and Windows menu items by drop count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Emgu.CV;

using Renvadex.CaptureLib;

using ContactAngleMeter.Data;
using ContactAngleMeter.UI;

using NLog;

namespace ContactAngleMeter
{
    /// <summary>
    /// Main Form
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// MDI Client
        /// </summary>
        private MdiClient mdiClient;

        /// <summary>
        /// width of screen
        /// </summary>
        public static int ScreenWidth;

        /// <summary>
        /// Height of Screen
        /// </summary>
        public static int ScreenHeight;

        /// <summary>
        /// Video Form
        /// </summary>
        private VideoForm videoForm = null;

        /// <summary>
        /// Table Form
        /// </summary>
        private TableForm tableForm;

        /// <summary>
        /// Video to image form
        /// </summary>
        private VideoToImageForm videotoimageForm = null;

        /// <summary>
        /// Binding List for Drops
        /// </summary>
        private BindingList<DropClass> DropWindows;

        /// <summary>
        /// Global Surface Line
        /// </summary>
        private MyLine GlobalSurfaceLine = MyLine.EmptyLine;

        /// <summary>
        /// Whether if a picture has ever been displayed
        /// </summary>
        private bool capturedData = false;

        /// <summary>
        /// Flag to handle ugly drawing
        /// </summary>
        private bool redraw = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // The main form takes the left 60% of the primary working area at full height; the
            // side windows get 40% width and half height. With a 1920x1040 working area the main
            // form is 1152x1040 and each side window is 768x520.
            this.Location = new Point(0, 0);
            ScreenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            ScreenHeight = Screen.PrimaryScreen.WorkingArea.Height;
            this.Size = new Size(ScreenWidth * 6 / 10, ScreenHeight);

            //Initialize Binding
            DropWindows = new BindingList<DropClass>();
            // Subscribed before any drop is added, so the Save and Windows menu items follow the
            // list count from the first change.
            DropWindows.ListChanged += new ListChangedEventHandler(DropWindows_ListChanged);

            // Nothing can be saved until a drop window exists; DropWindows_ListChanged turns this
            // back on.
            saveToolStripMenuItem.Enabled = false;
            
            // Table Form
            if (tableForm == null) {
                // The table form is created once and reused; TableFormShown only changes its
                // visibility, and only FormClosing disposes it.
                tableForm = new TableForm();
                tableForm.OnHideEvent += new TableForm.HiddenEventHandler(OnTableFormHide);

                // Going through the property positions and hides the table and clears both check
                // marks, so menu, button and window start out in agreement.
                TableFormShown = false;

                // The table binds to the same list as the drop windows, so a row index equals the
                // DropWindows index; Table_CellClick, Table_CellDoubleClick and DropForm_Enter all
                // depend on that.
                tableForm.BindedList = this.DropWindows;
                tableForm.Table.CellDoubleClick +=new DataGridViewCellEventHandler(Table_CellDoubleClick);
                tableForm.Table.CellClick += new DataGridViewCellEventHandler(Table_CellClick);
                // MouseUp on the grid stands in for a resize event: after the user drags a row or
                // column border, Table_Resize makes every row the same height and rescales the
                // drop images.
                tableForm.Table.MouseUp += new MouseEventHandler(Table_Resize);
            }

            //Get a reference to hide MdiChild windows scroll bars later.
            foreach (Control item in this.Controls) {
                // Setting IsMdiContainer adds an MdiClient control to Controls; OpenImage uses it
                // to size new drop windows.
                if (item is MdiClient) {
                    mdiClient = item as MdiClient;
                    break;
                }
            }

            //If no video form is shown initially off capture
            if (videoForm == null) {
                // The camera window does not exist yet, so capture starts disabled until a source
                // reports that it is running.
                captureButton.Enabled = false;
            }

            /*
             Windows menu
             */
            cascadeToolStripMenuItem.Enabled = false;
            // The arrange and close-all items stay disabled until DropWindows holds more than one
            // drop.
            tileVerticalToolStripMenuItem.Enabled = false;
            tileHorizontalToolStripMenuItem.Enabled = false;
            arrangeIconsToolStripMenuItem.Enabled = false;
            closeAllToolStripMenuItem.Enabled = false;

            // The splash form must exist before HandleFormLoad starts the thread that shows it.
            _splashForm = new SplashForm();
            // Runs from the constructor, so the splash screen appears before the main form has
            // ever been shown.
            HandleFormLoad();
        }

        #region Events

        /// <summary>
        /// Menu Item Events
        /// </summary>
        private void cascadeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.Cascade);
        }

        private void tileVerticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileVertical);
        }

        private void tileHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void closeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closes every MDI child except a VideoForm.
            foreach (Form child in this.MdiChildren)
            {
                if (child is VideoForm)
                {
                    // dont close video form
                }
                else
                {
                    child.Close();
                }
            }
        }

        private void arrangeIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.ArrangeIcons);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Options dialog
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The options window is modeless and owned by the main form; when it closes,
            // pf_FormClosed repaints the table and every MDI child so changed settings show at
            // once.
            PropertiesForm pf = new PropertiesForm();
            pf.FormClosed += new FormClosedEventHandler(pf_FormClosed);
            pf.Owner = this;
            pf.Show();
        }

        private void showHideVideoMenuItem_Click(object sender, EventArgs e)
        {
            // The player window is disposed first so that camera and player are never open
            // together, then the camera window's visibility is flipped.
            DisposeVideoToImageForm();
            VideoToImageFormShow = false;
            VideoFormShown = !VideoFormShown;
        }

        private void showVideoWindow_Click(object sender, EventArgs e)
        {
            DisposeVideoToImageForm();
            VideoToImageFormShow = false;
            VideoFormShown = !VideoFormShown;
        }

        private void showTableWindow_Click(object sender, EventArgs e)
        {
            // The table form is never rebuilt, so toggling only shows or hides the same instance.
            TableFormShown = !TableFormShown;
        }

        private void showHideTableMenuItem_Click(object sender, EventArgs e)
        {
            TableFormShown = !TableFormShown;
        }

        private void videoToImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The reverse of the camera toggle: the camera window is disposed before the player
            // window's visibility is flipped.
            if (videoForm != null) {
                DisposeVideoForm();
                VideoFormShown = false;
            }
            VideoToImageFormShow = !VideoToImageFormShow;
        }

        private void showVideotoImageWindow_Click(object sender, EventArgs e)
        {
            if (videoForm != null)
            {
                DisposeVideoForm();
                VideoFormShown = false;

            }
            VideoToImageFormShow = !VideoToImageFormShow;
        }


        #endregion
        /// <summary>
        /// Show, Hide Setter Getter Table Form
        /// </summary>
        public bool TableFormShown
        {
            // Reads the form's visibility directly; tableForm is non-null from the constructor
            // until FormClosing clears it.
            get { return tableForm.Visible; }
            set
            {
                // Both branches reposition the form before changing its visibility, so it always
                // reappears next to the main form's current location.
                if (value)
                {
                    showHideTableMenuItem.Checked = true;
                    showTableWindow.Checked = true;

                    PositionTableFormEdge();
                    tableForm.Show();
                }
                else
                {
                    showHideTableMenuItem.Checked = false;
                    showTableWindow.Checked = false;

                    PositionTableFormEdge();
                    tableForm.Hide();
                }

            }
        }

        /// <summary>
        /// Show Video Window setter getter method
        /// </summary>
        public bool VideoFormShown
        {
            // A missing or never-created camera window counts as hidden.
            get { return videoForm != null && videoForm.Visible; }
            set
            {
                // A video form that was closed and disposed is rebuilt here when it is to be shown.
                // If construction throws, the error is shown and the method returns early, so the
                // menu and button check states keep their old values.
                if (value && (videoForm == null || videoForm.IsDisposed)) {
                    try {
                        videoForm = new VideoForm();
                        videoForm.StateChanged += new EventHandler<WindowStateEventArgs>(OnVideoFormHide);
                        videoForm.OnTimerEvent += new VideoForm.TimerEventHandler(videoForm_OnTimerEvent);
                        videoForm.OnCaptureEvent += new VideoForm.CaptureEventHandler(videoForm_OnCaptureEvent);

                        // This recursive call runs the hide branch for the new form, clearing the
                        // checks and disabling capture. Because videoForm is now non-null, it does
                        // not create another form; the outer call then goes on to show the window.
                        VideoFormShown = false;
                    } catch (Exception ex) {
                        MessageBox.Show(this, "Cannot open the camera window: " + ex.Message, "Camera", MessageBoxButtons.OK);
                        value = false;
                        return;
                    }
                }
                if (value)
                {
                    showHideVideoMenuItem.Checked = true;
                    showVideoWindow.Checked = true;

                    PositionVideoFormEdge();
                    videoForm.Show();
                    // Capture is enabled here only if the camera is already streaming; otherwise
                    // the CaptureEvents.Started event enables it later.
                    if (videoForm.IsPlaying) {
                        captureButton.Enabled = true;
                    }
                }
                else
                {
                    showHideVideoMenuItem.Checked = false;
                    showVideoWindow.Checked = false;

                    PositionVideoFormEdge();
                    // Hiding can be asked for after DisposeVideoForm has set the field to null, as
                    // the player toggles do, so the form may not exist here.
                    if (videoForm != null)
                    {
                        videoForm.Hide();
                    }
                    // Whenever the camera window is hidden, capture is turned off, even if the
                    // player window could still supply frames.
                    captureButton.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Show Video To Image Window setter getter method
        /// </summary>
        public bool VideoToImageFormShow
        {
            get { return videotoimageForm != null && videotoimageForm.Visible; }
            set
            {
                // The player window is rebuilt lazily in the same way as the camera window; a
                // failure in construction is swallowed, and nothing is shown or checked.
                if (value && (videotoimageForm == null || videotoimageForm.IsDisposed))
                {
                    try
                    {
                        videotoimageForm = new VideoToImageForm();
                        // The recursive call hides the new form and clears the checks before
                        // events are wired; with the field set, it takes the hide branch and does
                        // not recurse again.
                        VideoToImageFormShow = false;
                        videotoimageForm.OnMediaStatusEvent += new VideoToImageForm.MediaStatusHandler(videotoimageForm_OnMediaStatusEvent);
                        videotoimageForm.OnHideEvent += new VideoToImageForm.HiddenEventHandler(OnVideoToImageFormHide);
                    }
                    catch
                    {
                        value = false;
                        return;
                    }
                }
                if (value)
                {
                    showHidevideoToImageItem.Checked = true;
                    showVideotoImageWindow.Checked = true;

                    // The window is positioned before every show or hide, so it follows the main
                    // form if that has moved.
                    PositionVideoToImage();
                    videotoimageForm.Show();
                }
                else
                {
                    showHidevideoToImageItem.Checked = false;
                    showVideotoImageWindow.Checked = false;

                    PositionVideoToImage();
                    if (videotoimageForm != null)
                    {
                        videotoimageForm.Hide();
                    }
                }
            }
        }


        #region menu events

        private void pictureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Four image types are offered; the filter is reset on each call because the video
                // menu item uses the same dialog with its own filter.
                openFileDialog.Filter = "BMP Files (*.bmp)|*.bmp|PNG Files (*.png)|*.png|JPEG Files (*.jpeg)|*.jpeg|JPG Files (*.jpg)|*.jpg";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    Bitmap m = new System.Drawing.Bitmap(openFileDialog.FileName);
                    // The drop's description comes from the file name with underscores turned into
                    // spaces, so "drop_01.png" is listed as "drop 01".
                    OpenImage(m, openFileDialog.FileName, Path.GetFileNameWithoutExtension(openFileDialog.FileName).Replace("_", " "));
                }
            }
            catch
            {
                // Any failure while opening or loading the bitmap ends here, and no drop window is
                // opened.
                MessageBox.Show(this, "Can't Process File. Please check the image file.", "Error Loading Image", MessageBoxButtons.OK);
            }
            finally
            {
                // The table is shown even if the dialog was cancelled or the image failed to load.
                TableFormShown = true;
            }
        }

        private void videoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any player window is disposed before the dialog opens, so after a cancel neither a
            // player nor a camera change remains.
            if (videotoimageForm != null)
            {
                DisposeVideoToImageForm();
                VideoToImageFormShow = false;
            }
            openFileDialog.Filter = "AVI Files (*.avi)|*.avi";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (videoForm != null)
                {
                    // The camera window is disposed only once a file has been chosen.
                    DisposeVideoForm();
                    VideoFormShown = false;
                }
                // The player was disposed or never existed, so this toggle builds and shows a new
                // player window, which then loads the chosen file.
                VideoToImageFormShow = !VideoToImageFormShow;
                videotoimageForm.OpenVideo(openFileDialog.FileName);
            }
        }

        private void saveImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Does nothing unless the active MDI child is a drop window; the image saved is
            // whatever that form's SaveImage returns.
            if (ActiveMdiChild is DropForm)
            {
                DropForm f = (DropForm)ActiveMdiChild;
                Save(f.SaveImage());
            }
        }

        private void saveDropToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild is DropForm)
            {
                DropForm f = (DropForm)ActiveMdiChild;
                Save(f.SaveImage());
            }
        }

        private void saveFinalImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike Save Image, this saves the _outImg held by the drop's DropClass entry rather
            // than an image taken from the form.
            if (ActiveMdiChild is DropForm) {
                DropForm child = (DropForm)ActiveMdiChild;
                // First throws if no entry matches. Every DropForm opened through OpenImage has an
                // entry until DropForm_OnModifyEvent removes it.
                DropClass entry = DropWindows.First(x => { return (x.DropFormObject == child); });
                Save(entry._outImg);
            }
        }

        private void captureButton_Click(object sender, EventArgs e)
        {
            // The camera window has priority: the player is used only when the camera window is
            // not visible.
            if (VideoFormShown) {
                try {
                    Cursor = Cursors.WaitCursor;
                    if (videoForm != null) {
                        Bitmap m = videoForm.CaptureImage();
                        string fileName = "Renvadex.bmp";
                        string save_folder;
                        string description = "";
                        // While the camera timer runs, every capture is saved automatically to the
                        // default folder, even if ShouldAskEveryTime is set. A folder setting of
                        // "none" means the user's Pictures folder.
                        if (videoForm.TimerStarted) {
                            save_folder = Properties.Settings.Default.DefaultFolder;
                            if (save_folder.Equals("none")) {
                                save_folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                            }
                            description = videoForm.TimerString;
                            // The timer text becomes part of the file name with colons replaced,
                            // so prefix "drop" and timer text "00:01:05" give "drop_00_01_05.bmp".
                            fileName = Path.Combine(save_folder, Properties.Settings.Default.DefaultFilePrefix + "_" + description.Replace(":", "_") + ".bmp");
                            fileName = ContactAngleMeter.Data.UtilityClass.GetNonExistingFileName(fileName);
                            m.Save(ContactAngleMeter.Data.UtilityClass.GetNonExistingFileName(fileName), System.Drawing.Imaging.ImageFormat.Bmp);
                            // The table description keeps the raw timer text, while the file name
                            // uses the cleaned copy.
                            description = "Taken  +" + description;
                        }
                        else {
                            description = DateTime.Now.ToString(ContactAngleMeter.Data.UtilityClass.DatePatt);
                            // If the dialog is cancelled or the save fails, fileName stays
                            // "Renvadex.bmp" and the description is the bare time text. The image
                            // still opens in a drop window.
                            if (Properties.Settings.Default.ShouldAskEveryTime) {
                                if (Save(m)) {
                                    fileName = saveFileDialog.FileName;
                                    description = " Taken at : " + description;
                                }
                            }
                            else {
                                save_folder = Properties.Settings.Default.DefaultFolder;
                                if (save_folder.Equals("none")) {
                                    save_folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                                }
                                // Colons, commas, spaces and slashes in the date text all become
                                // underscores so the text can be used in a file name.
                                fileName = Path.Combine(save_folder, Properties.Settings.Default.DefaultFilePrefix + "_" + description.Replace(":", "_").Replace(",", "_").Replace(" ","_").Replace("/","_") + ".bmp");
                                fileName = ContactAngleMeter.Data.UtilityClass.GetNonExistingFileName(fileName);
                                m.Save(ContactAngleMeter.Data.UtilityClass.GetNonExistingFileName(fileName), System.Drawing.Imaging.ImageFormat.Bmp);
                                description = "Taken at : " + description;
                            }
                        }
                        // The wait cursor is cleared before the drop window opens, and the catch
                        // block clears it on failure.
                        Cursor = Cursors.Default;
                        // The drop window opens with the captured bitmap, even when no file was
                        // written, as in the cancelled-dialog case.
                        OpenImage(m, fileName, description);
                    }
                }
                catch {
                    Cursor = Cursors.Default;
                    MessageBox.Show(this, "Error in writing Image to Disk.", "Saving...", MessageBoxButtons.OK);
                }
            }
            else if (VideoToImageFormShow) {
                try {
                    if (videotoimageForm != null) {
                        // The player branch takes the current frame and uses the player's position
                        // text as the description; it follows the same ask-or-auto-save rules but
                        // has no timer case.
                        Bitmap m = videotoimageForm.GetImage();
                        string fileName = "Renvadex.bmp";
                        string description = videotoimageForm.CurrentPosition;
                        
                        if (Properties.Settings.Default.ShouldAskEveryTime) {
                            if (Save(m)) {
                                fileName = saveFileDialog.FileName;
                                description = " Taken at : " + description;
                            }
                        }
                        else {
                            string save_folder = Properties.Settings.Default.DefaultFolder;
                            if (save_folder.Equals("none")) {
                                save_folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                            }
                            fileName = Path.Combine(save_folder, Properties.Settings.Default.DefaultFilePrefix + "_" + description.Replace(":", "_").Replace(",", "_").Replace(" ", "_").Replace("/", "_") + ".bmp");
                            fileName = ContactAngleMeter.Data.UtilityClass.GetNonExistingFileName(fileName);
                            m.Save(ContactAngleMeter.Data.UtilityClass.GetNonExistingFileName(fileName), System.Drawing.Imaging.ImageFormat.Bmp);
                            description = "Taken at : " + description;
                        }
                        OpenImage(m, fileName, description);
                    }
                }
                catch {
                    Cursor = Cursors.Default;
                    MessageBox.Show(this, "Error grabbing Image", "Saving...", MessageBoxButtons.OK);
                }
            }

            // These two lines run after either branch, and also when neither source window is
            // showing.
            capturedData = true;
            TableFormShown = true;
        }

        #endregion

        /// <summary>
        /// Activates the main form when a child window notifies its parent
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // WM_PARENTNOTIFY is the Windows message a parent gets when a child window is created,
            // destroyed or clicked. Activating on it brings the main form forward when the user
            // clicks into a child while it is unfocused.
            const int WM_PARENTNOTIFY = 0x0210;

            if (!Focused && m.Msg == WM_PARENTNOTIFY) {
                Activate();
            }

            base.WndProc(ref m);
        }

        #region events
        private void OnVideoFormHide(object s, WindowStateEventArgs e)
        {
            // A plain close only hides the camera window, so its instance and stream can be shown
            // again later.
            if (e.State == VideoFormState.CLOSING)
            {
                VideoFormShown = false;
            }

            if (e.State == VideoFormState.CLOSING_WITH_DATA)
            {
                // The video path is read before the camera window is hidden, then handed to a
                // newly shown player window. The player toggle is not used here, so the camera
                // form is hidden but not disposed.
                string recentVideoLocation = videoForm.VideoLocation;
                VideoFormShown = false;
                VideoToImageFormShow = true;
                videotoimageForm.OpenVideo(recentVideoLocation);
            }
        }

        /// <summary>
        /// Hide function when close statement is clicked
        /// </summary>
        private void OnTableFormHide(object s, EventArgs e)
        {
            // Routed through the property so the menu and toolbar check marks are cleared along
            // with the window.
            TableFormShown = false;
        }
        /// <summary>
        /// Hide video to image form when close statement is hit
        /// </summary>
        private void OnVideoToImageFormHide(object s, EventArgs e)
        {
            // Routed through the property so both check marks are cleared along with the window.
            VideoToImageFormShow = false;
        }

        /// <summary>
        /// Helper function to refresh forms
        /// </summary>
        private void pf_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The table is repainted and every MDI child refreshed so that settings changed in the
            // options window show at once.
            if (tableForm != null)
            {
                tableForm.Invalidate();
            }
            foreach (Form child in MdiChildren) {
                child.Refresh();
            }
            ((Form)sender).FormClosed -= pf_FormClosed;
        }

        /// <summary>
        /// Manual cleanup
        /// </summary>
        private void DisposeVideoForm()
        {
            if (videoForm != null)
            {
                // All three handlers are removed before Dispose, so the disposed form's events no
                // longer reach this form.
                videoForm.StateChanged -= OnVideoFormHide;
                videoForm.OnTimerEvent -= videoForm_OnTimerEvent;
                videoForm.OnCaptureEvent -= videoForm_OnCaptureEvent;
                videoForm.Dispose();
                // Clearing the field makes VideoFormShown build a fresh form the next time it is
                // set to true.
                videoForm = null;
                // With the camera gone there is no capture source; showing a camera that is
                // already streaming turns capture back on.
                captureButton.Enabled = false;
            }
        }

        /// <summary>
        /// Manual cleanup
        /// </summary>
        private void DisposeVideoToImageForm()
        {
            if (videotoimageForm != null)
            {
                // The handlers are detached before Dispose, and the field is cleared so that the
                // next show builds a new player window.
                videotoimageForm.OnHideEvent -= OnVideoToImageFormHide;
                videotoimageForm.OnMediaStatusEvent -= videotoimageForm_OnMediaStatusEvent;
                videotoimageForm.Dispose();
                videotoimageForm = null;
                captureButton.Enabled = false;
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The side windows are not MDI children, so they are disposed here explicitly when the
            // main form closes.
            DisposeVideoForm();

            if (tableForm != null) {
                tableForm.Dispose();
                tableForm = null;
            }

            DisposeVideoToImageForm();
        }

        /// <summary>
        /// Helper function to highlight Grid when Form is selected
        /// </summary>
        private void DropForm_Enter(object sender, EventArgs e)
        {
            // Selects only the table row whose index matches the active drop's position in
            // DropWindows and clears all other rows. Any exception, such as a drop with no entry,
            // is ignored.
            if (ActiveMdiChild is DropForm)
            {
                try
                {
                    DropForm child = (DropForm)ActiveMdiChild;
                    DropClass entry = DropWindows.First(x => { return (x.DropFormObject == child); });

                    int index = DropWindows.IndexOf(entry);
                    for (int i = 0; i < tableForm.Table.Rows.Count; i++)
                    {
                        if (i == index) {
                            tableForm.Table.Rows[i].Selected = true;
                        }
                        else {
                            tableForm.Table.Rows[i].Selected = false;
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Binded events
        /// </summary>
        private void DropForm_OnModifyEvent(object sender, EventArgs e)
        {
            // A CancelEventArgs from a DropForm means the drop window is going away. Its handler
            // is detached, and its DropClass entry is removed from the list and disposed; the
            // removal raises ListChanged, which updates the menu states.
            if(e is CancelEventArgs)
            {
                DropForm df = (DropForm)sender;
                df.OnModifyEvent -= DropForm_OnModifyEvent;
                DropClass entry = DropWindows.First(x => x.DropFormObject.Equals(df));
                if (entry != null) {
                    DropWindows.Remove(entry);
                    entry.Dispose();
                    entry = null;
                    GC.Collect();
                }
                tableForm.Invalidate();
            }
            else if (e is ModifyingEventArgs)
            {
                // A ModifyingEventArgs comes from a DrawablePanel. After a resize, move or
                // surface-line point drag, a locked surface line is stored as the global line, and
                // an unlocked one clears it.
                if (((ModifyingEventArgs)e).mEvent == ModifyingEvents.ResizeMove || ((ModifyingEventArgs)e).mEvent == ModifyingEvents.MovingLinePoint)
                {
                    if (((DrawablePanel)sender).Drop.SurfaceLine.Locked)
                    {
                        GlobalSurfaceLine = ((DrawablePanel)sender).Drop.SurfaceLine;
                    }
                    else
                    {
                        GlobalSurfaceLine = MyLine.EmptyLine;
                    }
                }
            }

            // The redraw flag pairs events: a DropForm event refreshes the table and sets the
            // flag, and only the next DrawablePanel event refreshes it again and clears the flag,
            // so panel events do not refresh the table on their own.
            if (sender is DrawablePanel)
            {
                if (redraw)
                {
                    redraw = false;
                    tableForm.Refresh();
                }
            }
            else if (sender is DropForm)
            {
                redraw = true;
                tableForm.Refresh();
            }
        }

        /// <summary>
        /// Resizing Event
        /// </summary>
        private void Table_Resize(object sender, MouseEventArgs e)
        {
            DataGridView tab = (DataGridView)sender;
            // Every row gets the height of the tallest row, with a floor of 128 pixels; rows of
            // 100 and 150 both become 150, and rows of 90 and 110 both become 128.
            int maxHeight = 128;
            foreach (DataGridViewRow item in tab.Rows) {
                if (item.Height > maxHeight) {
                    maxHeight = item.Height;
                }
            }
            foreach (DataGridViewRow item in tab.Rows) {
                item.Height = maxHeight;
            }

            // Column 1 is taken as the image column: each drop is resized to that column's width
            // and the common row height.
            int imagewidth = tab.Columns[1].Width;
            foreach (var item in DropWindows) {
                item.Resize(imagewidth, maxHeight);
            }
        }

        /// <summary>
        ///Click Event
        /// </summary>
        private void Table_CellClick(object sender, DataGridViewCellEventArgs e)
        {

            // Header clicks give RowIndex -1 and are ignored; valid rows focus the drop window
            // with the same list index.
            if (e.RowIndex >= 0 && e.RowIndex < tableForm.NumberOfRows) {
                DropWindows[e.RowIndex].DropFormObject.Focus();
            }
        }

        /// <summary>
        ///Double Click Event shows Popup Form
        /// </summary>
        private void Table_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < tableForm.NumberOfRows) {
                // Double-clicking a row opens a modeless PopupForm for that row's drop.
                PopupForm pf = new PopupForm(DropWindows[e.RowIndex]);
                pf.Show();
            }
        }

        private void DropWindows_ListChanged(object sender, ListChangedEventArgs e)
        {
            // A count above 0 enables Save, and a count above 1 enables the arrange and close-all
            // items. With one drop, Save is on and Cascade is off.
            int count = ((BindingList<DropClass>)sender).Count;
            if (count > 0)
            {
                saveToolStripMenuItem.Enabled = true;
            }
            else
            {
                saveToolStripMenuItem.Enabled = false;
            }

            if (count > 1)
            {
                cascadeToolStripMenuItem.Enabled = true;
                tileVerticalToolStripMenuItem.Enabled = true;
                tileHorizontalToolStripMenuItem.Enabled = true;
                arrangeIconsToolStripMenuItem.Enabled = true;
                closeAllToolStripMenuItem.Enabled = true;
            }
            else
            {
                cascadeToolStripMenuItem.Enabled = false;
                tileVerticalToolStripMenuItem.Enabled = false;
                tileHorizontalToolStripMenuItem.Enabled = false;
                arrangeIconsToolStripMenuItem.Enabled = false;
                closeAllToolStripMenuItem.Enabled = false;
            }
        }

        private void videoForm_OnCaptureEvent(object sender, CaptureEventArgs e)
        {
            // A click from inside the camera window is handled exactly like the toolbar Capture
            // button. Started and Stopped follow the stream state, so capture is possible only
            // while frames are arriving.
            if (e.MEvent.Equals(CaptureEvents.Clicked))
            {
                captureButton_Click(sender, e);
            }
            else if (e.MEvent.Equals(CaptureEvents.Started))
            {
                captureButton.Enabled = true;
            }
            else if (e.MEvent.Equals(CaptureEvents.Stopped))
            {
                captureButton.Enabled = false;
            }
        }

        private void videoForm_OnTimerEvent(object sender, TimerEventArgs e)
        {
            if (e.MEvent == TimerEvents.Start)
            {
                // When a timed capture series starts and the settings say to ask each time, a
                // modeless folder and file dialog is opened; the timed captures themselves save to
                // the default folder.
                if (Properties.Settings.Default.ShouldAskEveryTime)
                {
                    FolderFileSaveDialog ffd = new FolderFileSaveDialog();
                    ffd.Show();
                }
            }
            else if (e.MEvent == TimerEvents.Stop)
            {
                // Reload replaces the in-memory settings with the stored values, so unsaved
                // changes made during the timed run are dropped.
                Properties.Settings.Default.Reload();
            }
        }

        private void videotoimageForm_OnMediaStatusEvent(object sender, MediaStatusArgs e)
        {
            // A paused player still shows a frame that can be grabbed, so Running and Paused both
            // enable capture; only Stopped disables it.
            if (e.mEvent.Equals(MediaStatus.Running))
            {
                captureButton.Enabled = true;
            }
            else if (e.mEvent.Equals(MediaStatus.Paused))
            {
                captureButton.Enabled = true;
            }
            else if (e.mEvent.Equals(MediaStatus.Stopped))
            {
                captureButton.Enabled = false;
            }
        }

        #endregion

        private void OpenImage(Bitmap CapturedImage, string name, string Description)
        {
            // The file path, or "Renvadex.bmp" when nothing was saved, becomes the drop's name,
            // and the description is shown alongside it in the table.
            DropClass df = new DropClass(new DropForm(CapturedImage), name);
            df.Description = Description;
            if (capturedData) {
                capturedData = false;
            }
            if (mdiClient != null) {
                // The drop window takes the MDI client area size before it is maximized, which
                // sets its size while it is in the normal window state.
                df.DropFormObject.Size = mdiClient.Size;
            }
            df.DropFormObject.WindowState = FormWindowState.Maximized;
            df.DropFormObject.SetAutoScrollMargin(5, 5);
            // The modify handler is attached before the form is shown, so a close or edit is
            // always reported back to this form.
            df.DropFormObject.OnModifyEvent += new DropForm.OnChangeEventHandler(DropForm_OnModifyEvent);
            df.DropFormObject.MdiParent = this;
            df.DropFormObject.Show();
            // The drop is added last; the binding list then raises ListChanged, which adds the
            // table row and updates the menus.
            DropWindows.Add(df);
        }

        /// <summary>
        /// Helper function to save image
        /// </summary>
        private bool Save(Image img)
        {
            // Returns true only if the user confirms and the bitmap is written; callers then read
            // the chosen path from saveFileDialog.FileName. OverwritePrompt is off, so an existing
            // file is replaced without asking.
            saveFileDialog.FileName = "*";
            saveFileDialog.DefaultExt = "bmp";
            saveFileDialog.ValidateNames = true;
            saveFileDialog.Filter = "Bitmap Image|*.bmp";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    img.Save(saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                    MessageBox.Show(this, "Image Successfully Saved to Disk.", "Saving...", MessageBoxButtons.OK);
                }
                catch
                {
                    MessageBox.Show(this, "Cannot Save File...", "Saving...", MessageBoxButtons.OK);
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Helper function to Position Form
        /// </summary>
        private void PositionVideoFormEdge()
        {
            // All three Position methods size the window to 40% of the working width and half its
            // height. They place it against the main form's right edge if it fits on screen, and
            // otherwise flush with the screen's right edge.
            if (videoForm == null) {
                return;
            }
            videoForm.WindowState = FormWindowState.Normal;
            videoForm.StartPosition = FormStartPosition.Manual;
            videoForm.Size = new Size(ScreenWidth*4/10, ScreenHeight / 2);
            Point p = this.Location;
            int aw = this.Width;
            int vw = videoForm.Width;

            int x, y;
            // With the main form at x=0 and 1152 wide and a window 768 wide on a 1920 screen,
            // 0+1152+768 = 1920 is not greater than 1920, so x = 1152.
            if (p.X + aw + vw > MainForm.ScreenWidth) {
                y = p.Y;
                x = (MainForm.ScreenWidth - vw);
            }
            else {
                y = p.Y;
                x = p.X + aw;
            }
            videoForm.Location = new Point(x, y);
        }

        /// <summary>
        /// Helper function to Position Form
        /// </summary>
        private void PositionVideoToImage()
        {
            if (videotoimageForm == null)
            {
                return;
            }
            videotoimageForm.WindowState = FormWindowState.Normal;
            videotoimageForm.StartPosition = FormStartPosition.Manual;
            videotoimageForm.Size = new Size(ScreenWidth*4/10, ScreenHeight / 2);
            Point p = this.Location;
            int aw = this.Width;
            int vw = videotoimageForm.Width;

            int x, y;
            if (p.X + aw + vw > MainForm.ScreenWidth)
            {
                y = p.Y;
                x = (MainForm.ScreenWidth - vw);
            }
            else
            {
                y = p.Y;
                x = p.X + aw;
            }
            videotoimageForm.Location = new Point(x, y);
        }

        /// <summary>
        /// Helper function to Position Form
        /// </summary>
        private void PositionTableFormEdge()
        {
            if (tableForm == null)
            {
                return;
            }

            tableForm.WindowState = FormWindowState.Normal;
            tableForm.StartPosition = FormStartPosition.Manual;
            tableForm.Size = new Size(ScreenWidth*4/10, ScreenHeight / 2);
            Point p = this.Location;
            int aw = this.Width;
            int vw = tableForm.Width;

            int x, y;
            // Unlike the other two windows, the table goes below the half-height line when there
            // is room: with a 1040 working height it sits at y = 600, below a camera or player
            // window placed at the main form's top.
            if (p.X + aw + vw > MainForm.ScreenWidth)
            {
                y = p.Y;
                x = (MainForm.ScreenWidth - vw);
            }
            else
            {
                x = p.X + aw;
                y = MainForm.ScreenHeight / 2 + 80;
            }
            tableForm.Location = new Point(x, y);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The about box is modal, so the main form is blocked until it is closed.
            AboutBoxForm about = new AboutBoxForm();
            about.ShowDialog();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handle Form Load
        /// </summary>
        private void HandleFormLoad()
        {
            this.Hide();

            // The splash screen runs on its own thread, where a loop pumps messages with
            // Application.DoEvents until the worker sets _done.
            var t = new Thread(ShowSplashScreen);
            t.Start();
            var worker = new Hardworker();
            // Progress from the worker is passed to the splash form's progress display.
            worker.ProgressChanged += (o, ex) => { _splashForm.UpdateProgress(ex.Progress); };

			// When all done then do the following
            worker.HardWorkDone += (o, ex) =>
            {
                // Setting _done ends the splash thread's loop, which then closes and disposes the
                // splash form, and the main form is shown.
                _done = true;
                this.Show();
            };

            worker.DoHardWork();
        }

        private readonly SplashForm _splashForm;
        private bool _done;

        private void ShowSplashScreen()
        {
            _splashForm.Show();

            while (!_done)
            {
                Application.DoEvents();
            }

            // Close and Dispose run on the splash thread, the same thread that showed the splash
            // form.
            _splashForm.Close();
            _splashForm.Dispose();
        }
    }
}

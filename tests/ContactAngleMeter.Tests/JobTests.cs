/*
 * Tests each job of the contact-angle program through MainForm. Every test builds the main window
 * with WithMain and calls private menu and button handlers through reflection, then checks the
 * drop windows, table rows, saved files and settings that result. DropPicture draws drops with
 * known contact angles, so measured angles and pixel samples have expected values. Answer answers
 * the modal dialogs a handler opens from a timer on the same thread and collects the message-box
 * texts for assertions. Temp files live in one lasting folder and are deleted when WithMain closes
 * the window; tests that change Settings.Default restore it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ContactAngleMeter.Data;
using ContactAngleMeter.UI;
using Xunit;
using Settings = ContactAngleMeter.Properties.Settings;

namespace ContactAngleMeter.Tests
{
    /// <summary>
    /// One test per job of the program, driven through MainForm and the handlers a user reaches.
    /// Dialogs are answered from a timer, as a user would answer them.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Flags for private instance members, used by Get, Call, UserClick and Answer's field
        /// scan.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void StartShowsSplashThenMainWindowAndScansCameras()
        {
            // Clearing the list forces startup to scan the cameras again; the Contains check below
            // only proves the scan if the list began empty.
            ProjectSettings.Instance.CameraList = null;
            WithMain(main =>
            {
                Assert.True(main.Visible);
                Assert.False(main.IsDisposed);
                Assert.Contains("Renvadex Simulated Camera", ProjectSettings.Instance.CameraList);
                var splash = Get<SplashForm>(main, "_splashForm");
                // The splash closes on its own timing, so this polls for about five seconds
                // instead of asserting at once.
                Assert.True(Wait(() => splash.IsDisposed));
            });
        }

        [Fact]
        public void PictureOpensAsDropWindowWithTableRowAndBadFileGivesErrorBox()
        {
            WithMain(main =>
            {
                string file = Temp("my_drop.bmp"), bad = Temp("bad.bmp");
                // The description "my drop" expected below comes from the file name "my_drop.bmp",
                // with the underscore shown as a space and no extension.
                DropPicture(110).Save(file);
                File.WriteAllText(bad, "not an image");
                Answer(() => Click(main, "pictureToolStripMenuItem_Click"), file);
                DropForm drop = Assert.Single(main.MdiChildren.OfType<DropForm>());
                Assert.Equal(file, drop.Text);
                Assert.Equal(new Size(640, 480), drop.OriginalImage.Size);
                DataGridView table = Table(main);
                Assert.Equal(1, table.Rows.Count);
                Assert.Equal("my drop", Drops(main)[0].Description);
                Assert.True(table.Visible);

                // The unreadable file must give an error box and add no table row, so the count
                // stays 1.
                List<string> boxes = Answer(() => Click(main, "pictureToolStripMenuItem_Click"), bad);
                Assert.Contains(boxes, b => b.Contains("Can't Process File"));
                Assert.Equal(1, table.Rows.Count);
            });
        }

        [Fact]
        public void LinePointsAutomateAndFindAngleMeasureTheDrawnAngle()
        {
            WithMain(main =>
            {
                DropForm drop = Open(main, DropPicture(110));
                Click(drop, "linePointsToolStripMenuItem_Click");
                var panel = Get<DrawablePanel>(drop, "dropPanel");
                // For a 110 degree drop the picture's contact points are at x 210 and 430 on the
                // substrate at y 330, so these two clicks lie about 2 px above the true contact
                // points.
                UserClick(panel, 210, 328);
                UserClick(panel, 430, 328);
                Assert.True(drop.SurfaceLine.Locked);
                Click(drop, "automateButton_Click");
                Click(drop, "findTangent_Click");
                // The drawn angle is 110 degrees; the range allows for edge detection and tangent
                // fitting on anti-aliased edges.
                Assert.InRange(double.Parse(drop.LeftContactAngle), 102, 118);
                Assert.InRange(double.Parse(drop.RightContactAngle), 102, 118);
                Assert.Equal(drop.LeftContactAngle, Drops(main)[0].LeftContactAngle);
            });
        }

        [Fact]
        public void TableListsTwoDropsAndExportsImageAndPdf()
        {
            WithMain(main =>
            {
                Open(main, DropPicture(110));
                Open(main, DropPicture(70));
                Assert.Equal(2, Table(main).Rows.Count);
                var table = Get<TableForm>(main, "tableForm");
                string bmp = Temp("table.bmp"), pdf = Temp("table.pdf");
                // Imagesave is called with a path, so no file dialog opens; the PDF export goes
                // through the menu handler, and Answer types the path into its dialog.
                List<string> boxes = Answer(() => Call(table, "Imagesave", bmp));
                Assert.Contains(boxes, b => b.Contains("Successfully Saved"));
                using (var img = new Bitmap(bmp))
                    Assert.True(img.Width > 100 && img.Height > 100);
                // BMP files begin with the bytes "BM" and PDF files with "%PDF", so these check
                // the format and not just that a file exists.
                Assert.Equal("BM", Head(bmp, 2));

                boxes = Answer(() => Click(table, "pDFToolStripMenuItem_Click"), pdf);
                Assert.Contains(boxes, b => b.Contains("Successfully Saved - " + pdf));
                Assert.Equal("%PDF", Head(pdf, 4));
            });
        }

        [Fact]
        public void SaveFinalImageWritesTheActiveDropsImage()
        {
            WithMain(main =>
            {
                DropForm drop = Open(main, DropPicture(110));
                Assert.Same(drop, main.ActiveMdiChild);
                string file = Temp("final.bmp");
                List<string> boxes = Answer(() => Click(main, "saveFinalImageToolStripMenuItem_Click"), file);
                Assert.Contains(boxes, b => b.Contains("Image Successfully Saved to Disk."));
                using (var saved = new Bitmap(file))
                {
                    Assert.Equal(Drops(main)[0]._outImg.Size, saved.Size);
                    // (5, 5) is untouched background, drawn at exactly 245. (320, 300) lies inside
                    // the 110 degree drop, whose circle has its centre near y 290 and a radius of
                    // about 117, so it must be dark.
                    Assert.Equal(245, saved.GetPixel(5, 5).R);
                    Assert.True(saved.GetPixel(320, 300).R < 100);
                }
            });
        }

        [Fact]
        public void OptionsShowTheSettingsAndSavePersistsAColour()
        {
            Color left = Settings.Default.LeftTangentColor;
            string folder = Settings.Default.DefaultFolder;
            try
            {
                WithMain(main =>
                {
                    Click(main, "optionsToolStripMenuItem_Click");
                    PropertiesForm pf = Assert.Single(Application.OpenForms.OfType<PropertiesForm>());
                    Assert.Equal(left.ToArgb(), pf.LeftAngleColor.ToArgb());
                    Assert.Equal(Settings.Default.DefaultFilePrefix, pf.DefaultFileName);
                    // The dialog's first base colour is picked. The NotEqual check assumes the
                    // current setting is not that colour.
                    Answer(() => Click(pf, "leftAngleColor_Click"), color: true);
                    Color picked = pf.LeftAngleColor;
                    Assert.NotEqual(left.ToArgb(), picked.ToArgb());
                    Click(pf, "saveButton_Click");
                    Assert.True(pf.IsDisposed);
                    // Reload drops the in-memory values, so the equality shows that
                    // saveButton_Click wrote the colour to the stored settings.
                    Settings.Default.Reload();
                    Assert.Equal(picked.ToArgb(), Settings.Default.LeftTangentColor.ToArgb());
                });
            }
            finally
            {
                // Both values are written back and saved, so later tests and later runs start from
                // the settings as they were.
                Settings.Default.LeftTangentColor = left;
                Settings.Default.DefaultFolder = folder;
                Settings.Default.Save();
            }
        }

        [Fact]
        public void WindowsMenuArrangesAndClosesAllDropsAndTogglesTable()
        {
            WithMain(main =>
            {
                var items = new[] { "cascadeToolStripMenuItem", "tileVerticalToolStripMenuItem", "tileHorizontalToolStripMenuItem", "closeAllToolStripMenuItem" };
                Open(main, DropPicture(110));
                // With a single drop window, the arrange and close-all items stay disabled; they
                // become enabled at two.
                Assert.All(items, i => Assert.False(Get<ToolStripMenuItem>(main, i).Enabled));
                Open(main, DropPicture(70));
                Assert.All(items, i => Assert.True(Get<ToolStripMenuItem>(main, i).Enabled));
                Click(main, "cascadeToolStripMenuItem_Click");
                Click(main, "tileVerticalToolStripMenuItem_Click");
                Click(main, "closeAllToolStripMenuItem_Click");
                // The pump lets the queued closes finish before the windows, drop list and table
                // are checked.
                Pump(100);
                Assert.Empty(main.MdiChildren.OfType<DropForm>());
                Assert.Empty(Drops(main));
                Assert.Equal(0, Table(main).Rows.Count);
                Assert.False(Get<ToolStripMenuItem>(main, "closeAllToolStripMenuItem").Enabled);

                // Switching to the player disposes the camera window and builds no hidden one.
                Click(main, "showVideoWindow_Click");
                // Opening the player after the camera window must leave the videoForm field null.
                Click(main, "showVideotoImageWindow_Click");
                Assert.Null(Get<VideoForm>(main, "videoForm"));
                Assert.True(main.VideoToImageFormShow);

                bool shown = main.TableFormShown;
                Click(main, "showHideTableMenuItem_Click");
                Assert.Equal(!shown, main.TableFormShown);
                Click(main, "showHideTableMenuItem_Click");
                Assert.Equal(shown, main.TableFormShown);
            });
        }

        [Fact]
        public void CameraTimedCaptureSavesPrefixedFileAndOpensDrop()
        {
            WithFolder(dir => WithMain(main =>
            {
                // Setting VideoFormShown creates and shows the camera window, which the field read
                // below relies on.
                main.VideoFormShown = true;
                var video = Get<VideoForm>(main, "videoForm");
                Assert.True(video.Visible);
                StartCamera(video);
                Assert.True(Get<ToolStripButton>(main, "captureButton").Enabled);
                // With saving off, a box shows the camera's own auto mode and keeps a default at the maximum.
                var boxes = Get<FlowLayoutPanel>(video, "propertiesPanel").Controls.OfType<ContactAngleMeter.UserControl.PropertyControlBox>().ToList();
                Assert.True(boxes.Single(b => b.PropertyName == "Exposure").isChecked);
                Assert.Equal(1, boxes.Single(b => b.PropertyName == "BacklightCompensation").DefaultValue);
                Click(video, "timerStartButton_Click");
                Pump(1100);
                Click(main, "captureButton_Click");
                string file = Assert.Single(Directory.GetFiles(dir));
                // Capture names the file prefix_HH_MM_SS.bmp in the default folder; WithFolder
                // left that folder empty, so exactly one file must appear.
                Assert.Matches("^" + Settings.Default.DefaultFilePrefix + @"_\d\d_\d\d_\d\d\.bmp$", Path.GetFileName(file));
                DropForm drop = Assert.Single(main.MdiChildren.OfType<DropForm>());
                Assert.Equal(file, drop.Text);
                // About 1.1 s passes between starting the timer and the capture, so the elapsed
                // time in the description still begins with +00:00:0.
                Assert.StartsWith("Taken  +00:00:0", Drops(main)[0].Description);
            }));
        }

        [Fact]
        public void RecordedVideoPlaysInThePlayerAndItsFrameIsCaptured()
        {
            WithFolder(dir => WithMain(main =>
            {
                main.VideoFormShown = true;
                var video = Get<VideoForm>(main, "videoForm");
                StartCamera(video);
                Click(video, "startRecordButton_Click");
                Pump(1500);
                Click(video, "stopRecordButton_Click");
                video.Close();
                Assert.True(main.VideoToImageFormShow);
                Assert.False(main.VideoFormShown);
                var player = Get<VideoToImageForm>(main, "videotoimageForm");
                Click(player, "playButton_Click");
                Assert.True(Get<ToolStripButton>(main, "captureButton").Enabled);
                Pump(600);
                Click(main, "captureButton_Click");
                DropForm drop = Assert.Single(main.MdiChildren.OfType<DropForm>());
                Assert.Equal(new Size(320, 240), drop.OriginalImage.Size);
                // These are AssertShowsDrop's sample points in a 320x240 frame: (192, 153) in the
                // drop body and (32, 24) in the background.
                Assert.True(drop.OriginalImage.GetPixel(192, 153).R < 100);
                Assert.True(drop.OriginalImage.GetPixel(32, 24).R > 180);
                // The folder holds the recording and the captured picture.
                Assert.Equal(2, Directory.GetFiles(dir).Length);
                // A file that does not open leaves no controls that would play the closed one.
                string bad = Temp("bad.avi");
                File.WriteAllText(bad, "not a video");
                Assert.Contains(Answer(() => player.OpenVideo(bad)), b => b.Contains("Could not open"));
                Assert.False(Get<ToolStrip>(player, "videoControlsToolStrip").Visible);
                // Disposing the player leaves its grabber's graph subscribed to SystemEvents, alive
                // until the host ends, when its COM finalizers fail on the closed display: release it.
                Get<Renvadex.CaptureLib.FrameGrabber>(player, "framegrabber").OpenFile(string.Empty);
            }));
        }

        #region Helpers

        /// <summary>Creates the main window as Program does, runs body, then closes it.</summary>
        private static void WithMain(Action<MainForm> body)
        {
            var main = new MainForm();
            // The splash pumps its own thread until it closes; Mono's X11 driver is not safe with
            // two threads pumping at once, so the test thread waits for it without pumping.
            var splash = Get<SplashForm>(main, "_splashForm");
            // Polls up to 500 times 10 ms, about five seconds, for the splash to close. The extra
            // 50 ms sleep below gives its thread time to finish before this thread pumps.
            for (int i = 0; i < 500 && !splash.IsDisposed; i++)
                Thread.Sleep(10);
            Thread.Sleep(50);
            try
            {
                Pump(100);
                body(main);
            }
            finally
            {
                // Cleanup runs even when body fails, so each test starts without a main window
                // left open and without leftover temp files.
                main.Close();
                main.Dispose();
                Pump(50);
                // File.Delete ignores files that were never created, so unused Temp paths cost
                // nothing.
                TempFiles.ForEach(File.Delete);
                TempFiles.Clear();
            }
        }

        /// <summary>Default folder set to an empty temp folder (not saved) for body, then restored.</summary>
        private static void WithFolder(Action<string> body)
        {
            string folder = Settings.Default.DefaultFolder;
            bool ask = Settings.Default.ShouldAskEveryTime;
            string dir = Path.Combine(Path.GetTempPath(), "jobtests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Settings.Default.DefaultFolder = dir;
            // With asking turned off, a capture saves straight into the folder without a file
            // dialog.
            Settings.Default.ShouldAskEveryTime = false;
            try { body(dir); }
            finally
            {
                Settings.Default.DefaultFolder = folder;
                Settings.Default.ShouldAskEveryTime = ask;
                Directory.Delete(dir, true);
            }
        }

        /// <summary>Picks 320x240 and starts the preview as the user does.</summary>
        private static void StartCamera(VideoForm video)
        {
            var resolutions = Get<ToolStripComboBox>(video, "resolutionComboBox");
            // First throws if the camera offers no 320x240 item, which fails the test at once.
            resolutions.SelectedItem = resolutions.Items.Cast<object>().First(r => r.ToString().StartsWith("320x240"));
            Click(video, "startPreviewButton_Click");
            Assert.True(video.IsPlaying);
            Pump(300);
        }

        /// <summary>Opens a picture as File > Open > Picture does after its dialog.</summary>
        private static DropForm Open(MainForm main, Bitmap picture)
        {
            int before = Drops(main).Count;
            // OpenImage appends one entry to DropWindows, so the entry at the old count is the new
            // drop.
            Call(main, "OpenImage", picture, "drop" + before, "test drop");
            Pump(50);
            return Drops(main)[before].DropFormObject;
        }

        private static BindingList<DropClass> Drops(MainForm main) => Get<BindingList<DropClass>>(main, "DropWindows");

        private static DataGridView Table(MainForm main) => Get<TableForm>(main, "tableForm").Table;

        /// <summary>Light background (245), a dark (35) circular cap of contact angle theta resting on a dark substrate at y 330.</summary>
        private static Bitmap DropPicture(double theta)
        {
            const int xc = 320, yb = 330;
            // a is half the base width, r the circle radius, and yc the circle centre's y. For
            // theta 110, r = 110 / sin 110° ≈ 117 and yc = 330 + r·cos 110° ≈ 290, so the circle
            // meets y 330 at x 210 and 430, an angle of 110 degrees.
            double a = theta > 90 ? 110 : 140, t = theta * Math.PI / 180, r = a / Math.Sin(t), yc = yb + r * Math.Cos(t);
            var bmp = new Bitmap(640, 480, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bmp))
            using (var dark = new SolidBrush(Color.FromArgb(35, 35, 35)))
            {
                g.Clear(Color.FromArgb(245, 245, 245));
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // The clip keeps only the part of the circle above the substrate. For theta 70 the
                // centre is near y 381, below the line, and only the cap is left.
                g.SetClip(new Rectangle(0, 0, 640, yb));
                g.FillEllipse(dark, (float)(xc - r), (float)(yc - r), (float)(2 * r), (float)(2 * r));
                g.ResetClip();
                g.FillRectangle(dark, 0, yb, 640, 480 - yb);
            }
            return bmp;
        }

        /// <summary>A left click at image point (x, y), arriving at the panel as down, up and click in panel coordinates.</summary>
        private static void UserClick(DrawablePanel panel, int x, int y)
        {
            // Image coordinates become panel coordinates by scaling by Zoom and adding
            // AutoScrollPosition, which is negative when scrolled. For example, with zoom 0.5 and
            // no scroll, (210, 328) becomes (105, 164).
            var e = new MouseEventArgs(MouseButtons.Left, 1,
                (int)Math.Round(x * panel.Zoom + panel.AutoScrollPosition.X), (int)Math.Round(y * panel.Zoom + panel.AutoScrollPosition.Y), 0);
            // The protected handlers are reached through Control's methods, so the panel's own
            // overrides run, in the order a real click produces.
            foreach (string m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(Control).GetMethod(m, Private).Invoke(panel, new object[] { e });
        }

        /// <summary>
        /// Runs act while a timer answers the dialogs it opens: a file dialog gets file typed in and
        /// its Save/Open button (Cancel after three tries), a colour dialog gets its first base
        /// colour and OK, a message box is closed. Returns the message boxes' texts.
        /// </summary>
        private static List<string> Answer(Action act, string file = null, bool color = false)
        {
            var texts = new List<string>();
            int tries = 0;
            // The timer ticks on the test thread; its ticks still arrive while act is blocked in a
            // modal dialog's message loop, which is how the dialog gets answered.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // The array copy lets forms close during the loop without changing the
                    // collection being iterated.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (f.GetType().Name == "MessageBoxForm")
                        {
                            // The message box's private string fields are joined with "|", so
                            // callers match text from either the caption or the message.
                            texts.Add(string.Join("|", f.GetType().GetFields(Private).Where(fi => fi.FieldType == typeof(string)).Select(fi => fi.GetValue(f))));
                            f.Close();
                        }
                        else if (f.GetType().Name == "DialogForm" && color)
                        {
                            var swatch = Find(f, c => c.GetType().Name == "SmallColorControl");
                            typeof(Control).GetMethod("OnClick", Private).Invoke(swatch, new object[] { EventArgs.Empty });
                            ((Button)Find(f, c => c.Text == "OK")).PerformClick();
                        }
                        else if (f.GetType().Name == "DialogForm" && file != null)
                        {
                            Find(f, c => c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                            // The try count is shared by all file dialogs in one Answer call.
                            // After three Save or Open clicks it clicks Cancel, so a dialog that
                            // keeps reappearing cannot hang the test.
                            var button = Find(f, c => c is Button && (tries < 3 ? c.Text == "Save" || c.Text == "Open" : c.Text == "Cancel"));
                            tries++;
                            // Clicked after this tick, so a box the dialog raises is closed by the next.
                            f.BeginInvoke(new Action(((Button)button).PerformClick));
                        }
                    }
                };
                timer.Start();
                act();
            }
            return texts;
        }

        private static Control Find(Control parent, Func<Control, bool> match)
        {
            foreach (Control c in parent.Controls)
            {
                // Depth-first search: a control that does not match is searched through its
                // children. The first match in control order wins, and null comes back when
                // nothing matches.
                Control hit = match(c) ? c : Find(c, match);
                if (hit != null)
                    return hit;
            }
            return null;
        }

        private static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, Private).GetValue(o);

        private static object Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, Private).Invoke(o, args);

        /// <summary>
        /// Handlers take (sender, EventArgs), so the object is passed as its own sender.
        /// </summary>
        private static void Click(object o, string handler) => Call(o, handler, o, EventArgs.Empty);

        private static void Pump(int ms)
        {
            DateTime until = DateTime.Now.AddMilliseconds(ms);
            // The do-while pumps messages at least once, even for 0 ms.
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            while (DateTime.Now < until);
        }

        private static bool Wait(Func<bool> done)
        {
            // Polls for up to 500 pumps of at least 10 ms each, and returns the last check rather
            // than a timeout flag.
            for (int i = 0; i < 500 && !done(); i++)
                Pump(10);
            return done();
        }

        /// <summary>
        /// One lasting folder: Mono's file dialog reopens the folder it last used, and cannot save
        /// anywhere once that folder is gone.
        /// </summary>
        private static readonly string TempRoot = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ContactAngleMeter.JobTests")).FullName;

        private static readonly List<string> TempFiles = new List<string>();

        /// <summary>A path in TempRoot, free now and deleted when the test's main window closes.</summary>
        private static string Temp(string name)
        {
            string file = Path.Combine(TempRoot, name);
            // Deleting first makes the path free even after a crashed earlier run; recording it
            // lets WithMain remove it afterwards.
            File.Delete(file);
            TempFiles.Add(file);
            return file;
        }

        /// <summary>
        /// Each byte becomes one character, so the result can be compared with ASCII signatures; a
        /// shorter file yields fewer characters.
        /// </summary>
        private static string Head(string file, int n) => new string(File.ReadAllBytes(file).Take(n).Select(b => (char)b).ToArray());

        #endregion
    }
}

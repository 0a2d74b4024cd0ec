/*
 * Runs the capture library's Camera and FrameGrabber against the simulated camera, end to end. A
 * camera is opened into a 320x240 panel on a form that is never shown, then its preview, snapshot,
 * property and recording paths are checked. Recordings made by Record are reopened with
 * FrameGrabber to check duration, seeking, frame stepping, snapshots, memory use and what happens
 * at the end of the stream. Frames are judged by sampling a few pixels for a dark drop and a light
 * background, not by exact values. Each test deletes the AVI files it writes to the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DirectShowLib.Simulation;
using Renvadex.CaptureLib;
using Xunit;

namespace ContactAngleMeter.Tests
{
    /// <summary>
    /// Renvadex.CaptureLib's Camera and FrameGrabber driven against the simulated camera.
    /// </summary>
    public class CaptureLibTests
    {
        private static Camera OpenCamera(Panel panel, out List<string> names)
        {
            // Picks the first listed resolution that is 320 pixels wide, before the capture graph
            // starts drawing into the panel. The frame-size assertions that follow expect 320x240.
            Camera camera = new Camera(out names, true, 0);
            camera.SelectedResolution = camera.ResolutionsSupportedByCamera.Find(r => r.Width == 320);
            camera.StartCaptureGraph(panel);
            return camera;
        }

        private static Panel NewPanel(Form form)
        {
            Panel panel = new Panel { Size = new Size(320, 240) };
            form.Controls.Add(panel);
            form.CreateControl();
            // The local is never used; reading Handle forces the panel's native window to exist
            // although the form is never shown, so there is a real window for the graph to draw
            // into.
            IntPtr handle = panel.Handle;
            return panel;
        }

        /// <summary>
        /// GetBrightness is the HSL lightness from 0 to 1. Mid greys between 0.3 and 0.75 count as
        /// neither dark nor light, so anti-aliased edges fail both checks.
        /// </summary>
        private static bool IsDark(Color c) { return c.GetBrightness() < 0.3f; }

        private static bool IsLight(Color c) { return c.GetBrightness() > 0.75f; }

        /// <summary>The drop's body (centre, below the apex) is dark; the top-left background is light.</summary>
        private static void AssertShowsDrop(Bitmap frame)
        {
            // For a 320x240 frame the three samples are (192, 153) inside the drop, (32, 24) in
            // the top-left background, and (32, 144) beside the drop on the left.
            Assert.True(IsDark(frame.GetPixel(frame.Width / 2 + frame.Width / 10, (int)(frame.Height * 0.64))));
            Assert.True(IsLight(frame.GetPixel(frame.Width / 10, frame.Height / 10)));
            Assert.True(IsLight(frame.GetPixel(frame.Width / 10, (int)(frame.Height * 0.6))));
        }

        /// <summary>Resident memory after a full collection.</summary>
        private static long Resident()
        {
            // The second collection reclaims objects whose finalizers ran during the wait, so
            // freed snapshot buffers are gone before the operating system's working-set figure is
            // read.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            return Process.GetCurrentProcess().WorkingSet64;
        }

        private static string Record(int milliseconds)
        {
            // The GUID keeps the file names of separate tests and runs from colliding; the caller
            // deletes the file.
            string file = Path.Combine(Path.GetTempPath(), "capturelib_" + Guid.NewGuid().ToString("N") + ".avi");
            using (Form form = new Form())
            {
                List<string> names;
                Camera camera = OpenCamera(NewPanel(form), out names);
                camera.SetVideoMode(file);
                camera.StartCapture();
                Assert.Equal(VideoState.CAPTURING, camera.StateOfVideoCapture);
                // The sleep sets the recording's length; Record(2000) is expected to give a
                // duration between 1500 and 2600 ms.
                Thread.Sleep(milliseconds);
                camera.StopCapture();
                camera.Dispose();
            }
            return file;
        }

        [Fact]
        public void CameraAndResolutionsAreFound()
        {
            List<string> names;
            // No panel and no capture graph are needed for the camera to list its devices and
            // resolutions.
            Camera camera = new Camera(out names, true, 0);
            Assert.Single(names);
            Assert.Contains(camera.ResolutionsSupportedByCamera, r => r.ToString() == "640x480x24 @30fps");
            Assert.True(camera.ResolutionsSupportedByCamera.Count >= 3);
            Assert.Equal(30, camera.ResolutionsSupportedByCamera[0].FrameRate);
            camera.Dispose();
        }

        [Fact]
        public void PreviewClickShowsTheDrop()
        {
            using (Form form = new Form())
            {
                List<string> names;
                Camera camera = OpenCamera(NewPanel(form), out names);
                camera.SetSnapshotMode();
                // Setting snapshot mode again releases the first snapshot graph.
                object first = typeof(Camera).GetField("_snapshotCaptureGraph", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(camera);
                // The private field holds a COM wrapper; unwrapping it yields the simulation's
                // graph object, whose IsReleased flag can be checked directly.
                GraphImpl firstGraph = (GraphImpl)ComWrapper.Unwrap(first);
                camera.SetSnapshotMode();
                // Read right after the second SetSnapshotMode, before Click and Dispose, so the
                // assertion shows that resetting the mode released the graph, not disposal.
                bool firstReleased = firstGraph.IsReleased;
                using (Bitmap frame = camera.Click())
                {
                    Assert.Equal(new Size(320, 240), frame.Size);
                    AssertShowsDrop(frame);
                }
                camera.Dispose();
                Assert.True(firstReleased);
            }
        }

        [Fact]
        public void CameraPropertiesHaveRangesAndBrightnessActs()
        {
            using (Form form = new Form())
            {
                List<string> names;
                Camera camera = OpenCamera(NewPanel(form), out names);
                Assert.Contains("Brightness", camera.GetVideoControlCapabilities());
                Assert.Contains("Exposure", camera.GetCameraControlCapabilities());
                Assert.DoesNotContain("Pan", camera.GetCameraControlCapabilities());
                int min, max, step, def;
                bool auto;
                camera.GetPropertyValues("Brightness", out min, out max, out step, out def, out auto);
                Assert.True(min < def && def < max && step > 0);
                float before = camera.Click().GetPixel(10, 10).GetBrightness();
                // Brightness is set to its maximum with auto off; the 200 ms sleep lets frames
                // taken with the new value arrive before pixel (10, 10) is compared again.
                camera.SetPropertyValues("Brightness", max, false);
                Thread.Sleep(200);
                Assert.True(camera.Click().GetPixel(10, 10).GetBrightness() > before);
                camera.Dispose();
            }
        }

        [Fact]
        public void RecordedVideoOpensPlaysSeeksAndSnaps()
        {
            string file = Record(2000);
            using (Form form = new Form())
            {
                FrameGrabber grabber = new FrameGrabber(form, NewPanel(form));
                grabber.OpenFile(file);
                Assert.InRange(grabber.GetDuration(), 1500, 2600);
                grabber.Play();
                Thread.Sleep(500);
                // Positions are in milliseconds: after 500 ms of play the position should be 250
                // to 1000.
                Assert.InRange(grabber.GetCurrentPosition(), 250, 1000);
                grabber.Pause();
                // SetCurrentPosition takes seconds, so 1.0 lands near 1000 ms; one frame step then
                // moves it by roughly a frame, about 33 ms at 30 fps.
                Assert.True(grabber.SetCurrentPosition(1.0));
                Assert.InRange(grabber.GetCurrentPosition(), 990, 1010);
                grabber.StepOneFrame();
                Assert.InRange(grabber.GetCurrentPosition(), 1020, 1070);
                Bitmap frame = grabber.SnapImage();
                Assert.Equal(new Size(320, 240), frame.Size);
                AssertShowsDrop(frame);
                // Each snapshot's 300 kB buffer is freed: a hundred of them leave memory nearly as it was.
                long before = Resident();
                for (int i = 0; i < 100; i++)
                    grabber.SnapImage().Dispose();
                long growth = Resident() - before;
                // An empty path closes the open file, which must happen before File.Delete.
                grabber.OpenFile(string.Empty);
                // A graph notification arriving after the file is closed is ignored.
                grabber.HandleGraphEvent();
                // The limit, 10 << 20 = 10,485,760 bytes, is about a third of the 30 MB that 100
                // snapshots of 300 kB would hold if none were freed.
                Assert.InRange(growth, long.MinValue, 10 << 20);
            }
            File.Delete(file);
        }

        [Fact]
        public void RecordingAnotherFileFinishesTheFirstAndAFailedStartThrows()
        {
            string first = Path.Combine(Path.GetTempPath(), "capturelib_" + Guid.NewGuid().ToString("N") + ".avi");
            using (Form form = new Form())
            {
                Panel panel = NewPanel(form);
                List<string> names;
                Camera camera = OpenCamera(panel, out names);
                camera.SetVideoMode(first);
                camera.StartCapture();
                Thread.Sleep(500);
                // The next file's folder does not exist: the start fails and says so.
                camera.SetVideoMode(Path.Combine(first + "_no_such_folder", "second.avi"));
                Assert.ThrowsAny<Exception>(() => camera.StartCapture());
                Assert.Equal(VideoState.STOPPED, camera.StateOfVideoCapture);
                camera.Dispose();
                // The first recording was stopped and its file finished when the next was set up.
                FrameGrabber grabber = new FrameGrabber(form, panel);
                grabber.OpenFile(first);
                // The first recording ran about 500 ms before the failed switch, so a duration of
                // 200 to 1000 ms shows its file was closed and is readable.
                Assert.InRange(grabber.GetDuration(), 200, 1000);
                grabber.OpenFile(string.Empty);
            }
            File.Delete(first);
        }

        private class PlayerForm : Form
        {
            public FrameGrabber Grabber;

            protected override void WndProc(ref Message m)
            {
                // Messages with this number go to the grabber's HandleGraphEvent before normal
                // processing. The end-of-stream test needs this for the grabber to reach Stopped.
                if (m.Msg == 1037 && Grabber != null)
                    Grabber.HandleGraphEvent();
                base.WndProc(ref m);
            }
        }

        [Fact]
        public void EndOfStreamNotifiesTheWindowAndRewinds()
        {
            string file = Record(700);
            using (PlayerForm form = new PlayerForm())
            {
                form.Grabber = new FrameGrabber(form, NewPanel(form));
                form.Grabber.OpenFile(file);
                // At double rate the 700 ms recording plays in about 350 ms. The loop pumps
                // messages for up to 5 s so that PlayerForm.WndProc can pass them to the grabber.
                form.Grabber.SetRate(2.0);
                form.Grabber.Play();
                DateTime until = DateTime.Now.AddSeconds(5);
                while (form.Grabber.CurrentState != PlayState.Stopped && DateTime.Now < until)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Equal(PlayState.Stopped, form.Grabber.CurrentState);
                // A position of 0 after the stop shows the grabber rewound at the end of the
                // stream.
                Assert.Equal(0, form.Grabber.GetCurrentPosition());
                form.Grabber.OpenFile(string.Empty);
            }
            File.Delete(file);
        }

        [Fact]
        public void FileThatIsNotUncompressedAviFailsToOpen()
        {
            string file = Path.Combine(Path.GetTempPath(), "capturelib_" + Guid.NewGuid().ToString("N") + ".avi");
            using (Bitmap bitmap = new Bitmap(8, 8))
                bitmap.Save(file);
            using (Form form = new Form())
            {
                FrameGrabber grabber = new FrameGrabber(form, NewPanel(form));
                Assert.ThrowsAny<Exception>(() => grabber.OpenFile(file));
            }
            File.Delete(file);
        }

        [Fact]
        public void TimeTextFromPosition()
        {
            FrameGrabber grabber = new FrameGrabber(null, null);
            // 3,723,456 ms = 1 h (3,600,000) + 2 min (120,000) + 3 s (3,000) + 456 ms, which gives
            // 01:02:03.456.
            Assert.Equal("01:02:03.456", grabber.GetCurrentTimeFromPosition(3723456));
            Assert.Equal("00:00:00.000", grabber.GetCurrentTimeFromPosition(0));
        }
    }
}

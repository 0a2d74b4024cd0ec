namespace ContactAngleMeter.Data
{
    using System;
    using System.Drawing;
    using NLog;

    using ContactAngleMeter.UI;
    using System.ComponentModel;

    /// <summary>
    /// Links one drop form to its thumbnail and contact-angle values, and keeps the thumbnail in
    /// step with edits made on the form.
    /// </summary>
    public class DropClass : IDisposable
    {
        private string _description;
        private int tWidth; //for thumbnail
        private int tHeight;//for thumbnail
        public Image _outImg;
        private Image _thumb;
        public bool screenshotShown;

        public DropClass(DropForm df, string name)
        {
            DropFormObject = df;
            // This subscription is removed in Dispose; without that the form keeps a reference to
            // this object.
            DropFormObject.OnModifyEvent += new DropForm.OnChangeEventHandler(df_OnModifyEvent);
            Name = name;
            tWidth = 128;
            tHeight = 128;
            screenshotShown = false;
            // Runs after DropFormObject and the 128 by 128 size are set, because it reads both.
            SetThumbNail();
        }

        /// <summary>
        /// This event is fired everytime a new edit is made inside this drop.
        /// This needed to be handled immedaetly in the GUI, so it is "forwardedd", so to speak
        /// If not, anything outside this DropFormObject will not know about the change and
        /// will not reflect it. This is most lickely going to happen during n-drops are active, 
        /// and user is not in the active drop... drop reflecting the changes Id not have known about
        /// the changes and so will not reflect the change
        /// </summary>
        void df_OnModifyEvent(object sender, EventArgs e)
        {
            // The screenshot here is overwritten by SetThumbNail, which picks the original image
            // again unless both tangents are locked.
            _outImg = DropFormObject.SaveScreenShot();
            SetThumbNail();
        }

        [Browsable(false)]
        public DropForm DropFormObject{ get; set;}
        public string Name
        {
            get
            {
                return DropFormObject.Text;
            }
            set
            {
                DropFormObject.Text = value;
            }
        }

        public string Description
        {
            get { return _description; }
            set {
                _description = value;
            }
        }

        public void Resize(int tW, int tH)
        {
            tWidth = tW;
            tHeight = tH;

            SetThumbNail();
        }
        /// <summary>
        /// Checks if both tangents are locked
        /// Called during setting of thumbnails.
        /// if none, show the base image
        /// </summary>
        /// <returns></returns>
        private bool FoundTangents()
        {
            if (DropFormObject.DropDetails.WorkingDropShape.LeftTangent.Locked &&
                DropFormObject.DropDetails.WorkingDropShape.RightTangent.Locked
                )
                return true;
            return false;
        }
        public Image ThumbImage
        {
            get
            {
                return _thumb;
            }
        }
        private void SetThumbNail()
        {
            // A marked-up screenshot is only worth showing once both tangents are locked; until
            // then the plain original image is used.
            if (FoundTangents())
            {
                _outImg = DropFormObject.SaveScreenShot();
                screenshotShown = true;
            }
            else
            {
                _outImg = DropFormObject.OriginalImage;
                screenshotShown = false;
            }

            // Every call makes a new thumbnail at the current size and disposes the previous one.
            if (_thumb != null)
                _thumb.Dispose();
            _thumb = _outImg.GetThumbnailImage(tWidth, tHeight, null, IntPtr.Zero);
        }
        public string LeftContactAngle
        {
            get
            {
                return DropFormObject.LeftContactAngle;
            }
        }
        public string RightContactAngle
        {
            get
            {
                return DropFormObject.RightContactAngle;
            }
        }
        public void Dispose()
        {
            DropFormObject.OnModifyEvent -= new DropForm.OnChangeEventHandler(df_OnModifyEvent);
        }
    }
}

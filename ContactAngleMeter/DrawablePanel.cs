/*
 * Lets the user edit a drop's outline points and its surface line with the mouse on a zoomable
 * image. SelectedItem picks which set is edited: left clicks add or replace points, right clicks
 * remove them, and a left press on an existing point starts a drag that MouseMove follows until
 * MouseUp. BackTrackMousePoint maps each mouse position to image coordinates before it reaches
 * Drop, and OnModifyEvent reports the kind of each edit. Drawing of points and lines is left to
 * Drop.Paint, both on screen and in Screenshot.
 */
namespace ContactAngleMeter
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using ContactAngleMeter.Data;

    public class DrawablePanel : ZoomablePictureBox
    {
        /// <summary>
        /// Every raise site checks the event for null first, so the panel works with no
        /// subscribers.
        /// </summary>
        public delegate void ModifiedEventHandler(object sender, ModifyingEventArgs e);
        public event ModifiedEventHandler OnModifyEvent;

        /// <summary>
        /// This is the analysis being edited, and Dispose disposes it as owned. While it is null,
        /// painting and MouseDown do nothing.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DropAnalysis Drop { get; set; }
        
        private Pen dropPen;
        private Image _img;
        /// <summary>
        /// This is set by a MouseDown that grabs an existing point and cleared by the next left
        /// MouseUp. MouseClick is raised before MouseUp and returns while this is set, so grabbing
        /// a point does not also add one.
        /// </summary>
        private bool _dragging = false;
        private MyPoint selectedPoint = MyPoint.EmptyPoint;
        private int selectedPointIndex = -1;
        /// <summary>
        /// With None, clicks make no edits and MouseDown starts no drag.
        /// </summary>
        public CurrentDrawingItem SelectedItem = CurrentDrawingItem.None;

        private Pen linePen;
        private IContainer components;
        /// <summary>
        /// Raises RemoveDropPoint, the same kind as a single right-click removal. It does not call
        /// Invalidate.
        /// </summary>
        public void ClearDropPoints()
        {
            Drop.ClearDropPoints();
            if (OnModifyEvent != null)
                OnModifyEvent(this, new ModifyingEventArgs(ModifyingEvents.RemoveDropPoint));
        }
        public void ClearLinePoints()
        {
            Drop.ClearLinePoints();
            if (OnModifyEvent != null)
                OnModifyEvent(this, new ModifyingEventArgs(ModifyingEvents.RemoveLinePoint));
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Image Image
        {
            get { return _img; }
            // A null assignment is ignored, leaving the last image shown; a non-null image is kept
            // here and passed to the base for display.
            set
            {  if (value != null)
                {
                    _img = value;
                    base.Image = _img;
                }
            }
        }
        public Bitmap Screenshot()
        {
            // Copies Image at its own size and paints Drop onto the copy with no zoom or scroll
            // transform, which matches because points come from BackTrackMousePoint in image
            // coordinates. The caller owns the returned bitmap.
            Bitmap bmp = new Bitmap(Image);
            using (Graphics gr = Graphics.FromImage(bmp))
            {
                PaintComponents(gr);
            }
            return bmp; 
        }
        public DrawablePanel() : base()
        {
            InitializeComponent();
            dropPen = new Pen(Properties.Settings.Default.DropPointsColor);
            linePen = new Pen(Properties.Settings.Default.LinePointsColor);
            MouseClick += new MouseEventHandler(DrawablePanel_MouseClick);
            MouseDown += new MouseEventHandler(DrawablePanel_MouseDown);
            MouseMove += new MouseEventHandler(DrawablePanel_MouseMove);
            MouseUp += new MouseEventHandler(DrawablePanel_MouseUp);
            SelectedItem = CurrentDrawingItem.None;
        }

        void DrawablePanel_MouseClick(object sender, MouseEventArgs e)
        {
            if (!_dragging)
            {
                // pt is in image coordinates; every hit test and added point below uses it.
                MyPoint pt = BackTrackMousePoint(e);
                if (SelectedItem != CurrentDrawingItem.None)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        MyPoint checkPt = MyPoint.EmptyPoint;
                        switch (SelectedItem)
                        {
                            case CurrentDrawingItem.Point:
                                // CheckPoint gives EmptyPoint when no stored point is near pt;
                                // then a new point is added, otherwise the hit point is moved to
                                // pt.
                                checkPt = Drop.WorkingDropShape.CheckPoint(pt);
                                if (checkPt == MyPoint.EmptyPoint)
                                {
                                    Drop.WorkingDropShape.AddPoint(pt);
                                    if (OnModifyEvent != null)
                                        OnModifyEvent(this, new ModifyingEventArgs(ModifyingEvents.AddDropPoint));
                                }
                                else
                                {
                                    Drop.WorkingDropShape.ReplacePoint(checkPt, pt);
                                    if (OnModifyEvent != null)
                                        OnModifyEvent(this, new ModifyingEventArgs(ModifyingEvents.ReplaceDropPoint));
                                }
                                break;
                            case CurrentDrawingItem.Line:
                                #region Line Point Selection
                                // A locked surface line ignores left clicks, and this return also
                                // skips the Invalidate below.
                                if (Drop.SurfaceLine.Locked) return;
                                foreach (MyPoint pt1 in Drop.SurfaceLine.Line)
                                {
                                    if (pt1.CheckBounds(pt))
                                        break;
                                }
                                if (!Drop.SurfaceLine.Locked)
                                {
                                    Drop.SurfaceLine.AddPoint(pt);
                                    if (OnModifyEvent != null)
                                        OnModifyEvent(this, new ModifyingEventArgs(ModifyingEvents.AddLinePoint));
                                }
                                #endregion
                                break;
                        }
                    }
                    else if (e.Button == MouseButtons.Right) // Right click
                    {
                        MyPoint checkPt = MyPoint.EmptyPoint;
                        switch (SelectedItem)
                        {
                            case CurrentDrawingItem.Point:
                                checkPt = Drop.WorkingDropShape.CheckPoint(pt);
                                if (checkPt != MyPoint.EmptyPoint)
                                {
                                    Drop.WorkingDropShape.RemovePoint(checkPt);
                                    if (OnModifyEvent != null)
                                        OnModifyEvent(this, new ModifyingEventArgs(ModifyingEvents.RemoveDropPoint));
                                }
                                break;
                            case CurrentDrawingItem.Line:
                                #region Line Right Mouse Point Removal
                                // Removes the first line point whose bounds contain the click;
                                // when none does, checkPt stays EmptyPoint and nothing is
                                // reported.
                                foreach (MyPoint pt1 in Drop.SurfaceLine.Line)
                                {
                                    if (pt1.CheckBounds(pt))
                                    {
                                        checkPt = pt1;
                                        break;
                                    }
                                }

                                if (checkPt != MyPoint.EmptyPoint)
                                {
                                    Drop.SurfaceLine.RemovePoint(checkPt);
                                    if (OnModifyEvent != null)
                                        OnModifyEvent(this, new ModifyingEventArgs(ModifyingEvents.RemoveLinePoint));
                                }
                                #endregion
                                break;
                        }
                    }
                    // Repaints after every click while an item is selected, even if nothing
                    // changed.
                    Invalidate();
                }
            }
        }
        void DrawablePanel_MouseDown(object sender, MouseEventArgs e)
        {
            // This guard also covers MouseMove, because _dragging is only set below, after Drop is
            // known to be non-null.
            if (Drop == null)
                return;
            MyPoint pt = BackTrackMousePoint(e);
            if (e.Button == MouseButtons.Left)
            {
                switch (SelectedItem)
                {
                    case CurrentDrawingItem.Point:
                        MyPoint ptrPoint = Drop.WorkingDropShape.CheckPoint(pt);
                        if (ptrPoint != MyPoint.EmptyPoint)
                        {
                            selectedPoint = ptrPoint;
                            _dragging = true;
                            Invalidate();
                            return;
                        }
                        break;
                    case CurrentDrawingItem.Line:
                        #region Line Point Selection
                        int pIndex;
                        MyPoint linePoint;
                        // GetPoint takes the first line point whose bounds contain pt and records
                        // its index in selectedPointIndex.
                        if (GetPoint(pt, Drop.SurfaceLine.Line, out pIndex, out linePoint))
                        {
                            selectedPoint = linePoint;
                            selectedPointIndex = pIndex;
                            _dragging = true;
                            Invalidate();
                            return;
                        }
                        #endregion
                        break;
                    default:
                        _dragging = false;
                        break;
                }
            }
        }
        void DrawablePanel_MouseMove(object sender, MouseEventArgs e)
        {
            MyPoint pt = BackTrackMousePoint(e);
            if (e.Button == MouseButtons.Left && _dragging)
            {
                if (SelectedItem == CurrentDrawingItem.Point)
                {
                    // Drop points report MovingDropPoint on every move, while line points report a
                    // single MovingLinePoint on MouseUp.
                    Drop.WorkingDropShape.ReplacePoint(selectedPoint, pt);
                    // selectedPoint must follow the new position so that the next ReplacePoint
                    // finds the point just written.
                    selectedPoint = pt;

                    if (OnModifyEvent != null)
                        OnModifyEvent(this, new ModifyingEventArgs(ModifyingEvents.MovingDropPoint));
                }
                else if (SelectedItem == CurrentDrawingItem.Line)
                {
                    Drop.SurfaceLine.ReplacePoint(selectedPoint, pt);
                    selectedPoint = pt;
                }
                Invalidate();
            }
        }
        void DrawablePanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Only line drags report here. Any left MouseUp ends a drag and clears the
                // selection.
                if (_dragging && SelectedItem == CurrentDrawingItem.Line)
                {
                    if (OnModifyEvent != null)
                        OnModifyEvent(this, new ModifyingEventArgs(ModifyingEvents.MovingLinePoint));
                }
                _dragging = false;
                selectedPoint = MyPoint.EmptyPoint;
                Invalidate();
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Drop == null)
                return;
            PaintComponents(e.Graphics);
        }
        public void PaintComponents(Graphics g)
        {
            if (Drop != null)
                Drop.Paint(g, _dragging);
           
        }
        public MyPoint BackTrackMousePoint(MouseEventArgs e)
        {
            // Translate prepends, so screen = image * Zoom + AutoScrollPosition, and the inverse
            // gives image = (screen - AutoScrollPosition) / Zoom. For example, Zoom 2,
            // AutoScrollPosition (-100, -50) and a mouse at (300, 200) give (200, 125);
            // TransformPoints on Point values rounds to whole pixels.
            Matrix mZoomBack = new Matrix(Zoom, 0, 0, Zoom, 0, 0);
            mZoomBack.Translate(AutoScrollPosition.X * (1f / Zoom), AutoScrollPosition.Y * (1f / Zoom));
            mZoomBack.Invert();
            Point[] points = new Point[] { new Point(e.X, e.Y) };
            mZoomBack.TransformPoints(points);
            mZoomBack.Dispose();
            return new MyPoint(points[0]);
        }
        private bool GetPoint(MyPoint chkPt, List<MyPoint> checkList, out int selectedIndex, out MyPoint selectedPt)
        {
            // The out values stay null and -1 when nothing is found, including for a null or empty
            // list.
            selectedPt = null;
            selectedIndex = -1;

            bool found = false;
            if (checkList == null || checkList.Count == 0)
                return found;

            int index = 0;
            foreach (MyPoint pt in checkList)
            {
                if (pt.CheckBounds(chkPt))
                {
                    selectedPt = pt;
                    selectedIndex = index;
                    found = true;
                    break;
                }
                index++;
            }
            return found;
        }
        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose releases Drop, the image, both pens and the component
            // container.
            if (disposing)
            {
                if (Drop != null)
                {
                    Drop.Dispose();
                    Drop = null;
                }

                if (Image != null)
                {
                    Image.Dispose();
                    Image = null;
                }

                if (linePen != null)
                {
                    linePen.Dispose();
                    linePen = null;
                }
                if (dropPen != null)
                {
                    dropPen.Dispose();
                    dropPen = null;
                }
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DrawablePanel
            // 
            this.Cursor = System.Windows.Forms.Cursors.Cross;
            this.ResumeLayout(false);

        }
    }
}

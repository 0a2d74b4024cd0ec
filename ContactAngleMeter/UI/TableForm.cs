/*
 * Shows drop results bound from a BindingList<DropClass> in a grid and exports them through the
 * ReportExporters library to PDF or a bitmap image. An XLS item is also wired up but is disabled
 * and hidden at design time. Each export copies grid rows into the lazily built OutputData
 * DataTable through InsertDataIntoDT and AddRow, and wraps that table in a DataView for a
 * WinFormsReportExporter. It then writes the returned MemoryStream to the chosen file and disposes
 * the table, so the next export starts empty. The export drop-down starts disabled and is switched
 * on or off by ListChanged. Closing the form only hides it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ContactAngleMeter.Data;
using ReportExporters.Common;
using ReportExporters.WinForms;
using ReportExporters.Common.Model;
using ReportExporters.Common.Exporting;
using System.Web.UI.WebControls;
using ReportExporters.Common.Adapters;
using System.IO;
using System.Drawing.Imaging;
using ContactAngleMeter.Properties;

namespace ContactAngleMeter.UI
{
    public class TableForm : Form
    {
        #region Variables

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView contactAngleTable;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripDropDownButton exportToDropDown;
        private System.Windows.Forms.ToolStripMenuItem pDFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bMPToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem xLSToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewImageColumn ImageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn LeftCA;
        private System.Windows.Forms.DataGridViewTextBoxColumn RightCA;
        private System.Windows.Forms.DataGridViewTextBoxColumn Description;

        public System.Windows.Forms.DataGridView Table
        {
            get
            {
                return this.contactAngleTable;
            }
        }

        public int NumberOfRows
        {
            get
            {
                return this.contactAngleTable.RowCount;
            }
        }

        /// <summary>
        /// Reads and writes the grid's DataSource directly, so the getter's cast fails if a source
        /// of any other type has been bound.
        /// </summary>
        public BindingList<DropClass> BindedList
        {
            get
            {
                return (BindingList<DropClass>)this.contactAngleTable.DataSource;
            }
            set
            {
                // A list must already be bound here, because the handler is removed from the
                // current DataSource before DataSource is cleared; reversing the two steps would
                // read back null.
                if (value == null)
                {
                    this.BindedList.ListChanged -= new System.ComponentModel.ListChangedEventHandler(this.BindedList_ListChanged);
                    this.contactAngleTable.DataSource = value;
                    
                }
                else
                {
                    // The handler is attached after binding because BindedList reads back the
                    // DataSource that was just assigned.
                    this.contactAngleTable.DataSource = value;
                    this.BindedList.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.BindedList_ListChanged);
                }
            }
        }

        /// <summary>
        /// The table and its five column objects back OutputData, and AddRow indexes new rows by
        /// these DataColumn fields rather than by name.
        /// </summary>
        private DataTable _dt = null;
        private DataColumn Name_DC = null;
        private DataColumn ThumbImage_DC = null;
        private DataColumn LeftCA_DC = null;
        private DataColumn RightCA_DC = null;
        private DataColumn Description_DC = null;

        public delegate void HiddenEventHandler(Object sender, System.EventArgs e);
        /// <summary>
        /// Raised from OnClosing after the form is hidden, with the closing CancelEventArgs as its
        /// arguments.
        /// </summary>
        public event HiddenEventHandler OnHideEvent;
        #endregion

        public TableForm()
        {
            this.InitializeComponent();
            // Export stays disabled until ListChanged reports a non-empty list.
            this.exportToDropDown.Enabled = false;
        }

        /// <summary>
        /// Clearing the list raises a ListChanged reset, which disables export. Setting it to null
        /// then detaches the handler and unbinds the grid before components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.BindedList != null)
            {
                this.BindedList.Clear();
                this.BindedList = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid with five columns whose DataPropertyName values are the keys AddRow
        /// matches on. Both angle columns use the N3 format, so 12.34567 shows as 12.346, and they
        /// show "_" for null.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle nameCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle leftCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rightCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle descriptionCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableForm));
            this.contactAngleTable = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.LeftCA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RightCA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.exportToDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            this.pDFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bMPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xLSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.contactAngleTable)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contactAngleTable
            // 
            this.contactAngleTable.AllowUserToAddRows = false;
            this.contactAngleTable.AllowUserToOrderColumns = true;
            this.contactAngleTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.contactAngleTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.ImageColumn,
            this.LeftCA,
            this.RightCA,
            this.Description});
            this.contactAngleTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contactAngleTable.Location = new System.Drawing.Point(0, 25);
            this.contactAngleTable.Name = "contactAngleTable";
            this.contactAngleTable.RowHeadersVisible = false;
            this.contactAngleTable.RowTemplate.Height = 128;
            this.contactAngleTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.contactAngleTable.Size = new System.Drawing.Size(642, 249);
            this.contactAngleTable.TabIndex = 0;
            // 
            // NameColumn
            // 
            this.NameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.NameColumn.DataPropertyName = "Name";
            nameCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            nameCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.NameColumn.DefaultCellStyle = nameCellStyle;
            this.NameColumn.DividerWidth = 2;
            this.NameColumn.FillWeight = 106.6358F;
            this.NameColumn.HeaderText = "Name";
            this.NameColumn.MinimumWidth = 25;
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ImageColumn
            // 
            this.ImageColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ImageColumn.DataPropertyName = "ThumbImage";
            this.ImageColumn.DividerWidth = 2;
            this.ImageColumn.FillWeight = 165.091F;
            this.ImageColumn.HeaderText = "Drop Image";
            this.ImageColumn.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Stretch;
            this.ImageColumn.MinimumWidth = 64;
            this.ImageColumn.Name = "ImageColumn";
            this.ImageColumn.ReadOnly = true;
            // 
            // LeftCA
            // 
            this.LeftCA.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.LeftCA.DataPropertyName = "LeftContactAngle";
            leftCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            leftCellStyle.Format = "N3";
            leftCellStyle.NullValue = "_";
            leftCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.LeftCA.DefaultCellStyle = leftCellStyle;
            this.LeftCA.DividerWidth = 2;
            this.LeftCA.FillWeight = 76.92353F;
            this.LeftCA.HeaderText = "Left Contact Angle";
            this.LeftCA.MinimumWidth = 10;
            this.LeftCA.Name = "LeftCA";
            this.LeftCA.ReadOnly = true;
            this.LeftCA.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // RightCA
            // 
            this.RightCA.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.RightCA.DataPropertyName = "RightContactAngle";
            rightCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            rightCellStyle.Format = "N3";
            rightCellStyle.NullValue = "_";
            rightCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.RightCA.DefaultCellStyle = rightCellStyle;
            this.RightCA.DividerWidth = 2;
            this.RightCA.FillWeight = 76.14213F;
            this.RightCA.HeaderText = "Right Contact Angle";
            this.RightCA.MinimumWidth = 10;
            this.RightCA.Name = "RightCA";
            this.RightCA.ReadOnly = true;
            // 
            // Description
            // 
            this.Description.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Description.DataPropertyName = "Description";
            descriptionCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            descriptionCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Description.DefaultCellStyle = descriptionCellStyle;
            this.Description.DividerWidth = 2;
            this.Description.FillWeight = 75.20753F;
            this.Description.HeaderText = "Description";
            this.Description.MinimumWidth = 10;
            this.Description.Name = "Description";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(642, 274);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToDropDown});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(642, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            // 
            // exportToDropDown
            // 
            this.exportToDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pDFToolStripMenuItem,
            this.bMPToolStripMenuItem,
            this.xLSToolStripMenuItem});
            this.exportToDropDown.Image = global::ContactAngleMeter.Properties.Resources.save_as;
            this.exportToDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportToDropDown.Name = "exportToDropDown";
            this.exportToDropDown.Size = new System.Drawing.Size(92, 22);
            this.exportToDropDown.Text = "Export To..";
            // 
            // pDFToolStripMenuItem
            // 
            this.pDFToolStripMenuItem.Image = global::ContactAngleMeter.Properties.Resources.file_extension_pdf;
            this.pDFToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.pDFToolStripMenuItem.Name = "pDFToolStripMenuItem";
            this.pDFToolStripMenuItem.Size = new System.Drawing.Size(168, 38);
            this.pDFToolStripMenuItem.Text = "PDF";
            this.pDFToolStripMenuItem.Click += new System.EventHandler(this.pDFToolStripMenuItem_Click);
            // 
            // bMPToolStripMenuItem
            // 
            this.bMPToolStripMenuItem.Image = global::ContactAngleMeter.Properties.Resources.file_extension_bmp;
            this.bMPToolStripMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bMPToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.bMPToolStripMenuItem.Name = "bMPToolStripMenuItem";
            this.bMPToolStripMenuItem.Size = new System.Drawing.Size(168, 38);
            this.bMPToolStripMenuItem.Text = "Image";
            this.bMPToolStripMenuItem.Click += new System.EventHandler(this.bMPToolStripMenuItem_Click);
            // 
            // xLSToolStripMenuItem
            // 
            this.xLSToolStripMenuItem.Enabled = false;
            this.xLSToolStripMenuItem.Image = global::ContactAngleMeter.Properties.Resources.file_extension_xls;
            this.xLSToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.xLSToolStripMenuItem.Name = "xLSToolStripMenuItem";
            this.xLSToolStripMenuItem.Size = new System.Drawing.Size(168, 38);
            this.xLSToolStripMenuItem.Text = "XLS";
            this.xLSToolStripMenuItem.Visible = false;
            this.xLSToolStripMenuItem.Click += new System.EventHandler(this.xLSToolStripMenuItem_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Title = "Save...";
            // 
            // TableForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 274);
            this.Controls.Add(this.contactAngleTable);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.flowLayoutPanel1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "TableForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Output Table";
            ((System.ComponentModel.ISupportInitialize)(this.contactAngleTable)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Runs on every list change, including the reset that Clear raises, so emptying the list
        /// disables export again.
        /// </summary>
        void BindedList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (((BindingList<DropClass>)sender).Count > 0)
                this.exportToDropDown.Enabled = true;
            else
                this.exportToDropDown.Enabled = false;
        }

     
        /// <summary>
        /// Every close request is cancelled and the form is hidden, so the same instance can be
        /// shown again. The window state is reset to Normal first so that it reappears restored.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancel is set before base.OnClosing, so Closing subscribers see the request already
            // cancelled.
            e.Cancel = true;
            base.OnClosing(e);

            this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            this.Hide();
            
            if (this.OnHideEvent != null)
            this.OnHideEvent(this, e);
        }

        /// <summary>
        /// Built on first read with the columns Name, Image (a Bitmap), Left, Right and
        /// Description; the angle columns hold strings. The setter replaces the table without
        /// disposing the old one.
        /// </summary>
        public DataTable OutputData
        {
            get
            {
                if (_dt == null)
                {
                    _dt = new DataTable("Output Data");

                    // The column objects are created once and then reused. A DataColumn can belong
                    // to only one table, so DisposeDataTable removes them from the old table,
                    // which lets them be added to the next one.
                    if (Name_DC == null)
                        Name_DC = new DataColumn("Name", typeof(System.String));
                    _dt.Columns.Add(Name_DC);

                    if (ThumbImage_DC == null)
                        ThumbImage_DC = new DataColumn("Image", typeof(System.Drawing.Bitmap));
                   _dt.Columns.Add(ThumbImage_DC);

                    if (LeftCA_DC == null)
                        LeftCA_DC = new DataColumn("Left", typeof(System.String)); 
                     _dt.Columns.Add(LeftCA_DC);

                    if (RightCA_DC == null)
                        RightCA_DC = new DataColumn("Right", typeof(System.String)); 
                     _dt.Columns.Add(RightCA_DC);

                     if (Description_DC == null)
                        Description_DC = new DataColumn("Description", typeof(System.String));
                     _dt.Columns.Add(Description_DC);
                }
                return _dt;
            }
            set
            {
                _dt = value;
            }
        }

        /// <summary>
        /// Clears rows, detaches columns, disposes the table and sets it to null, so the next
        /// OutputData read builds a fresh empty table; otherwise a second export would repeat the
        /// earlier rows.
        /// </summary>
        private void DisposeDataTable()
        {
            if (_dt != null)
            {
                _dt.Clear();
                _dt.Columns.Clear();
                _dt.Dispose();
                _dt = null;
            }
        }

        /// <summary>
        /// MemoryStream.WriteTo copies the whole buffer whatever the stream's Position, so the
        /// exporter's stream need not be rewound. File.Create overwrites an existing file.
        /// </summary>
        public static void SaveMemoryStream(MemoryStream ms, string FileName)
        {
            using (FileStream outStream = System.IO.File.Create(FileName))
            {
                ms.WriteTo(outStream);
                outStream.Flush();
                outStream.Close();
            }
        }

        #region Private Methods

        /// <summary>
        /// Walks the grid rows in display order. When OnlySelected is true, only rows found in
        /// SelectedRows are copied.
        /// </summary>
        private void InsertDataIntoDT(bool OnlySelected)
        {
              foreach (DataGridViewRow row in this.contactAngleTable.Rows)
            {
                if (OnlySelected)
                {
                    if (this.contactAngleTable.SelectedRows.Contains(row))
                    {
                        AddRow(row);
                    }
                }
                else
                {
                    AddRow(row);
                }
            }
        }

        /// <summary>
        /// Cells are matched to table columns by the grid column's DataPropertyName rather than by
        /// position, so columns the user has reordered still land in the right place. Any table
        /// column that gets no matching cell stays DBNull.
        /// </summary>
        private void AddRow(DataGridViewRow row)
        {
            DataRow new_row = OutputData.NewRow();
            foreach (DataGridViewCell cell in row.Cells)
            {
                if (cell is DataGridViewTextBoxCell)
                {
                    DataGridViewTextBoxCell cellnew = (DataGridViewTextBoxCell)cell;
                    if (this.contactAngleTable.Columns[cellnew.ColumnIndex].DataPropertyName.Equals("Name"))
                        new_row[Name_DC] = (string)cellnew.Value;
                    else if (this.contactAngleTable.Columns[cellnew.ColumnIndex].DataPropertyName.Equals("Description"))
                        new_row[Description_DC] = (string)cellnew.Value;
                    else if (this.contactAngleTable.Columns[cellnew.ColumnIndex].DataPropertyName.Equals("LeftContactAngle"))
                        new_row[LeftCA_DC] = (string)cellnew.Value;
                    else if (this.contactAngleTable.Columns[cellnew.ColumnIndex].DataPropertyName.Equals("RightContactAngle"))
                        new_row[RightCA_DC] = (string)cellnew.Value;
                }
                else if (cell is DataGridViewImageCell)
                {
                    DataGridViewImageCell cellnew = (DataGridViewImageCell)cell;
                    if (this.contactAngleTable.Columns[cellnew.ColumnIndex].DataPropertyName.Equals("ThumbImage"))
                    {
                        //IMAGE
                        MemoryStream strm = new MemoryStream();
                        // The image is taken from the bound DropClass at the cell's row index
                        // rather than from the cell, so this relies on grid row order matching
                        // list order.
                        DropClass contact_obj = this.BindedList[cellnew.RowIndex];
                        System.Drawing.Image img = contact_obj._outImg;
                        // The thumbnail is always 800 x 600, whatever the source's aspect ratio.
                        // It is then round-tripped through an in-memory BMP so the table gets its
                        // own Bitmap. The stream is left open because a Bitmap built from a stream
                        // needs that stream for its lifetime.
                        System.Drawing.Image outImg = img.GetThumbnailImage(800, 600, null, IntPtr.Zero);
                        outImg.Save(strm, ImageFormat.Bmp);
                        outImg.Dispose();
                        new_row[ThumbImage_DC] = new Bitmap(strm);
                    }
                }
            }
            // The row is added only after all of its cells have been read.
            OutputData.Rows.Add(new_row);
        }
        #endregion



        #region Event Handlers

        private void pDFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.saveFileDialog.FileName = "*";
                this.saveFileDialog.DefaultExt = "pdf";
                this.saveFileDialog.ValidateNames = true;
                this.saveFileDialog.Filter = "Portable Document Format|*.pdf";

                if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // With more than one row selected, only the selection is exported; with one
                    // row or none, every row is exported. Under FullRowSelect a single click
                    // selects one row, so that case exports the whole table.
                    if (this.contactAngleTable.SelectedRows.Count > 1)
                    {
                        this.InsertDataIntoDT(true);
                    }
                    else
                    {
                        this.InsertDataIntoDT(false);
                    }

                    PdfDeviceInfoSettings pdfSetting = new PdfDeviceInfoSettings();
                    // Uses 10-pixel margins and a 1320 x 670 pixel page; the exporter receives the
                    // settings object in its string form.
                    pdfSetting.Margin = new Rect(
                        new ReportExporters.Common.Model.Size(new Unit(10, UnitType.Pixel)),
                        new ReportExporters.Common.Model.Size(new Unit(10, UnitType.Pixel)),
                        new ReportExporters.Common.Model.Size(new Unit(10, UnitType.Pixel)),
                        new ReportExporters.Common.Model.Size(new Unit(10, UnitType.Pixel)));
                    pdfSetting.PageHeight = new ReportExporters.Common.Model.Size(new Unit(670,UnitType.Pixel));
                    pdfSetting.PageWidth =new ReportExporters.Common.Model.Size(new Unit(1320,UnitType.Pixel));
                    pdfSetting.StartPage = 0;
                    string deviceInfo = pdfSetting.ToString();

                    DataView view = new DataView(OutputData);

                    IReportDataAdapter adapter = new DataViewReportDataAdapter(view);
                    IReportExporter exporter = new WinFormsReportExporter(adapter);
                    
                    MemoryStream ms = exporter.ExportToPdf(deviceInfo);

                    SaveMemoryStream(ms, this.saveFileDialog.FileName);
                    MessageBox.Show(this, "Successfully Saved - " + this.saveFileDialog.FileName, "Save Info...", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
              
            }
            catch 
            {
                // Any exception from the dialog, the row copying, the exporter or the file write
                // ends up here with one generic message.
                MessageBox.Show(this, "Could not save file - " + this.saveFileDialog.FileName, "Error...", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs after both success and failure, so a failed export leaves no rows behind for
            // the next one.
            this.DisposeDataTable();
        }

        private void bMPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.saveFileDialog.FileName = "*";
                this.saveFileDialog.DefaultExt = "bmp";
                this.saveFileDialog.ValidateNames = true;
                this.saveFileDialog.Filter = "Bitmap Image|*.bmp";

                if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Imagesave has no catch of its own, so its exceptions reach the catch below.
                    Imagesave(this.saveFileDialog.FileName);
                }
            }
            catch
            {
                MessageBox.Show(this, "Could not save file - " + this.saveFileDialog.FileName, "Error...", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Imagesave has already disposed the table on success, so this call then finds it null
            // and does nothing; it still clears partial rows after a failure.
            this.DisposeDataTable();
        }

        /// <summary>
        /// Uses the same row choice and page settings as the PDF export, but calls ExportToImage
        /// instead.
        /// </summary>
        private void Imagesave(string fileName)
        {
            if (this.contactAngleTable.SelectedRows.Count > 1)
            {
                this.InsertDataIntoDT(true);
            }
            else
            {
                this.InsertDataIntoDT(false);
            }

            PdfDeviceInfoSettings pdfSetting = new PdfDeviceInfoSettings();
            pdfSetting.Margin = new Rect(
                new ReportExporters.Common.Model.Size(new Unit(10, UnitType.Pixel)),
                new ReportExporters.Common.Model.Size(new Unit(10, UnitType.Pixel)),
                new ReportExporters.Common.Model.Size(new Unit(10, UnitType.Pixel)),
                new ReportExporters.Common.Model.Size(new Unit(10, UnitType.Pixel)));
            pdfSetting.PageHeight = new ReportExporters.Common.Model.Size(new Unit(670, UnitType.Pixel));
            pdfSetting.PageWidth = new ReportExporters.Common.Model.Size(new Unit(1320, UnitType.Pixel));
            pdfSetting.StartPage = 0;
            string deviceInfo = pdfSetting.ToString();

            DataView view = new DataView(OutputData);

            IReportDataAdapter adapter = new DataViewReportDataAdapter(view);
            IReportExporter exporter = new WinFormsReportExporter(adapter);

            MemoryStream ms = exporter.ExportToImage(deviceInfo);

            SaveMemoryStream(ms, fileName);
            MessageBox.Show(this, "Successfully Saved - " + this.saveFileDialog.FileName, "Save Info...", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            
            this.DisposeDataTable();
        }

        /// <summary>
        /// Always exports every row, ignoring the selection, and uses default Excel settings. The
        /// menu item is disabled and hidden in InitializeComponent, so this handler runs only if
        /// that item is enabled and shown again.
        /// </summary>
        private void xLSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.saveFileDialog.FileName = "*";
                this.saveFileDialog.DefaultExt = "xls";
                this.saveFileDialog.ValidateNames = true;
                this.saveFileDialog.Filter = "Excel spreadsheet|*.xls";

                if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.InsertDataIntoDT(false);

                    ExcelDeviceInfoSettings xlsSetting = new ExcelDeviceInfoSettings();
                    string deviceInfo = xlsSetting.ToString();

                    DataView view = new DataView(OutputData);

                    IReportDataAdapter adapter = new DataViewReportDataAdapter(view);
                    IReportExporter exporter = new WinFormsReportExporter(adapter);


                    MemoryStream ms = exporter.ExportToXls(deviceInfo);
                    SaveMemoryStream(ms, this.saveFileDialog.FileName);
                    MessageBox.Show(this, "Successfully Saved - " + this.saveFileDialog.FileName, "Save Info...", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }
            catch
            {
                MessageBox.Show(this, "Could not save file - " + this.saveFileDialog.FileName, "Error...", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.DisposeDataTable();
        }

        /// <summary>
        /// WM_PARENTNOTIFY reaches the form when a child window is created or destroyed, or when a
        /// mouse button is pressed over a child. When the form itself does not have focus, such a
        /// message activates it before normal processing continues.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            int WM_PARENTNOTIFY = 0x0210;

            if (!this.Focused && m.Msg == WM_PARENTNOTIFY)
            {
                this.Activate();
            }
            base.WndProc(ref m);
        }

        #endregion

    }
}

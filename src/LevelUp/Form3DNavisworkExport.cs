/*
 * Shows a dialog that lists the 3D views returned by ClassMain.GetViews in a grid, lets the user
 * tick some of them and choose a destination folder, and exports each ticked view through
 * ClassMain.ExportView3D while updating a status cell on its row. The constructor builds the
 * controls, then _preview loads the views into _views and adds one grid row per view. Each row's
 * Tag holds its View3D, so the export loop gets the view back without looking it up by name. On
 * Shown the form closes if Revit reports no Navisworks exporter; otherwise it records the grid's
 * margins for the resize handlers. Before any export, _checkAnyFileExists lists target files that
 * already exist, and the user must confirm overwriting them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Talnelia;
using Talnelia.Revit;
using Talnelia.Revit.LevelUp.Properties;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.Exceptions;
using Talnelia.Controls;

namespace Talnelia.Revit.LevelUp
{
    /// <summary>
    /// Dialog form for the export; its grid, destination label and ClassMain instance are the state
    /// shared by all of its handlers.
    /// </summary>
    public class Form3DNavisworkExport : System.Windows.Forms.Form
    {
        #region Variables
        /// <summary>
        /// Column indices into each row's Cells. They must match the order of the columns passed to
        /// Columns.AddRange in _initComponent, since every cell lookup goes by position.
        /// </summary>
        private const int COLUMN_CHECK = 0;
        private const int COLUMN_VIEWNAME = 1;
        private const int COLUMN_FILENAME = 2;
        private const int COLUMN_STATUS = 3;

        /// <summary>
        /// Revit context from the external command. It is used to build ClassMain and to read the
        /// Revit version shown in the unavailable-exporter message.
        /// </summary>
        private Autodesk.Revit.UI.ExternalCommandData _commandData;
        /// <summary>
        /// Supplies the list of 3D views and performs the per-view export. It is created once in
        /// the constructor and shared by _preview and _export.
        /// </summary>
        private ClassMain _classMain;
        /// <summary>
        /// Views loaded by _preview. The grid is rebuilt from this list, and each row's Tag refers
        /// to one of its items.
        /// </summary>
        private List<View3D> _views;
        /// <summary>
        /// Gap between the form width and the grid width, measured in the Shown handler.
        /// Form3DNavisworkExport_ResizeTable subtracts it from the form width to size the grid.
        /// </summary>
        private int _LastDistanceWidth;
        private int _LastDistanceHeight;
        #endregion

        #region Controls
        private System.Windows.Forms.Label label_Title;
        private System.Windows.Forms.DataGridView dataGridViewMainTable;
        private System.Windows.Forms.Button button_Browse;
        private System.Windows.Forms.Button button_Export;
        /// <summary>
        /// Although named like a text box, this is a Label, so the user can change the folder only
        /// through the Browse dialog. Its Text is the folder used by both the overwrite check and
        /// the export.
        /// </summary>
        private System.Windows.Forms.Label textBoxDestinationFolder;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column_Check;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_ViewName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_FileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Status;
        private System.Windows.Forms.CheckBox check_CheckAll;
        private System.Windows.Forms.PictureBox pictureBox_Icon;
        private System.Windows.Forms.Button button_Help;
        private System.Windows.Forms.Button button_Cancel;
        /// <summary>
        /// Header control whose width SetTalneliaBannerSize ties to the client area.
        /// </summary>
        private Talnelia.Controls.TalneliaBanner _TalneliaBanner;
        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// Order matters: ClassMain must exist and the controls must be created before _preview
        /// fills the grid and sets the default folder. The Shown and banner Resize handlers are
        /// attached afterwards, alongside the table Resize handler that _initComponent attaches.
        /// </summary>
        public Form3DNavisworkExport(Autodesk.Revit.UI.ExternalCommandData commandData)
        {
            _commandData = commandData;
            _classMain = new ClassMain(_commandData);
            _initComponent();
            _preview();

            #region Event
            this.Shown += Form3DNavisworkExport_Shown;
            this.Resize += Form3DNavisworkExport_Resize;
            #endregion
        }

        /// <summary>
        /// Keeps the banner as wide as the client area on every resize.
        /// Form3DNavisworkExport_ResizeTable runs for the same event and sizes the grid.
        /// </summary>
        private void Form3DNavisworkExport_Resize(object sender, EventArgs e)
        {
            SetTalneliaBannerSize();
        }
        /// <summary>
        /// subtractWith narrows the banner by that many pixels. For example, a client width of 859
        /// with subtractWith 1 gives an 858-wide banner; the resize path passes 0, so the banner
        /// spans the full width.
        /// </summary>
        private void SetTalneliaBannerSize(int subtractWith = 0)
        {
            _TalneliaBanner.Width = ClientSize.Width - subtractWith;
        }
        /// <summary>
        /// Runs when the form is first displayed, once its laid-out size is known.
        /// </summary>
        private void Form3DNavisworkExport_Shown(object sender, EventArgs e)
        {
            // When Revit lacks the Navisworks exporter, the user is told, Export is disabled and
            // the form is closed.
            if (!Autodesk.Revit.DB.OptionalFunctionalityUtils.IsNavisworksExporterAvailable())
            {
                string versionNumber = _commandData.Application.Application.VersionNumber;
                System.Windows.Forms.MessageBox.Show("Navisworks Export is not available for Revit " + versionNumber + ". This add-in does not support exporting Navisworks Files for Revit 2021", "Export Navisworks");
                button_Export.Enabled = false;
                Close();
            }
            // Measured after the form is shown, so the gaps reflect laid-out sizes. For example, a
            // form 875 wide with an 810-wide grid gives a 65-pixel gap.
            _LastDistanceWidth = this.Width - dataGridViewMainTable.Width;
            _LastDistanceHeight = this.Height - dataGridViewMainTable.Height;
            // Replaces the icon set from the form resources with one read from an embedded
            // resource stream.
            this.Icon = new Icon(TheApp.GetEmbeddedStream("Talnelia.Revit.LevelUp.Resources.talnelia.ico"));
            SetTalneliaBannerSize(1);
        }
        /// <summary>
        /// Loads the 3D views and fills the grid, then defaults the destination to the user's
        /// Personal (My Documents) folder.
        /// </summary>
        private void _preview()
        {
            _views = _classMain.GetViews<View3D>(false, ViewPlanTypeToRetrieve.Both);
            _addViewsToDataGridView();

            textBoxDestinationFolder.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// Rebuilds the grid from _views, one row per view in list order, so each row's index
        /// equals its view's position in _views. Cells are added in column order: check box, view
        /// name, then file name.
        /// </summary>
        internal void _addViewsToDataGridView()
        {
            // Clearing first makes a repeated call replace the rows instead of appending
            // duplicates.
            dataGridViewMainTable.Rows.Clear();

            // rowIndex tracks the row just added, so its cells can be marked read-only once it is
            // in the grid.
            int rowIndex = 0;
            foreach (View3D view in _views)
            {
                DataGridViewRow row = new DataGridViewRow();
                DataGridViewCheckBoxCell checkboxcell = new DataGridViewCheckBoxCell();
                row.Cells.Add(checkboxcell);

                DataGridViewTextBoxCell cell_0 = new DataGridViewTextBoxCell();
                cell_0.Value = view.Name;
                cell_0.ToolTipText = view.Name;
                row.Cells.Add(cell_0);

                DataGridViewTextBoxCell cell_1 = new DataGridViewTextBoxCell();
                // The proposed file name is the view name plus ".nwc", as the export writes it. _checkAnyFileExists reads
                // this cell to detect files that would be overwritten.
                cell_1.Value = view.Name + ".nwc";
                cell_1.ToolTipText = view.Name + ".nwc";
                row.Cells.Add(cell_1);

                // The export loop reads the View3D back from Tag through _getView, so it never
                // depends on the displayed name text.
                row.Tag = view;

                dataGridViewMainTable.Rows.Add(row);

                // Only the check-box column stays editable; the name, file name and status cells
                // are locked once the row is added.
                dataGridViewMainTable.Rows[rowIndex].Cells[COLUMN_VIEWNAME].ReadOnly = true;
                dataGridViewMainTable.Rows[rowIndex].Cells[COLUMN_FILENAME].ReadOnly = true;
                dataGridViewMainTable.Rows[rowIndex].Cells[COLUMN_STATUS].ReadOnly = true;
                rowIndex++;
            }
        }

        /// <summary>
        /// Ticks every row through the shared utility.
        /// </summary>
        private void button_SelectAll_Click(object sender, EventArgs e)
        {
            ClassUtility.SetCheckedAll(dataGridViewMainTable, true);
        }

        /// <summary>
        /// Unticks every row through the shared utility.
        /// </summary>
        private void button_SelectNone_Click(object sender, EventArgs e)
        {
            ClassUtility.SetCheckedAll(dataGridViewMainTable, false);
        }

        /// <summary>
        /// Sets the cell at the given column index to an empty string on every row, ticked or not.
        /// _export uses this to blank the Status column before a new run.
        /// </summary>
        private void _clearIndex(int index)
        {
            foreach (DataGridViewRow row in dataGridViewMainTable.Rows)
            {
                row.Cells[index].Value = string.Empty;
            }
        }

        /// <summary>
        /// Export button handler. It scrolls to the top, asks for overwrite confirmation when
        /// needed, then exports the ticked rows one at a time in grid order on the UI thread,
        /// setting each row's status before and after its export.
        /// </summary>
        private void _export(object sender, EventArgs e)
        {
            // An empty grid has no row 0 to scroll to, so the scroll is skipped.
            if (dataGridViewMainTable.Rows.Count > 0)
            {
                dataGridViewMainTable.FirstDisplayedScrollingRowIndex = 0;
            }
            // Counted after scrolling to the top, so this is the number of fully visible rows on a
            // page. ScrollToVisible uses it with rowIndex to bring the row being exported into
            // view.
            int pageRowCount = dataGridViewMainTable.DisplayedRowCount(false);
            // rowIndex advances for every row, ticked or not, so it stays equal to the current
            // row's index in the grid.
            int rowIndex = 0;

            // The check runs before any status is cleared or any file is written; a non-empty
            // result means at least one target already exists.
            string filename = _checkAnyFileExists();
            if (filename.Length > 0)
            {
                // The list already starts with a newline and {1} adds one more before it, so the
                // message shows the question, a blank line, then one path per line.
                TaskDialogResult result = TaskDialog.Show("Confirmation",
                    string.Format("The following file(s) already exist in the chosen folder. Do you want to overwrite the file(s)?{1}{0}",
                                filename,
                                System.Environment.NewLine),
                    TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel);

                // Choosing Cancel, or closing the dialog, returns before any status is cleared or
                // any view is exported.
                if (result != TaskDialogResult.Ok)
                {
                    return;
                }
            }

            // Blanks any status left from a previous run before the new pass starts.
            _clearIndex(COLUMN_STATUS);
            foreach (DataGridViewRow row in dataGridViewMainTable.Rows)
            {
                if (row.Cells != null && row.Cells.Count > 0)
                {
                    // Unticked rows keep an empty status and are not exported.
                    if (_checkSelected(row.Cells[COLUMN_CHECK]))
                    {
                        ClassUtility.ScrollToVisible(dataGridViewMainTable, pageRowCount, rowIndex);
                        View3D view = _getView(row.Tag);

                        row.Cells[COLUMN_STATUS].Value = "In progress...";
                        row.Cells[COLUMN_STATUS].Style.ForeColor = System.Drawing.Color.Yellow;
                        row.Cells[COLUMN_STATUS].Style.BackColor = System.Drawing.Color.Red;
                        // Update repaints the grid at once. Because the export runs synchronously
                        // on the UI thread, the new status would otherwise not show until the
                        // handler returns.
                        dataGridViewMainTable.Update();

                        // Writes into the folder shown in the destination label. If this call
                        // throws, the loop ends there: the current row keeps "In progress..." and
                        // later ticked rows keep an empty status.
                        _classMain.ExportView3D(view, textBoxDestinationFolder.Text);

                        // Completed is set only after ExportView3D has returned.
                        row.Cells[COLUMN_STATUS].Value = "Completed";
                        row.Cells[COLUMN_STATUS].Style.ForeColor = System.Drawing.Color.Green;
                        row.Cells[COLUMN_STATUS].Style.BackColor = System.Drawing.Color.White;
                        dataGridViewMainTable.Update();
                    }
                }
                rowIndex++;
            }
        }
        /// <summary>
        /// Builds a list of full paths for ticked rows whose file already exists in the destination
        /// folder. Each entry is prefixed with a newline, for example
        /// "\r\nC:\Out\A.nwc\r\nC:\Out\B.nwc". Rows with an empty file name are skipped.
        /// </summary>
        private string _checkAnyFileExists()
        {
            // v holds the current row's file name and s the growing list. An empty s tells _export
            // that nothing would be overwritten.
            string v = "";
            string s = "";
            foreach (DataGridViewRow row in dataGridViewMainTable.Rows)
            {
                // Rows too short to have a File Name cell are passed over.
                if (row.Cells != null && row.Cells.Count > COLUMN_FILENAME)
                {
                    if (_checkSelected(row.Cells[COLUMN_CHECK]))
                    {
                        v = ClassUtility.GetGridViewCellText(row.Cells[COLUMN_FILENAME]);
                        if (v != null && v.Length > 0)
                        {
                            // The folder and name are joined with a backslash, so folder D:\Models
                            // and file Level 1.nwc are checked as D:\Models\Level 1.nwc.
                            if (System.IO.File.Exists(textBoxDestinationFolder.Text + @"\" + v))
                            {
                                s = s + System.Environment.NewLine + textBoxDestinationFolder.Text + @"\" + v;
                            }
                        }
                    }
                }
            }
            return s;
        }
        /// <summary>
        /// Wraps ClassUtility.GetGridViewCellBool, so the export loop and the overwrite check read
        /// a tick the same way.
        /// </summary>
        private bool _checkSelected(DataGridViewCell cell)
        {
            return ClassUtility.GetGridViewCellBool(cell);
        }

        /// <summary>
        /// Returns the row's View3D from its Tag, or null when the Tag is null or holds some other
        /// type.
        /// </summary>
        private View3D _getView(object tag)
        {
            if (tag != null)
            {
                if (tag is View3D)
                {
                    return tag as View3D;
                }
            }
            return null;
        }

        /// <summary>
        /// Lets the user pick the destination folder, starting from My Computer. On Cancel the
        /// previous folder stays, and the dialog is disposed once it closes.
        /// </summary>
        private void Button_Browse_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.RootFolder = Environment.SpecialFolder.MyComputer;
            DialogResult dlgResult = dlg.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                textBoxDestinationFolder.Text = dlg.SelectedPath;
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Widens or narrows the grid with the form, keeping the gap measured in Shown; a resulting
        /// width of 200 or less is ignored. For example, with a 65-pixel gap, a form 1000 wide
        /// gives a 935-wide grid, while a form 250 wide would give 185, so the grid keeps its
        /// width.
        /// </summary>
        private void Form3DNavisworkExport_ResizeTable(object sender, EventArgs e)
        {
            if (this.Width - _LastDistanceWidth > 200)
            {
                dataGridViewMainTable.Width = this.Width - _LastDistanceWidth;
            }
        }

        /// <summary>
        /// Applies the Check All box's new state to every row each time the box changes, both when
        /// it is ticked and when it is unticked.
        /// </summary>
        private void Check_CheckedAllToggle(object sender, EventArgs e)
        {
            ClassUtility.SetCheckedAll(dataGridViewMainTable, check_CheckAll.Checked);
        }

        /// <summary>
        /// Opens the help page through the shell, which hands the address to the default handler
        /// for web links.
        /// </summary>
        private void Button_Help_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://help.example/article/7470-export-3d-navisworks-error-13000");
        }

        /// <summary>
        /// Disposes the component container when there is one, then lets the base form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control. Layout is suspended, and the grid and picture box
        /// stay in BeginInit, until all properties are set; the EndInit calls and ResumeLayout at
        /// the end then apply them in one pass.
        /// </summary>
        private void _initComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle checkCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle viewNameCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle fileNameCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form3DNavisworkExport));
            this.label_Title = new System.Windows.Forms.Label();
            this.dataGridViewMainTable = new System.Windows.Forms.DataGridView();
            this.Column_Check = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column_ViewName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_FileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button_Browse = new System.Windows.Forms.Button();
            this.button_Export = new System.Windows.Forms.Button();
            this.textBoxDestinationFolder = new System.Windows.Forms.Label();
            this.check_CheckAll = new System.Windows.Forms.CheckBox();
            this.pictureBox_Icon = new System.Windows.Forms.PictureBox();
            this.button_Help = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this._TalneliaBanner = new Talnelia.Controls.TalneliaBanner();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMainTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Icon)).BeginInit();
            this.SuspendLayout();
            // 
            // label_Title
            // 
            this.label_Title.AutoSize = true;
            this.label_Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Title.Location = new System.Drawing.Point(56, 60);
            this.label_Title.Name = "label_Title";
            this.label_Title.Size = new System.Drawing.Size(326, 13);
            this.label_Title.TabIndex = 0;
            this.label_Title.Text = "Select the 3D views to export to Navisworks";
            // 
            // dataGridViewMainTable
            // 
            this.dataGridViewMainTable.AllowUserToAddRows = false;
            // With adding and deleting rows turned off, the grid has no new-row placeholder and
            // holds exactly the rows built from _views, so loops over Rows see only view rows.
            this.dataGridViewMainTable.AllowUserToDeleteRows = false;
            this.dataGridViewMainTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewMainTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // This order fixes the positions that the COLUMN_ constants refer to.
            this.dataGridViewMainTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_Check,
            this.Column_ViewName,
            this.Column_FileName,
            this.Column_Status});
            this.dataGridViewMainTable.Location = new System.Drawing.Point(23, 122);
            this.dataGridViewMainTable.Name = "dataGridViewMainTable";
            this.dataGridViewMainTable.RowHeadersVisible = false;
            this.dataGridViewMainTable.RowTemplate.Height = 28;
            this.dataGridViewMainTable.Size = new System.Drawing.Size(810, 311);
            this.dataGridViewMainTable.TabIndex = 1;
            // 
            // Column_Check
            // 
            checkCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            checkCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // A check cell that has no value yet is drawn unticked.
            checkCellStyle.NullValue = false;
            this.Column_Check.DefaultCellStyle = checkCellStyle;
            this.Column_Check.HeaderText = "Select";
            this.Column_Check.Name = "Column_Check";
            this.Column_Check.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Column_Check.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Column_ViewName
            // 
            viewNameCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Column_ViewName.DefaultCellStyle = viewNameCellStyle;
            this.Column_ViewName.HeaderText = "View Name";
            this.Column_ViewName.Name = "Column_ViewName";
            this.Column_ViewName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Column_ViewName.Width = 300;
            // 
            // Column_FileName
            // 
            fileNameCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Column_FileName.DefaultCellStyle = fileNameCellStyle;
            this.Column_FileName.HeaderText = "File Name";
            this.Column_FileName.Name = "Column_FileName";
            this.Column_FileName.Width = 300;
            // 
            // Column_Status
            // 
            this.Column_Status.HeaderText = "Status";
            this.Column_Status.Name = "Status";
            // 
            // button_Browse
            // 
            this.button_Browse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Browse.Location = new System.Drawing.Point(24, 455);
            this.button_Browse.Name = "button_Browse";
            this.button_Browse.Size = new System.Drawing.Size(145, 44);
            this.button_Browse.TabIndex = 8;
            this.button_Browse.Text = "Destination Folder...";
            this.button_Browse.UseVisualStyleBackColor = true;
            this.button_Browse.Click += new System.EventHandler(this.Button_Browse_Click);
            // 
            // button_Export
            // 
            this.button_Export.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_Export.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Export.Location = new System.Drawing.Point(490, 507);
            this.button_Export.Name = "button_Export";
            this.button_Export.Size = new System.Drawing.Size(106, 41);
            this.button_Export.TabIndex = 9;
            this.button_Export.Text = "Export";
            this.button_Export.UseVisualStyleBackColor = true;
            // Clicking Export runs _export. The button's DialogResult of OK also sets the form's
            // DialogResult, which closes the form after the handler when it was opened with
            // ShowDialog.
            this.button_Export.Click += new System.EventHandler(this._export);
            // 
            // textBoxDestinationFolder
            // 
            this.textBoxDestinationFolder.AutoSize = true;
            this.textBoxDestinationFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDestinationFolder.Location = new System.Drawing.Point(175, 467);
            this.textBoxDestinationFolder.Name = "textBoxDestinationFolder";
            this.textBoxDestinationFolder.Size = new System.Drawing.Size(79, 13);
            this.textBoxDestinationFolder.TabIndex = 10;
            this.textBoxDestinationFolder.Text = "Destination";
            // 
            // check_CheckAll
            // 
            this.check_CheckAll.AutoSize = true;
            this.check_CheckAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.check_CheckAll.Location = new System.Drawing.Point(24, 92);
            this.check_CheckAll.Name = "check_CheckAll";
            this.check_CheckAll.Size = new System.Drawing.Size(80, 17);
            this.check_CheckAll.TabIndex = 19;
            this.check_CheckAll.Text = "Check All";
            this.check_CheckAll.UseVisualStyleBackColor = true;
            this.check_CheckAll.CheckedChanged += new System.EventHandler(this.Check_CheckedAllToggle);
            // 
            // pictureBox_Icon
            // 
            this.pictureBox_Icon.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_Icon.BackgroundImage")));
            this.pictureBox_Icon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_Icon.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_Icon.ErrorImage")));
            this.pictureBox_Icon.Location = new System.Drawing.Point(17, 51);
            this.pictureBox_Icon.Name = "pictureBox_Icon";
            this.pictureBox_Icon.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_Icon.TabIndex = 22;
            this.pictureBox_Icon.TabStop = false;
            // 
            // button_Help
            // 
            this.button_Help.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Help.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button_Help.Location = new System.Drawing.Point(724, 507);
            this.button_Help.Name = "button_Help";
            this.button_Help.Size = new System.Drawing.Size(106, 41);
            this.button_Help.TabIndex = 25;
            this.button_Help.Text = "Help";
            this.button_Help.UseVisualStyleBackColor = true;
            this.button_Help.Click += new System.EventHandler(this.Button_Help_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // Cancel has no click handler; its DialogResult of Cancel closes the form when it was
            // opened with ShowDialog.
            this.button_Cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Cancel.Location = new System.Drawing.Point(607, 507);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(106, 41);
            this.button_Cancel.TabIndex = 24;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // _TalneliaBanner
            // 
            this._TalneliaBanner.AutoSize = true;
            this._TalneliaBanner.Location = new System.Drawing.Point(0, 0);
            this._TalneliaBanner.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._TalneliaBanner.Name = "_TalneliaBanner";
            this._TalneliaBanner.Size = new System.Drawing.Size(860, 25);
            this._TalneliaBanner.TabIndex = 26;
            // 
            // Form3DNavisworkExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            // Sizes here are given for a 7x13 font unit and are scaled when the form's font
            // measures differently on the running system.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(859, 560);
            this.Controls.Add(this._TalneliaBanner);
            this.Controls.Add(this.button_Help);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.pictureBox_Icon);
            this.Controls.Add(this.check_CheckAll);
            this.Controls.Add(this.textBoxDestinationFolder);
            this.Controls.Add(this.button_Export);
            this.Controls.Add(this.button_Browse);
            this.Controls.Add(this.dataGridViewMainTable);
            this.Controls.Add(this.label_Title);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // The Shown handler replaces this resource icon.
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form3DNavisworkExport";
            this.Text = "Export 3D Navisworks";
            // Second Resize handler, for the grid; the constructor adds the one for the banner.
            this.Resize += new System.EventHandler(this.Form3DNavisworkExport_ResizeTable);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMainTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Icon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Shows a Revit dialog with one grid row for each level that ClassMain returns, where the user
 * pairs a 3D view with a plan view and types the name of the merged model. It then exports,
 * uploads and merges each pair through GlueApiCall. The constructor loads the levels and the plan
 * and 3D view lists once through ClassMain and builds the rows. Choosing a 3D view narrows that
 * row's plan-view list. The settings dialog supplies the project id and the three folder ids that
 * merging needs. A merge runs row by row on the UI thread: ClassMain exports both views, the two
 * files go to the 2D and 3D folders, DoMergeCall joins them, and the result may be moved to the
 * merged folder, while each row's Status cell shows progress. Form and column widths persist in
 * the registry as one comma-separated string, read when the form is shown and written before the
 * settings dialog opens or a merge starts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using Talnelia.Controls;

using ComboBox = System.Windows.Forms.ComboBox;
using Form = System.Windows.Forms.Form;
using View = Autodesk.Revit.DB.View;

namespace Talnelia.Revit.LevelUp
{
    /// <summary>
    /// Holds the state of one merge session. This covers the view lists, the Glue ids picked in the
    /// settings dialog and the saved layout string, all kept in the fields below.
    /// </summary>
    public class FormGlue : Form
    {
        #region Class variables
        /// <summary>
        /// The Revit command data from the constructor, passed on to ClassMain and to the DWG
        /// import dialog.
        /// </summary>
        private ExternalCommandData _commandData;
        /// <summary>
        /// Model access for levels, views, export options, export and coordinate switching; created
        /// once in the constructor.
        /// </summary>
        ClassMain _classMain;

        /// <summary>
        /// Plan views and 3D views fetched once in the constructor. Every drop-down list in the
        /// grid is filtered from these lists, and they are not refetched later.
        /// </summary>
        List<ViewPlan> _views2d;
        List<View3D> _views3d;

        /// <summary>
        /// One API client for the whole form. The settings dialog receives it, and the merge step
        /// later logs in with it, sets its project id and uploads, merges and moves through it.
        /// </summary>
        GlueApiCall _glueApiCall = new GlueApiCall();

        // control form resizing
        private const int _minFormWidth  = 1175;
        /// <summary>
        /// Applied to the form and the grid only when no saved layout could be restored from the
        /// registry.
        /// </summary>
        private const int _minGridWidth  = 1121;
        /// <summary>
        /// Form size minus grid size, measured once in the constructor after layout and population.
        /// FormGlue_ResizeGrid keeps the width gap constant.
        /// </summary>
        private int _wFormGridDifference = 0;
        private int _hFormGridDifference = 0;

        // index of the columns in the grid view control
        enum GridColumns
        {
            /// <summary>
            /// Cell indices inside each row. Indices 1 and 2 are the level name and elevation text
            /// cells, which have no entry. These values must match the designer's column order and
            /// the order in which MyPopulateGridView adds cells.
            /// </summary>
            Select = 0,
            ThreeDView = 3,
            PlanView = 4,
            ViewCode = 5,
            Status = 6
        }

        #region Stored Naming Convention variables
        private string _namingConvention;
        private string _namingSeparator;
        #endregion

        // column of the combo box whose selection is being tracked
        private int _prevKnownColumnChanged;

        /// <summary>
        /// Folder tree returned by the settings dialog together with the project id. NothingToMerge
        /// passes it to ClassUtility.MergedModelExists.
        /// </summary>
        glue_folder_node[] _folderNodes;

        /// <summary>
        /// The ids start as "" so that IsValidGuid, which reads Length, can be called on them
        /// before the settings dialog has run. They change only from the settings dialog's results.
        /// </summary>
        string _glueProjectId = "";
        string _glue2DFolderId = "";
        string _glue3DFolderId = "";
        string _glueMergedFolderId = "";
        /// <summary>
        /// The layout string last read from or written to the registry, kept so
        /// StoreCurrentSettings can skip writing when nothing changed.
        /// </summary>
        string _lastSettings = "";
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructor
        public FormGlue(ExternalCommandData commandData)
        {
            // Subscribed before InitializeComponent. Restoring the layout, reading the naming
            // convention and setting the icon are deferred to the first Shown event.
            Shown += new EventHandler(FormGlue_Shown);
            InitializeComponent();

            lblCurrentStep.Text = "";
                        
            _commandData = commandData;

            _classMain = new ClassMain( _commandData );

            IOrderedEnumerable<Level> orderedLevels = _classMain.GetAllLevels();

            MyPopulateComboBoxes();

            MyPopulateGridView( orderedLevels );

            // Without the Navisworks exporter the form still opens and lists views, but the Merge
            // button is disabled and the status line explains why.
            if ( OptionalFunctionalityUtils.IsNavisworksExporterAvailable() )
            {
            }
            else
            {
                lblCurrentStep.Text = Labels.navisworksexportermissing;
                btnConvertAndMerge.Enabled = false;
            }

            DisplayCommandState();

            // Measured after InitializeComponent has set the grid to 1121 wide and the client area
            // to 1153 wide. That gap is the margin FormGlue_ResizeGrid keeps.
            _wFormGridDifference = this.Width  - dgViews.Width;
            _hFormGridDifference = this.Height - dgViews.Height;

            // FormGlue_ResizeGrid is already attached to Resize in InitializeComponent, so each
            // resize runs both handlers, one for the grid and one for the banner.
            this.Resize += new EventHandler(FormGlue_Resize);
        }

        private void FormGlue_Resize(object? sender, System.EventArgs e)
        {
            ResizeBanner();
        }

        // re-size the width of the banner so that it fits the entire client area
        private void ResizeBanner(int bannerMargin = 0)
        {
            talneliaBanner.Width = ClientSize.Width - bannerMargin;
        }

        /// <summary>
        /// Runs on the first Shown event. A saved layout wins over the default widths, which are
        /// applied only when IfLastSettingExists returns false.
        /// </summary>
        private void FormGlue_Shown(object? sender, System.EventArgs e)
        {
            if ( IfLastSettingExists() == false )
            {
                this.Width        = _minFormWidth; // set to default to ensure that everything is visible on the form
                dgViews.Width = _minGridWidth;
            }

            // retrieve the naming convention that the user might have saved in the Toolbox's IdFinder
            FormCustomizeViewNaming.GetNamingConvention( ref _namingConvention, ref _namingSeparator );

            // The stream is disposed when the using statement ends, right after the Icon is
            // constructed from it.
            using ( System.IO.Stream iconStream = TheApp.GetEmbeddedStream ("LevelUp.ico") )
                Icon = new Icon ( iconStream );

            // dock the banner to the top of this form
            ResizeBanner(1);
        }
        
        // signals that the form has been closed
        private void FormGlue_FormClosed(object? sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Restores the form width, grid width and column widths from the registry and returns true
        /// on success. It returns false when the value is empty, when it has fewer than 9
        /// comma-separated entries, or when an entry does not parse.
        /// </summary>
        private bool IfLastSettingExists()
        {
            _lastSettings = TheApp.ReadRegistry( RegistryKeys.GlueGridColumnWidth, "" );

            char[] cc = { ',' };
            if ( _lastSettings != null && _lastSettings.Length > 0 )
            {
                string[] ws = _lastSettings.Split( cc );
                // Nine entries means form width, grid width, then seven column widths. For example
                // "1175,1121,70,190,120,200,200,235,100" sets Width 1175, the grid to 1121 and
                // columns 0 to 6 from the next seven numbers.
                if ( ws != null && ws.GetLength(0) >= 9 )
                {
                    try
                    {
                        Width        = Convert.ToInt32( ws[0] );
                        dgViews.Width = Convert.ToInt32( ws[1] );

                        // reset the  width of each column
                        for ( int j = 0; j < dgViews.Columns.Count && j < 7; j++ )
                        {
                            // Column j takes entry j+2, because the first two entries are the form
                            // and grid widths. Entries past the ninth are ignored.
                            dgViews.Columns[j].Width = Convert.ToInt32( ws[j+2] );
                        }

                        return true;
                    }
                    catch (Exception ex)
                    {
                        // A value that does not parse is erased so the next start falls back to
                        // the defaults. Widths assigned before the failing entry stay in effect
                        // for this session.
                        TheApp.WriteRegistry( RegistryKeys.GlueGridColumnWidth, "" );

                        TaskDialog.Show( "LevelUp", "Unable to initialize the application. \n" + ex.Message );
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the same layout that IfLastSettingExists reads: form width, grid width, then one
        /// width for every grid column, all separated by commas.
        /// </summary>
        private void StoreCurrentSettings()
        {
            System.Text.StringBuilder sb = new( $"{Width},{dgViews.Width}" );

            for (int j = 0; j < dgViews.Columns.Count; j++)
            {
                sb.AppendFormat( ",{0}", dgViews.Columns[j].Width );
            }

            string ssettings = sb.ToString();
            // Skips the registry write when the layout equals what was last read or written.
            if ( _lastSettings != ssettings )
            {
                // save these setting into registry
                TheApp.WriteRegistry( RegistryKeys.GlueGridColumnWidth, ssettings );
                _lastSettings = ssettings;
            }
        }

        /// <summary>
        /// Fills only the view lists. The drop-downs are built per row in MyPopulateGridView.
        /// </summary>
        private void MyPopulateComboBoxes()
        {
            _views2d = _classMain.GetViews<ViewPlan>( false, ViewPlanTypeToRetrieve.Both );
            _views3d = _classMain.GetViews<View3D>( false, ViewPlanTypeToRetrieve.Both );
        }

        /// <summary>
        /// Rebuilds the grid with one row per level, in the order given. Each row gets cells for
        /// Select, name, elevation, the 3D view, the plan view and an empty view code. The Level
        /// goes in Tag for later lookups. A null sequence leaves the grid untouched.
        /// </summary>
        internal void MyPopulateGridView( IOrderedEnumerable<Level> orderedLevels )
        {
            if ( orderedLevels != null )
            {
                // display them on the grid view control
                dgViews.Rows.Clear();

                ElementId prevLevelId = ElementId.InvalidElementId;
                int idx = 0;
                foreach ( Level level in orderedLevels )
                {
                    DataGridViewRow row = new();
                    DataGridViewCheckBoxCell cc = new();
                    row.Cells.Add( cc );

                    DataGridViewTextBoxCell c = new();
                    c.Value = level.Name;
                    row.Cells.Add( c );

                    DataGridViewTextBoxCell c2 = new();
                    // Elevation is formatted with the OutputFormat application setting, so its
                    // display depends on that setting.
                    c2.Value = level.Elevation.ToString( Properties.Settings.Default.OutputFormat );
                    row.Cells.Add( c2 );

                    DataGridViewComboBoxCell comboBox = new();
                    // An empty view code makes MyPopulateComboBox match 3D views by level name
                    // alone, falling back to every 3D view if none match.
                    MyPopulateComboBox<View3D>( comboBox, _views3d, "", level.Name );
                    row.Cells.Add( comboBox );

                    DataGridViewComboBoxCell comboBox2 = new();
                    ClassUtility.PopulateComboBox<ViewPlan>( comboBox2, _views2d, level.Id );
                    row.Cells.Add( comboBox2 );

                    DataGridViewTextBoxCell c3 = new();
                    c3.Value = "";
                    row.Cells.Add( c3 );

                    // DrawingNumColumn_SelectedIndexChanged reads this Level back to filter the
                    // row's plan views.
                    row.Tag = level;

                    prevLevelId = level.LevelId;

                    dgViews.Rows.Add( row );
                    // Makes the level-name cell read-only. Because the rows were cleared first,
                    // idx equals the index of the row just added.
                    dgViews.Rows[idx].Cells[1].ReadOnly = true;
                    idx++;
                }
            }
        }

        // comboBox - drop down control that is inserted in the cell
        // views - entire list of views in this model
        // vcode = user-entered view code, to further filter the list of views to display in the drop-down list
        // levelName - level for which to filter the list of views to insert in the drop down list
        private void MyPopulateComboBox<T>( DataGridViewComboBoxCell comboBox, List<T> views, string vcode, string levelName)
        {
            // Builds a 3D-view list for one level. The head of vcode, meaning the text before its
            // first dash, is a name prefix if present; otherwise a view matches when "-levelName-"
            // appears after its first character. For level "L01", "ARCH-L01-3D" matches but
            // "L01-3D" does not.
            string viewCodeHead = "";
            AssignExportFileNameId( vcode, ref viewCodeHead );

            List<ViewWrapper> v2ds = new();

            foreach ( T el in views )
            {
                object? eld = el;
                if ( eld is View)
                {
                    View? view = eld as View;
                    string filename = view.ViewName;
                    if ( view != null && MatchViewNameToLevel( viewCodeHead, levelName, filename ) )
                    {
                        {
                            v2ds.Add( new ViewWrapper( view ) );
                        }
                    }
                }
            }

            // If no view matched, the list offers every view, so a 3D drop-down is never left
            // empty by the filter.
            if ( v2ds.Count == 0 )
            {
                foreach ( T el in views )
                {
                    object? eld = el;
                    if ( eld is View)
                    {
                        View? view = eld as View;
                        if ( view != null )
                        {
                            v2ds.Add( new ViewWrapper( view ) );
                        }
                    }
                }
            }

            if ( comboBox != null )
            {
                // Display is the view name and the value member is the view itself, so cell values
                // are View objects, as GetViewFrom reads them.
                comboBox.DataSource = v2ds;
                comboBox.DisplayMember = "Display";
                comboBox.ValueMember = "TheView";
            }
        }

        // comboBox - drop down control that is inserted in the cell
        // views - entire list of views in this model
        // vcode - user-entered view code, to further filter the list of views to display in the drop-down list
        // levelId - only display the levels for that level
        private void MyPopulateComboBox<T>( DataGridViewComboBoxCell comboBox, List<T> views, string vcode, ElementId levelId)
        {
            // Builds a plan-view list for one level from a 3D view's name: the text before its
            // first dash must start the plan name, and the segment between its last two dashes
            // must appear as "-segment-". An invalid levelId disables the level filter. There is
            // no fallback, so the list can end up empty.
            string viewCodeHead = "";
            string viewCodeTail = "";
            AssignExportFileNameId( vcode, ref viewCodeHead, ref viewCodeTail );

            List<ViewWrapper> v2ds = new();

            foreach ( T el in views )
            {
                object? eld = el;
                if ( eld is View )
                {
                    View? view = eld as View;
                    // For vcode "A-L01-3D" on level L01, "A-L01-FloorPlan" qualifies, while
                    // "B-L01-FloorPlan" fails the prefix test and a view on another level fails
                    // the level test.
                    if ( view != null && (levelId == ElementId.InvalidElementId || view.GenLevel.Id == levelId) && MatchViewNameToDrawingNumber( viewCodeHead, viewCodeTail, view.Name ) )
                    {
                        v2ds.Add( new ViewWrapper( view ) );
                    }
                }
            }

            // No null check is made here, unlike the other overload, so comboBox must be a
            // combo-box cell.
            comboBox.DataSource    = v2ds;
            comboBox.DisplayMember = "Display";
            comboBox.ValueMember   = "TheView";
        }

        // look for the section of the view code in front of the given code
        private void AssignExportFileNameId( string ff2d, string vcode, ref string s2dvcode )
        {
            // Takes the text before "-vcode" when it occurs after the first character. For ff2d
            // "ABC-01" and vcode "01" the result is "ABC". If there is no such occurrence,
            // s2dvcode keeps its value.
            int idx = ff2d.IndexOf( "-" + vcode );
            if ( idx > 0 )
            {
                s2dvcode = ff2d.Substring( 0, idx );
            }
        }

        // look for first section of the view code
        private void AssignExportFileNameId( string ff2d, ref string s2dvcode )
        {
            // idx stays 0 for null input, and the idx > 0 test then leaves s2dvcode unchanged. A
            // dash at position 0 does the same.
            int idx = 0;
            if ( ff2d != null )
            {
                idx = ff2d.IndexOf("-");
            }
            if ( idx > 0 )
            {
                s2dvcode = ff2d.Substring( 0, idx ).Replace( "-", "" );
            }
        }

        // look for first and last section of the view code
        private void AssignExportFileNameId( string vcode, ref string s2dvcode, ref string s2dvcodeLevelId)
        {
            // For "A-B-L01-3D": the first dash is at index 1, so the head is "A". The last dash is
            // at 7 and the one before it at 3, so the tail is Substring(4, 3), "L01". With one
            // dash, as in "A-3D", no earlier dash exists and the tail keeps its value.
            int idx1 = 0;
            int idx3 = 0;
            int idx2 = 0;
            if ( vcode != null )
            {
                if ( (idx1 = vcode.IndexOf('-'))>= 0 )
                {
                    s2dvcode = vcode.Substring( 0, idx1 );
                    if ( (idx3 = vcode.LastIndexOf('-') )>0 )
                    {
                        // Requires the earlier dash at an index above 0, so a name such as
                        // "-L01-3D" yields no tail even though it has two dashes.
                        if ( (idx2 = vcode.LastIndexOf('-',idx3-1) )>0 )
                        {
                            s2dvcodeLevelId = vcode.Substring( idx2+1, idx3-idx2-1 );
                        }
                    }
                }
            }
        }

        // check if the view name matches the view code or the level name
        private bool MatchViewNameToLevel( string viewCodeHead, string levelName, string sview2d )
        {
            // A non-empty head replaces the level test entirely, since only the prefix is then
            // checked.
            if ( viewCodeHead != "" )
            {
                return sview2d.StartsWith( viewCodeHead );
            }

            // The result is false for an index of 0 or -1, so the level name must be enclosed by
            // dashes somewhere after the view name's first character.
            return sview2d.IndexOf( "-" + levelName + "-" ) > 0;
        }

        // check if the view name matches the drawing number
        private bool MatchViewNameToDrawingNumber( string viewCodeHead, string viewCodeTail, string sview2d)
        {
            // An empty head sets no prefix condition, so only the tail test can reject the view.
            bool fdrawingNumberMatchesViewName = true;
            if ( viewCodeHead != "" )
            {
                fdrawingNumberMatchesViewName = sview2d.StartsWith( viewCodeHead );
            }

            // An empty tail, as from a 3D view name with fewer than two dashes, sets no condition.
            return fdrawingNumberMatchesViewName && ( viewCodeTail == "" || sview2d.IndexOf( "-" + viewCodeTail + "-" ) > 0 );
        }

        /// <summary>
        /// Gate run before merging. It returns true only when no selected row already has a merged
        /// model, at least one export option exists, the user accepts a missing merged folder, and
        /// the project, 2D and 3D ids all pass IsValidGuid.
        /// </summary>
        private bool IfIShouldContinue()
        {
            if ( NothingToMerge() )
            {
                TaskDialog.Show( "LevelUp", Properties.Resources.vl0002 );
                return false;
            }

            // The selected option's text is passed to DoExport for every row, so an empty list
            // stops the merge here.
            if ( cbPredefExpOptions.Items == null || cbPredefExpOptions.Items.Count == 0 )
            {
                TaskDialog.Show( "LevelUp", Properties.Resources.vl0003 );
                return false;
            }

            // A merged folder is optional. Without one, merged models are not moved, and the user
            // is asked whether to go on.
            if ( !IsValidGuid( _glueMergedFolderId ))
            {
                if ( !MyMessage.Show( Labels.doyouwishtocontinue, Properties.Resources.vl0004, "", "" ) )
                    return false;
            }
            
            if ( IsValidGuid( _glueProjectId ) && IsValidGuid( _glue2DFolderId ) && IsValidGuid( _glue3DFolderId ))
            {
                return true;
            }
            
            // The message receives the ids in the order project, merged, 2D, 3D.
            TaskDialog.Show( "LevelUp", String.Format( Properties.Resources.vl0005, _glueProjectId, _glueMergedFolderId, _glue2DFolderId, _glue3DFolderId ) );
            return false;
        }

        // check whether any of the selected rows already has a merged model, and highlight them
        private bool NothingToMerge()
        {
            // Returns true when at least one selected row's view-code text is reported as an
            // existing merged model by ClassUtility.MergedModelExists. Each such row's view-code
            // cell turns red. Unselected rows are not checked.
            int nToMerge = 0;
            foreach ( DataGridViewRow row in dgViews.Rows )
            {
                if ( row.Cells != null && row.Cells.Count > 0 )
                {
                    if ( GetGridViewCellBool( row.Cells[(int)GridColumns.Select] ) == true ) // selected?
                    {
                        // The red mark is cleared again by unchecking the row or by starting to
                        // edit its view code; see the grid handlers below.
                        if ( ClassUtility.MergedModelExists( GetGridViewCellText( row.Cells[(int)GridColumns.ViewCode] ), _folderNodes ) )
                        {
                            row.Cells[(int)GridColumns.ViewCode].Style.BackColor = System.Drawing.Color.Red;
                            nToMerge++;
                        }
                        else
                        {
                        }
                    }
                }
            }

            return nToMerge > 0;
        }

        private bool IsValidGuid( string id )
        {
            // Only the length is checked: any id of 32 or more characters counts as valid, and its
            // format is not examined. Throws if id is null, so the id fields start as "".
            return id.Length >= 32;
        }

        // return the actual number of views exported for merging
        private int HowManyToExport()
        {
            // Counts rows whose Select check box is ticked, using the same test as NothingToMerge.
            int nToExport = 0;
            foreach ( DataGridViewRow row in dgViews.Rows )
            {
                if ( row.Cells != null && row.Cells.Count > 0 )
                {
                    if ( GetGridViewCellBool( row.Cells[(int)GridColumns.Select] ) == true ) // selected?
                    {
                        nToExport++;
                    }
                }
            }
            return nToExport;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Saves the layout, then opens the project-and-folder dialog with the names currently
        /// displayed.
        /// </summary>
        private void btnSettings_Click(object? sender, EventArgs e)
        {
            StoreCurrentSettings();

            // The dialog receives the shared API client, so a login made there carries over to
            // later calls on it.
            FormProjectAndFolder dlg = new ( _glueApiCall, lblGlueProjectName.Text, lblFolderMerged.Text, lblGlue2DFolderName.Text, lblGlue3DFolderName.Text );
            dlg.StartPosition = FormStartPosition.CenterParent;
            if ( dlg.ShowDialog() == DialogResult.OK )
            {
                lblGlueProjectName.Text = dlg.ProjectName;
                // After OK, each label takes the dialog's name, but an id replaces the stored one
                // only when non-empty, so a previously chosen id survives an empty result. The
                // folder tree is replaced together with the project id.
                if ( dlg.ProjectId.Length > 0 )
                {
                    _glueProjectId = dlg.ProjectId;
                    _folderNodes = dlg.FolderNodes;
                }

                lblGlue2DFolderName.Text = dlg.FolderName2D;
                if ( dlg.FolderId2D.Length > 0 )
                    _glue2DFolderId = dlg.FolderId2D;

                lblGlue3DFolderName.Text = dlg.FolderName3D;
                if ( dlg.FolderId3D.Length > 0 )
                    _glue3DFolderId = dlg.FolderId3D;

                FillInFolderMerged( dlg.FolderNameMerged );
                if ( dlg.FolderIdMerged.Length > 0 )
                    _glueMergedFolderId = dlg.FolderIdMerged;
            }
            else
            {
                // After a cancel with ReLogin set, every name and id is copied as returned,
                // including empty ids. An empty id then fails IsValidGuid at the next merge.
                if ( dlg.ReLogin == true )
                {
                    lblGlueProjectName.Text = dlg.ProjectName;
                    _glueProjectId = dlg.ProjectId;
                    _folderNodes = dlg.FolderNodes;

                    lblGlue2DFolderName.Text = dlg.FolderName2D;
                    _glue2DFolderId = dlg.FolderId2D;

                    lblGlue3DFolderName.Text = dlg.FolderName3D;
                    _glue3DFolderId = dlg.FolderId3D;

                    FillInFolderMerged( dlg.FolderNameMerged );
                    _glueMergedFolderId = dlg.FolderIdMerged;
                }
            }
            dlg.Dispose();
        }

        /// <summary>
        /// An empty name shows a placeholder, and that placeholder is what the next settings dialog
        /// receives as the merged-folder name.
        /// </summary>
        private void FillInFolderMerged(string s )
        {
            if ( s != "" )
            {
                lblFolderMerged.Text = s;
            }
            else
            {
                lblFolderMerged.Text = "<enter folder name>";
            }
        }

        // display the command state
        private void DisplayCommandState()
        {
            // The labels start empty because no project or folder has been chosen yet in this
            // session.
            lblGlueProjectName.Text  = "";
            lblGlue2DFolderName.Text = "";
            lblGlue3DFolderName.Text = "";
            lblFolderMerged.Text     = "";

            // retrieve the predefined export options
            MyPopulatePredefinedExportOptions();
        }

        private void MyPopulatePredefinedExportOptions()
        {
            // A null list leaves the combo box empty, which IfIShouldContinue later rejects.
            IList<string> predefinedExportOptions = _classMain.GetPredefinedExportOptions();
            cbPredefExpOptions.Items.Clear();

            if ( predefinedExportOptions != null )
            {
                cbPredefExpOptions.Items.AddRange( predefinedExportOptions.ToArray() );

                if ( cbPredefExpOptions.Items.Count > 0 )
                {
                    // Selecting the first entry gives cbPredefExpOptions.Text a value to pass to
                    // DoExport.
                    cbPredefExpOptions.SelectedIndex = 0;
                }
            }
        }

        #region Convert and merge functions
        // export the selected pairs of 2d & 3d views, upload them and merge each pair
        // return the number of merged models
        private int MyExportAndMerge( out bool fok )
        {
            // Processes every row that has a 3D view or a plan view, whether or not its Select box
            // is ticked. fok ends true only if every processed row succeeded. The return value
            // counts successful merges.
            int nmerged = 0;
            
            View? viewPlanx2d;
            View? view3d;

            string view3dName = "";
            string view2dName = "";
            string view2dCode = "";
            string view3dCode = "";

            string mergedModelId = "";
            ExportUnit eu;

            string view2dFile = "";
            string view3dFile = "";
            string viewRelatedComment = "";
            
            DataGridViewRow row;
            string gluefilename = "";
            
            // Exports run in internal coordinates. RestoreProjectLocation after the loop switches
            // back to the user's project location.
            _classMain.SwitchToInternalCoordinate();

            // The number of fully displayed rows, taken before scrolling back to the top and
            // passed to ClassUtility.ScrollToVisible for each processed row.
            int rcount = dgViews.DisplayedRowCount( false );
            
            // set this back to the beginning of the grid
            dgViews.FirstDisplayedScrollingRowIndex = 0; 

            fok = true;
            for ( int ridx = 0; ridx < dgViews.Rows.Count; ridx++ )
            {
                row = dgViews.Rows[ridx];
                // Rows with fewer than five cells cannot hold both view cells and are skipped.
                if ( row.Cells != null && row.Cells.Count >= 5 ) // so we also ignore the last empty row ...
                {
                    view2dFile = "";
                    view3dFile = "";
                    view3dName = "";
                    view2dName = "";
                    view2dCode = "";
                    view3dCode = "";

                    viewPlanx2d = GetViewFrom( row.Cells[(int)GridColumns.PlanView] );
                    view3d  = GetViewFrom( row.Cells[(int)GridColumns.ThreeDView] );

                    // A row with neither view chosen is skipped without touching its status, and
                    // it does not affect fok.
                    if ( viewPlanx2d == null && view3d == null )
                    {
                        continue;
                    }

                    // make visible this row of the grid view
                    ClassUtility.ScrollToVisible( dgViews, rcount, ridx );

                    bool rowOk = true;

                    // update the export status
                    UpdateExportingStatus( ref row );

                    MyShowExportingViews( viewPlanx2d, view3d );

                    // Exports the chosen views with the named option and returns both file names
                    // and the export unit that the merge call needs.
                    _classMain.DoExport( viewPlanx2d, view3d, cbPredefExpOptions.Text, out view2dFile, out view3dFile, out eu );
                    MyUpdateExportStatus( "2d: " + view2dFile  + ",  3d: " + view3dFile );

                    // process error, if any
                    if ( (rowOk = UploadExportedFile( "2d", view2dFile, _glue2DFolderId, ref view2dCode, ref view2dName, ref viewRelatedComment ) ) )
                        if ( (rowOk = UploadExportedFile( "3d", view3dFile, _glue3DFolderId, ref view3dCode, ref view3dName, ref viewRelatedComment ) ))
                        {
                            // The view-code cell supplies the name under which the merged model is
                            // created.
                            gluefilename = GetGridViewCellText( row.Cells[(int)GridColumns.ViewCode] );
                            // check inputs

                            if ( gluefilename != "" && view2dName != "" && view3dName != "" )
                            {
                                MyUpdateExportStatus( string.Format( "2D: {0}, 3D: {1}", view2dFile, view3dFile ) );
                                // The elevation comes from the plan view's level, or from the next
                                // level for ceiling plans. On failure the merge call's comment
                                // becomes the status text.
                                if ( _glueApiCall.DoMergeCall( gluefilename, view2dName, view3dName, eu, MyGetElevation( viewPlanx2d.ViewType, viewPlanx2d.GenLevel ), out viewRelatedComment, ref mergedModelId ) == false  )
                                {
                                    lblCurrentStep.Text = viewRelatedComment;
                                    rowOk = false;
                                }
                                else
                                {
                                    lblCurrentStep.Text = "MERGED";

                                    // The move happens only when a merged folder id passes
                                    // IsValidGuid. Otherwise the merged model stays where
                                    // DoMergeCall left it.
                                    if ( IsValidGuid( _glueMergedFolderId ) )
                                    {
                                        _glueApiCall.MoveModelCall( mergedModelId, _glueMergedFolderId );
                                    }

                                    nmerged++;
                                }
                                lblCurrentStep.Update();
                            }
                            else
                            {
                                // Without a merged model name nothing is merged, so the row fails.
                                rowOk = false;
                            }
                        }

                    // One failing row makes fok false for good, even though later rows are still
                    // processed.
                    fok = fok && rowOk;

                    // set status again
                    FinaliseExportingStatus( ref row, rowOk, viewRelatedComment );
                }
            }

            // Runs once after all rows, pairing with SwitchToInternalCoordinate above.
            _classMain.RestoreProjectLocation(); // restore user-entered coordinates

            return nmerged;
        }

        // upload the exported file into the given folder; return false if that fails
        private bool UploadExportedFile( string sviewname, string sfilenameToExport, string sfolderId, ref string sviewCode, ref string sviewName, ref string serrorMsg )
        {
            // Uploads one exported file to the given Glue folder, returning its view code and name
            // through the ref parameters. An empty file name counts as a failed export, and the
            // message is built from sviewname, for example "2d" followed by the xportFailed label.
            bool uploaded = true;
            if ( sfilenameToExport != "" )
            {
                MyUpdateExportStatus( Labels.exportingFile + sfilenameToExport);

                // GlueFile reads the file from ClassMain.ModelFolder. On failure the vl0006
                // message, formatted with the file name, goes both to the status line and back to
                // the caller.
                if ( _glueApiCall.GlueFile( _classMain.ModelFolder, sfilenameToExport, sfolderId, out sviewCode, out sviewName ) == false )
                {
                    serrorMsg = string.Format( Properties.Resources.vl0006, sfilenameToExport );
                    MyUpdateExportStatus( serrorMsg );
                    uploaded = false;
                }
            }
            else
            {
                serrorMsg = sviewname + Labels.xportFailed;
                uploaded = false;
            }

            return uploaded;
        }

        // display which views are being exported
        private void MyShowExportingViews( View? view2d, View? view3d )
        {
            // Shows "plan & 3D" when both views are set, otherwise the one name with " (2D)" or "
            // (3D)". The caller skips rows with neither view, so the last branch always has a 3D
            // view.
            string s2d = view2d?.ViewName ?? "";
            string s3d = view3d?.ViewName ?? "";
            string sviews;
            if ( view2d != null && view3d != null )
            {
                sviews = string.Format( "{0} & {1}", s2d, s3d );
            }
            else if ( view2d != null )
            {
                sviews = s2d + " (2D)";
            }
            else
            {
                sviews = s3d + " (3D)";
            }
            MyUpdateExportStatus( "Exporting " + sviews );
        }
        
        // display the current step in the status label
        private void MyUpdateExportStatus( string s )
        {
            // Update repaints the label at once, because the export loop keeps the UI thread busy
            // and would otherwise delay painting until it ends.
            lblCurrentStep.Text = s;
            lblCurrentStep.Update();
        }
        
        // update row and datagridview
        private void UpdateExportingStatus( ref DataGridViewRow row )
        {
            // Yellow on red marks the row being worked on. dgViews.Update paints it before the
            // long export starts.
            row.Cells[(int)GridColumns.Status].Value = "exporting";
            row.Cells[(int)GridColumns.Status].Style.ForeColor = System.Drawing.Color.Yellow;
            row.Cells[(int)GridColumns.Status].Style.BackColor = System.Drawing.Color.Red;
            dgViews.Update();
        }

        // update row and datagridview
        private void FinaliseExportingStatus( ref DataGridViewRow row, bool fok, string sFilesRelatedComments = "" )
        {
            if ( fok )
            {
                // Success shows green "done". Failure shows red "failed" with the collected
                // message as tooltip. Both reset the background to white.
                row.Cells[(int)GridColumns.Status].Value = "done";
                row.Cells[(int)GridColumns.Status].Style.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                row.Cells[(int)GridColumns.Status].Value = "failed";
                row.Cells[(int)GridColumns.Status].Style.ForeColor = System.Drawing.Color.Red;
                row.Cells[(int)GridColumns.Status].ToolTipText = sFilesRelatedComments;
            }
            row.Cells[(int)GridColumns.Status].Style.BackColor = System.Drawing.Color.White;
            dgViews.Update();
        }

        // ceiling plans use the elevation of the next level, other views the level's own elevation
        private double MyGetElevation( ViewType viewType, Level level )
        {
            // The level comes from the plan view's GenLevel. For a ceiling plan,
            // ClassMain.GetNextElevation decides the value from the level's id.
            double elevation = 0.0;
            if ( viewType == ViewType.CeilingPlan )
            {
                elevation = _classMain.GetNextElevation( level.Id );
            }
            else
            {
                elevation = level.Elevation;
            }
            return elevation;
        }

        #region Support functions
        // return the view item from the current gridview cell
        private View? GetViewFrom( object? o )
        {
            // Returns the View held by a combo-box cell's value, or null when nothing is chosen or
            // the value is not a View. The ValueMember "TheView" makes the value the View itself.
            if ( o != null && o is DataGridViewComboBoxCell )
            {
                DataGridViewComboBoxCell? comboBoxCell = o as DataGridViewComboBoxCell;
                if ( comboBoxCell != null && comboBoxCell.Value != null && comboBoxCell.Value is View )
                {
                    return comboBoxCell.Value as View;
                }
            }
            return null;
        }

        // value of selected cell
        private bool GetGridViewCellBool(DataGridViewCell o )
        {
            // Both helpers delegate to ClassUtility so that the grid-reading rules are shared with
            // it.
            return ClassUtility.GetGridViewCellBool( o );
        }

        // display text of selected cell
        private string GetGridViewCellText(DataGridViewCell o )
        {
            return ClassUtility.GetGridViewCellText( o );
        }
        #endregion

        #region Grid view event handlers
        private void dgViews_CellContentClick(object? sender, DataGridViewCellEventArgs e)
        {
        }

        // dynamically populate the combo box once users start making selections on the grid view
        private void dataGridView1_EditingControlShowing(object? sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only combo-box editors are handled. Text and check-box cells fall through.
            if ( e.Control is DataGridViewComboBoxEditingControl dataGridViewComboBoxEditingControl )
            {
                int rowIndex = dataGridViewComboBoxEditingControl.EditingControlRowIndex;
                int colIndex = dgViews.CurrentCell.ColumnIndex;

                // Records -1 unless the editor belongs to the 3D column, in which case it records
                // that column's index.
                _prevKnownColumnChanged = -1;

                if ( rowIndex >= 0 && rowIndex < dgViews.Rows.Count )
                {
                    if ( dataGridViewComboBoxEditingControl != null )
                    {
                        // The grid reuses one editing control for many cells, so the handler is
                        // removed first. Re-adding it on every edit would otherwise stack
                        // duplicate subscriptions. Removal works with a new delegate because
                        // delegates compare by target and method.
                        dataGridViewComboBoxEditingControl.SelectedIndexChanged -= new System.EventHandler( DrawingNumColumn_SelectedIndexChanged );

                        // Only the 3D column gets the handler, so changing a plan view never
                        // rebuilds any list.
                        if ( colIndex == (int)GridColumns.ThreeDView ) // the selected 3D view drives the list of plan views
                        {
                            _prevKnownColumnChanged = colIndex;
                            dataGridViewComboBoxEditingControl.SelectedIndexChanged += new System.EventHandler( DrawingNumColumn_SelectedIndexChanged );
                        }
                    }
                }
            }
        }

        // fill in the PlanView's drop-down list using the selected 3D view's name
        private void DrawingNumColumn_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Rebuilds the same row's plan-view list from the 3D view just chosen, through the
            // ElementId overload of MyPopulateComboBox with the row's level.
            DataGridViewComboBoxEditingControl dataGridViewComboBoxEditingControl = (DataGridViewComboBoxEditingControl)sender;
            int rowIndex = dataGridViewComboBoxEditingControl.EditingControlRowIndex;
            int colIndex = dgViews.CurrentCell.ColumnIndex;

            // Text is the chosen 3D view's display name. For "A-L01-3D" the plan list narrows to
            // views on that level whose names start with "A" and contain "-L01-".
            string? selectedValue = dataGridViewComboBoxEditingControl.Text;
            if ( rowIndex >= 0 && rowIndex < dgViews.Rows.Count && colIndex == (int)GridColumns.ThreeDView )
            {
                // Reads the Level stored in the row's Tag by MyPopulateGridView.
                Level level = dgViews.Rows[rowIndex].Tag as Level;
                MyPopulateComboBox<ViewPlan>( (dgViews.Rows[rowIndex].Cells[(int)GridColumns.PlanView] as DataGridViewComboBoxCell), _views2d, selectedValue, level.Id );
            }
        }

        private void dgViews_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
        {
        }

        // commits the currently selected cell
        private void dataGridView1_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
        {
            // Fires as soon as a cell becomes dirty. Committing at once means check-box and
            // combo-box choices take effect without the user leaving the cell.
            int rowIndex = -1;
            int columnIndex = -1;

            // Commit cell edit updates the cell value
            if ( dgViews.IsCurrentCellDirty )
            {
                dgViews.CommitEdit( DataGridViewDataErrorContexts.Commit );
            }

            if ( dgViews.CurrentCell != null )
            {
                rowIndex = dgViews.CurrentCell.RowIndex;
                columnIndex = dgViews.CurrentCell.ColumnIndex;
            }

            // Header cells and a missing current cell give negative indices and are ignored.
            if ( rowIndex < 0 || columnIndex < 0 )
                return;

            // checkbox has been cleared, so reset the highlighted view code
            if ( columnIndex == (int)GridColumns.Select )
                if ( GetGridViewCellBool( dgViews.CurrentCell ) == false )
                {
                    if ( dgViews.Rows[rowIndex].Cells[(int)GridColumns.ViewCode].Style.BackColor == System.Drawing.Color.Red )
                    {
                        dgViews.Rows[rowIndex].Cells[(int)GridColumns.ViewCode].Style.BackColor = System.Drawing.Color.White;
                    }
                }
        }

        private void dataGridView2_DataError(object? sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void dataGridView1_CellContentClick_1(object? sender, DataGridViewCellEventArgs e)
        {
        }

        // editing the view code clears its highlight
        private void dgViews_CellBeginEdit(object? sender, DataGridViewCellCancelEventArgs e)
        {
            // Negative indices come from header cells and are ignored.
            int rowIndex = e.RowIndex;
            int columnIndex = e.ColumnIndex;

            if ( rowIndex < 0 || columnIndex < 0 )
                return;

            if ( columnIndex == (int)GridColumns.ViewCode )
                if ( dgViews.Rows[rowIndex].Cells[(int)GridColumns.ViewCode].Style.BackColor == System.Drawing.Color.Red )
                {
                    dgViews.Rows[rowIndex].Cells[(int)GridColumns.ViewCode].Style.BackColor = System.Drawing.Color.White;
                }
        }

        // keep the grid view as wide as the form allows
        private void FormGlue_ResizeGrid(object? sender, EventArgs e)
        {
            // Keeps the width gap measured in the constructor, but never shrinks the grid to 200
            // or less. With a gap of 54, a 1000-wide form gives a 946-wide grid, while a 250-wide
            // form would give 196 and leaves the grid unchanged.
            if ( this.Width - _wFormGridDifference > 200 )
            {
                dgViews.Width = this.Width - _wFormGridDifference;
            }
        }

        /// <summary>
        /// Runs the whole merge. It saves the layout, ends any cell edit, checks preconditions,
        /// logs in again, then processes the rows. The dialog closes only when every processed row
        /// succeeded.
        /// </summary>
        private void btnMergeModels_Click(object? sender, EventArgs e)
        {
            StoreCurrentSettings();
            // Moving the current cell ends any edit in progress, so the grid values read during
            // the merge include the latest entry.
            SelectFirstGridCell();

            if ( IfIShouldContinue() == false) return;

            bool allMerged = true;
            // A failed login stops before any export, leaving all rows untouched.
            if ( _glueApiCall.ReLogin() )
            {
                // The project id must be set on the client before uploads and merges.
                _glueApiCall.SetProjectId( _glueProjectId );

                MyExportAndMerge( out allMerged );

                // close the dialog box if all are merged successfully
                if (allMerged)
                {
                    Close();
                }
                else
                {
                    lblCurrentStep.Text = Labels.partiallyCompleted;
                    lblCurrentStep.Update();
                }
            }
            else
            {
                allMerged = false;
                lblCurrentStep.Text = Labels.loginfailedtryreset;
            }
        }

        // move the current cell onto the first row of the grid view
        private void SelectFirstGridCell()
        {
            // Column 1, the read-only level name, is used because column 0, the Select check box,
            // is hidden, and a hidden cell cannot become the current cell.
            if ( dgViews.Rows != null && dgViews.Rows.Count > 0 && dgViews.Rows[0].Cells != null && dgViews.Rows[0].Cells.Count > 0 )
            {
                dgViews.CurrentCell = dgViews.Rows[0].Cells[1];
                dgViews.Rows[0].Cells[1].Selected = true;
            }
        }
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Disposes components only when it is set and the call comes from Dispose rather than
            // a finalizer.
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGlue));
            this.dgViews = new System.Windows.Forms.DataGridView();
            this.ColViewSelectCheckBox = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColViewName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColViewLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Col3D = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Col2D = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColComments = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnConvertAndMerge = new System.Windows.Forms.Button();
            this.lblCurrentStep = new System.Windows.Forms.Label();
            this.btnSettings = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.lblGlueProjectName = new System.Windows.Forms.Label();
            this.lblGlue2DFolderName = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblGlue3DFolderName = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.cbPredefExpOptions = new System.Windows.Forms.ComboBox();
            this.lblFolderMerged = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.btnImportGLUEProject = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.pgBanner = new System.Windows.Forms.PictureBox();
            this.talneliaBanner = new Talnelia.Controls.TalneliaBanner();
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.FormGlue_FormClosed );
            ((System.ComponentModel.ISupportInitialize)(this.dgViews)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgBanner)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dgViews.AllowUserToAddRows = false;
            this.dgViews.AllowUserToDeleteRows = false;
            this.dgViews.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgViews.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgViews.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColViewSelectCheckBox,
            this.ColViewName,
            this.ColViewLevel,
            this.Col3D,
            this.Col2D,
            this.ColComments,
            this.Column1});
            this.dgViews.Location = new System.Drawing.Point(13, 100);
            this.dgViews.MultiSelect = false;
            this.dgViews.Name = "dataGridView1";
            this.dgViews.RowHeadersVisible = false;
            this.dgViews.RowTemplate.Height = 28;
            this.dgViews.Size = new System.Drawing.Size(1121, 381);
            this.dgViews.TabIndex = 3;
            this.dgViews.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler( this.dgViews_CellBeginEdit );
            this.dgViews.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler( this.dgViews_CellContentClick );
            this.dgViews.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler( this.dataGridView1_CellContentClick_1 );
            this.dgViews.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler( this.dgViews_CellValueChanged );
            this.dgViews.CurrentCellDirtyStateChanged += new System.EventHandler( this.dataGridView1_CurrentCellDirtyStateChanged );
            this.dgViews.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler( this.dataGridView2_DataError );
            this.dgViews.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler( this.dataGridView1_EditingControlShowing );
            // 
            // ColViewSelectCheckBox
            // 
            this.ColViewSelectCheckBox.HeaderText = "";
            this.ColViewSelectCheckBox.Name = "ColViewSelectCheckBox";
            this.ColViewSelectCheckBox.Visible = false;
            this.ColViewSelectCheckBox.Width = 70;
            // 
            // ColViewName
            // 
            this.ColViewName.HeaderText = "View Name";
            this.ColViewName.Name = "ColViewName";
            this.ColViewName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColViewName.Width = 190;
            // 
            // ColViewLevel
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColViewLevel.DefaultCellStyle = dataGridViewCellStyle1;
            this.ColViewLevel.HeaderText = "Elevation";
            this.ColViewLevel.Name = "ColViewLevel";
            this.ColViewLevel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColViewLevel.Width = 120;
            // 
            // Col3D
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Col3D.DefaultCellStyle = dataGridViewCellStyle2;
            this.Col3D.HeaderText = "3D View";
            this.Col3D.Name = "Col3D";
            this.Col3D.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Col3D.Width = 200;
            // 
            // Col2D
            // 
            this.Col2D.HeaderText = "Plan View";
            this.Col2D.Name = "Col2D";
            this.Col2D.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Col2D.Width = 200;
            // 
            // ColComments
            // 
            this.ColComments.HeaderText = "Comments";
            this.ColComments.Name = "ColComments";
            this.ColComments.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColComments.Width = 235;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Status";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // btnConvertAndMerge
            // 
            this.btnConvertAndMerge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConvertAndMerge.Location = new System.Drawing.Point(628, 699);
            this.btnConvertAndMerge.Name = "btnConvertAndMerge";
            this.btnConvertAndMerge.Size = new System.Drawing.Size(133, 38);
            this.btnConvertAndMerge.TabIndex = 4;
            this.btnConvertAndMerge.Text = "Merge";
            this.btnConvertAndMerge.UseVisualStyleBackColor = true;
            this.btnConvertAndMerge.Click += new System.EventHandler( this.btnMergeModels_Click );
            // 
            // label3
            // 
            this.lblCurrentStep.AutoSize = true;
            this.lblCurrentStep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentStep.Location = new System.Drawing.Point(13, 674);
            this.lblCurrentStep.Name = "label3";
            this.lblCurrentStep.Size = new System.Drawing.Size(43, 13);
            this.lblCurrentStep.TabIndex = 5;
            this.lblCurrentStep.Text = "label3";
            // 
            // button2
            // 
            this.btnSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSettings.Location = new System.Drawing.Point(13, 502);
            this.btnSettings.Name = "button2";
            this.btnSettings.Size = new System.Drawing.Size(177, 74);
            this.btnSettings.TabIndex = 8;
            this.btnSettings.Text = "Import Project && Settings and Review Export Naming Formats";
            this.btnSettings.UseVisualStyleBackColor = true;
            this.btnSettings.Click += new System.EventHandler( this.btnSettings_Click );
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.Location = new System.Drawing.Point(240, 490);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(80, 13);
            this.label15.TabIndex = 10;
            this.label15.Text = "Glue Project :";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.Location = new System.Drawing.Point(240, 546);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(130, 13);
            this.label16.TabIndex = 11;
            this.label16.Text = "Glue Folder Merged :";
            // 
            // lblGlueProjectName
            // 
            this.lblGlueProjectName.AutoSize = true;
            this.lblGlueProjectName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGlueProjectName.Location = new System.Drawing.Point(463, 490);
            this.lblGlueProjectName.Name = "lblGlueProjectName";
            this.lblGlueProjectName.Size = new System.Drawing.Size(76, 13);
            this.lblGlueProjectName.TabIndex = 12;
            this.lblGlueProjectName.Text = "lblGlueProject";
            // 
            // lblGlue2DFolderName
            // 
            this.lblGlue2DFolderName.AutoSize = true;
            this.lblGlue2DFolderName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGlue2DFolderName.Location = new System.Drawing.Point(463, 545);
            this.lblGlue2DFolderName.Name = "lblGlue2DFolderName";
            this.lblGlue2DFolderName.Size = new System.Drawing.Size(59, 13);
            this.lblGlue2DFolderName.TabIndex = 13;
            this.lblGlue2DFolderName.Text = "hello 5678";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(240, 574);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(130, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "Glue 3D Folder Name :";
            // 
            // lblGlue3DFolderName
            // 
            this.lblGlue3DFolderName.AutoSize = true;
            this.lblGlue3DFolderName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGlue3DFolderName.Location = new System.Drawing.Point(463, 573);
            this.lblGlue3DFolderName.Name = "lblGlue3DFolderName";
            this.lblGlue3DFolderName.Size = new System.Drawing.Size(59, 13);
            this.lblGlue3DFolderName.TabIndex = 15;
            this.lblGlue3DFolderName.Text = "hello 1234";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.Location = new System.Drawing.Point(13, 610);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(175, 13);
            this.label17.TabIndex = 16;
            this.label17.Text = "Predefined Export Options :";
            // 
            // cbPredefExpOptions
            // 
            this.cbPredefExpOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPredefExpOptions.FormattingEnabled = true;
            this.cbPredefExpOptions.Location = new System.Drawing.Point(310, 610);
            this.cbPredefExpOptions.Name = "cbPredefExpOptions";
            this.cbPredefExpOptions.Size = new System.Drawing.Size(283, 21);
            this.cbPredefExpOptions.TabIndex = 17;
            this.cbPredefExpOptions.SelectedIndexChanged += new System.EventHandler( this.combPredefExpOptions_SelectedIndexChanged );
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label27.Location = new System.Drawing.Point(56, 60);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(363, 13);
            this.label27.TabIndex = 19;
            this.label27.Text = "To Merge, assign appropriate 3D & 2D views for , then Convert and Merge";
            // 
            // lblFolderMerged
            // 
            this.lblFolderMerged.AutoSize = true;
            this.lblFolderMerged.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFolderMerged.Location = new System.Drawing.Point(463, 519);
            this.lblFolderMerged.Name = "lblFolderMerged2";
            this.lblFolderMerged.Size = new System.Drawing.Size(85, 13);
            this.lblFolderMerged.TabIndex = 21;
            this.lblFolderMerged.Text = "lblFolderMerged";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label30.Location = new System.Drawing.Point(240, 518);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(155, 13);
            this.label30.TabIndex = 20;
            this.label30.Text = "Glue 2D Folder Name Merged :";
            // 
            // btnImportGLUEProject
            // 
            this.btnImportGLUEProject.Location = new System.Drawing.Point(617, 610);
            this.btnImportGLUEProject.Name = "btnImportGLUEProject";
            this.btnImportGLUEProject.Size = new System.Drawing.Size(75, 28);
            this.btnImportGLUEProject.TabIndex = 22;
            this.btnImportGLUEProject.Text = "Import Project";
            this.btnImportGLUEProject.UseVisualStyleBackColor = true;
            this.btnImportGLUEProject.Click += new System.EventHandler( this.btnImportGLUEProject_Click );
            // 
            // button1
            // 
            this.btnReset.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReset.Location = new System.Drawing.Point(778, 699);
            this.btnReset.Name = "button1";
            this.btnReset.Size = new System.Drawing.Size(133, 38);
            this.btnReset.TabIndex = 23;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            this.btnHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHelp.Location = new System.Drawing.Point(930, 699);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(133, 38);
            this.btnHelp.TabIndex = 24;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler( this.btnHelp_Click );
            // 
            // pgBanner
            // 
            this.pgBanner.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pgBanner.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pgBanner.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.ErrorImage")));
            this.pgBanner.Location = new System.Drawing.Point(17, 50);
            this.pgBanner.Name = "pictureBox1";
            this.pgBanner.Size = new System.Drawing.Size(32, 32);
            this.pgBanner.TabIndex = 25;
            this.pgBanner.TabStop = false;
            // 
            // talneliaBanner
            // 
            this.talneliaBanner.AutoSize = true;
            this.talneliaBanner.Location = new System.Drawing.Point(0, 0);
            this.talneliaBanner.Margin = new System.Windows.Forms.Padding(2);
            this.talneliaBanner.Name = "talneliaBanner";
            this.talneliaBanner.Size = new System.Drawing.Size(1153, 25);
            this.talneliaBanner.TabIndex = 26;            
            // 
            // FormGlue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1153, 756);
            this.Controls.Add(this.talneliaBanner);
            this.Controls.Add(this.pgBanner);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnImportGLUEProject);
            this.Controls.Add(this.lblFolderMerged);
            this.Controls.Add(this.label30);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.cbPredefExpOptions);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.lblGlue3DFolderName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblGlue2DFolderName);
            this.Controls.Add(this.lblGlueProjectName);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.lblCurrentStep);
            this.Controls.Add(this.btnConvertAndMerge);
            this.Controls.Add(this.dgViews);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormGlue";
            this.Text = "Level Up";
            this.Resize += new System.EventHandler( this.FormGlue_ResizeGrid );
            ((System.ComponentModel.ISupportInitialize)(this.dgViews)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgBanner)).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        /// <summary>
        /// The designer builds seven columns in this order: the hidden Select check box, name,
        /// elevation, 3D view, plan view, the text column that GridColumns calls ViewCode (headed
        /// Comments), and a read-only Status column. GridColumns and the saved width list depend on
        /// this order.
        /// </summary>
        private System.Windows.Forms.DataGridView dgViews;
        private System.Windows.Forms.Button btnConvertAndMerge;
        private System.Windows.Forms.Label lblCurrentStep;
        private System.Windows.Forms.Button btnSettings;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label lblGlueProjectName;
        private System.Windows.Forms.Label lblGlue2DFolderName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblGlue3DFolderName;
        private System.Windows.Forms.Label label17;
        /// <summary>
        /// Its style is DropDownList, so Text is always one of the loaded option names, or empty
        /// when none exist.
        /// </summary>
        private System.Windows.Forms.ComboBox cbPredefExpOptions;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label lblFolderMerged;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Button btnImportGLUEProject;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColViewSelectCheckBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColViewName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColViewLevel;
        private System.Windows.Forms.DataGridViewComboBoxColumn Col3D;
        private System.Windows.Forms.DataGridViewComboBoxColumn Col2D;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColComments;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.PictureBox pgBanner;
        private Talnelia.Controls.TalneliaBanner talneliaBanner;

        #endregion
        #endregion

        #endregion
        #endregion

        /// <summary>
        /// Lets the user pick a project through ClassUtility.SelectProject and opens the DWG import
        /// dialog with it. An empty result opens nothing.
        /// </summary>
        private void btnImportGLUEProject_Click(object? sender, EventArgs e)
        {
            string s = ClassUtility.SelectProject();
            if ( s.Length > 0 )
            {
                FormImportDwgOptions dlg = new FormImportDwgOptions( _commandData, s );
                if ( dlg.ShowDialog() == DialogResult.OK )
                {
                    // Reloads the export options after a successful import, so that new options
                    // appear and the first one is selected again.
                    MyPopulatePredefinedExportOptions();
                }
            }
        }

        private void combPredefExpOptions_SelectedIndexChanged(object? sender, EventArgs e)
        {

        }

        private void btnHelp_Click(object? sender, EventArgs e)
        {
            // Starts a process with the vl0007 resource string as its target.
            System.Diagnostics.Process.Start( Properties.Resources.vl0007 );
        }
    }
}

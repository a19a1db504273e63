/*
 * Shows Revit levels in a grid where the user picks, per level, which floor plan, ceiling plan and
 * 3D views to create, the level that bounds each view from above, and one view template per view
 * kind. The constructor fills the grid from ClassMain's levels; Form_Shown then restores earlier
 * choices from the selection list passed in, and EvaluateComboBoxValues writes the grid back into
 * that same list before the form closes to pick a box. Create Views validates the choices, then
 * CreateViews walks the level rows, asks ClassMain to build each view, applies GraphicOverride to
 * all of them and closes. ExitCommand tells the caller whether the form just closed or wants a box
 * picked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Architecture;

using RestSharp;
using System.Web.Script.Serialization;
using System.Diagnostics;
using Talnelia;
using A = Talnelia.A;

namespace Talnelia.Revit.LevelUp
{
    public partial class FormMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Values are grid column indexes matching the designer's column order; columns 0 and 1
        /// hold the level name and height.
        /// </summary>
        enum ColumnLevelSelection
        {
            PlanView = 2,
            CeilingView = 3,
            View3D = 4,
            ElevationLevel = 5
        }

        const int FirstViewColumn = 2;
        const int ColumnForOptions = 0;

        /// <summary>
        /// Counts rows 0 and 2 only; with the separator row, level rows actually start at grid row
        /// 3, and selection-list index k maps to grid row k + 2.
        /// </summary>
        const int StandardRowCount = 2;
        const int NumberOfColumns = 6;

        private ExternalCommandData mCommandData;
        private ClassMain mainFunction;

        FormCustomizeViewNaming formCustomizeViewNaming;
        public ExitCommand ExitCommand;

        /// <summary>
        /// The caller's list object itself, so writes made by EvaluateComboBoxValues are seen by
        /// whoever passed it in. Index 0 matches the select-all row, and index i + 1 matches
        /// levels[i].
        /// </summary>
        List<ViewCreationSelectionForOneLevel> lastUsedViewCreationSelection;

        /// <summary>
        /// Read by SetDefaultStateForm to fill row 0; null marks a template cell red, and
        /// InvalidElementId shows the "select template" label.
        /// </summary>
        ElementId planViewTemplateId = null;
        ElementId ceilingViewTemplateId = null;
        ElementId view3DTemplateId = null;

        /// <summary>
        /// False until Form_Shown has run; StoreDefaultCellBackColor only captures the colour while
        /// it is still false.
        /// </summary>
        bool formLoaded = false;

        /// <summary>
        /// Used to undo the red marker that SetTemplateCell puts on a template cell once a template
        /// is picked.
        /// </summary>
        System.Drawing.Color defaultCellBackColor;

        /// <summary>
        /// Lowers a 3D view's bottom below its level and raises its top above the top level. For
        /// example, levels at 12 and 24 give a range of 11.5 to 24.5.
        /// </summary>
        const double elevationOffset = 0.5;

        /// <summary>
        /// Added instead of elevationOffset when a row's top level is the level itself, so the 3D
        /// range still has height (12 becomes 22).
        /// </summary>
        const double offsetHeight = 10;

        /// <summary>
        /// Same order as the level rows; SetTemplateValuesFromLastRun and the combo boxes index
        /// into it.
        /// </summary>
        List<LevelWrapper> levels = null;

        string prefix = "";
        string contractorAbbreviation = "";

        /// <summary>
        /// Set from outside through SetPickedBox; passed to every view ClassMain creates and
        /// required before 3D views are made.
        /// </summary>
        Autodesk.Revit.UI.Selection.PickedBox pickedBox = null;

        /// <summary>
        /// Main form
        /// </summary>
        public FormMain(ExternalCommandData commandData, ref List<ViewCreationSelectionForOneLevel> viewSelection, ref ElementId planViewTemplateId, ref ElementId ceilingViewTemplateId, ref ElementId view3DTemplateId)
        {
            formLoaded = false;

            mCommandData = commandData;

            // save variables for later use
            lastUsedViewCreationSelection = viewSelection;
            // The template fields start as null here, so SetDefaultStateForm marks all three
            // template cells red until a template is picked.
            this.planViewTemplateId = null;
            this.ceilingViewTemplateId = null;
            this.view3DTemplateId = null;

            // use the external command's middleware
            mainFunction = new ClassMain(mCommandData);

            // Must run before the grid is filled, because the designer creates dataGridView1 and
            // its columns.
            InitializeComponent();
            Shown += new EventHandler(Form_Shown);

            // The standard rows and then the level rows must be added in this order; every
            // hard-coded row index in the form assumes it.
            dataGridView1.Rows.Clear();
            var allLevels = mainFunction.GetAllLevels();
            levels = GetLevelWrappers(allLevels);

            AddStandardRow();
            AddStandardHeader();
            AddStandardFooter();
            PopulateDataGridViewAndComboBoxes(allLevels, levels);

            this.Resize += FormMain_Resize;
        }

        void FormMain_Resize(object sender, EventArgs e)
        {
            UpdateWindowSize();
        }

        /// <summary>
        /// Keeps the banner as wide as the client area minus deficit pixels.
        /// </summary>
        void UpdateWindowSize(int deficit =0)
        {
            banner1.Width = ClientSize.Width - deficit;
        }

        /// <summary>
        /// Work that needs the filled grid and a visible window, done once when the form first
        /// appears.
        /// </summary>
        void Form_Shown(Object sender, EventArgs e)
        {
            // Must exist before UpdateWindowNamingConvention reads its prefix, and before the
            // Customize View Naming button can open it.
            formCustomizeViewNaming = new FormCustomizeViewNaming();
            UpdateWindowNamingConvention();

            // Default outcome; only button1_Click changes it to PickBox.
            ExitCommand = ExitCommand.Close;

            // Runs while formLoaded is still false and before SetDefaultStateForm can colour the
            // template cells red, so the stored colour is the untouched default.
            StoreDefaultCellBackColor();

            Icon = new System.Drawing.Icon(TheApp.GetEmbeddedStream("level-up_32"));

            // Colours the box-picking button and enables Create Views from the state the grid had
            // before the last-run values are restored.
            VisbilityButtonPicker();

            formLoaded = true;

            //  *** If any changes made please adjust both 
            SetTemplateValuesFromLastRun();
            // Filling row 2's check boxes first fires the select-all spread to every level row,
            // and the later level rows then overwrite it with their own stored values.
            SetDefaultStateForm();
            //  ***

            this.Update();

            // One pixel narrower than the client area on the first show; later resizes use the
            // full width.
            UpdateWindowSize(1);
        }

        /// <summary>
        /// Starts at 1 because the first level's combo box is empty. Level i sits in grid row i +
        /// 3, and its stored selection sits at list index i + 1.
        /// </summary>
        private void SetTemplateValuesFromLastRun()
        {
            int lastCounter = -1;

            for (int i = 1; i < levels.Count; i++)
            {
                if ((i + 3) < dataGridView1.Rows.Count)
                {
                    lastCounter = GetLastUsedTopLevelIndex(i+1);
                    // With no stored top level, the level just before this one is chosen, which is
                    // the last item in its combo box. For example, i = 2 gives levels[1].
                    if (lastCounter == -1)
                        lastCounter = i - 1;

                    SetComboBoxValue(dataGridView1.Rows[i + 3].Cells[(int)ColumnLevelSelection.ElevationLevel], levels[lastCounter].TheLevel);
                }
            }
        }

        /// <summary>
        /// Returns the position in levels of the top level stored at targetRowIdx. It returns -1
        /// when the list is too short or the stored id matches no current level, for instance one
        /// deleted since the last run.
        /// </summary>
        int GetLastUsedTopLevelIndex(int targetRowIdx)
        {
            if (lastUsedViewCreationSelection != null &&
                lastUsedViewCreationSelection.Count > targetRowIdx)
            {
                ViewCreationSelectionForOneLevel lastUsedViewCreationForOneLevel = lastUsedViewCreationSelection[targetRowIdx];
                ElementId topLevel = lastUsedViewCreationForOneLevel.TopLevelId;
                for (int i = 0; i < levels.Count; i++)
                {
                    if (levels[i].TheLevel.Id == topLevel)
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Green means a box has been picked and yellow means one is still needed.
        /// </summary>
        void VisbilityButtonPicker()
        {
            if (pickedBox != null)
            {
                button4.BackColor = System.Drawing.Color.Green;
                tooltip1.SetToolTip(button4, "");
            }
            else
            {
                button4.BackColor = System.Drawing.Color.Yellow;
                tooltip1.SetToolTip(button4, "Launch Preview");
            }

            // Create Views stays disabled until at least one view check box is ticked.
            btnUpdateCore.Enabled = IsReadyToCreateViews();
        }

        bool IsActiveViewPlan()
        {
            Document document = MyExtensions.GetActiveDocument(mCommandData);
            if (document != null)
            {
                if (document.ActiveView is ViewPlan)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the colour of row 0's Plan cell before any red marker is applied; later calls are
        /// ignored once formLoaded is true.
        /// </summary>
        void StoreDefaultCellBackColor()
        {
            if (!formLoaded)
            {
                if (dataGridView1.Rows != null && dataGridView1.Rows.Count > 0)
                {
                    if (dataGridView1.Rows[0].Cells.Count > (int)ColumnLevelSelection.PlanView)
                    {
                        defaultCellBackColor = dataGridView1.Rows[0].Cells[(int)ColumnLevelSelection.PlanView].Style.BackColor;
                    }
                }
            }
        }

        /// <summary>
        /// Row 0 gets the template names, row 1 is skipped, and row r from 2 on takes stored entry
        /// r - 2. Rows beyond the stored list keep their defaults, and the loop expects
        /// lastUsedViewCreationSelection to be non-null.
        /// </summary>
        void SetDefaultStateForm()
        {
            int rowIndex = 0;
            DataGridViewCheckBoxCell checkBoxCell = null;

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (rowIndex == 0)
                {
                    SetTemplateCell(row.Cells[(int)ColumnLevelSelection.PlanView], planViewTemplateId, false);
                    // Only the ceiling cell passes true, so its template is looked up among
                    // ceiling-plan templates.
                    SetTemplateCell(row.Cells[(int)ColumnLevelSelection.CeilingView], ceilingViewTemplateId, true);
                    SetTemplateCell(row.Cells[(int)ColumnLevelSelection.View3D], view3DTemplateId, false);
                }
                else if (rowIndex != 1 && rowIndex - 2 < lastUsedViewCreationSelection.Count)
                {
                    int selectionIndex = rowIndex - 2;

                    checkBoxCell = row.Cells[(int)ColumnLevelSelection.PlanView] as DataGridViewCheckBoxCell;
                    if (checkBoxCell != null)
                    {
                        checkBoxCell.Value = lastUsedViewCreationSelection[selectionIndex].PlanView;
                    }

                    checkBoxCell = row.Cells[(int)ColumnLevelSelection.CeilingView] as DataGridViewCheckBoxCell;
                    if (checkBoxCell != null)
                    {
                        checkBoxCell.Value = lastUsedViewCreationSelection[selectionIndex].CeilingView;
                    }

                    checkBoxCell = row.Cells[(int)ColumnLevelSelection.View3D] as DataGridViewCheckBoxCell;
                    if (checkBoxCell != null)
                    {
                        checkBoxCell.Value = lastUsedViewCreationSelection[selectionIndex].View3D;
                    }
                }

                rowIndex++;
            }
        }

        /// <summary>
        /// Lets a row with no top level chosen be stored as InvalidElementId instead of null.
        /// </summary>
        ElementId GetLevelIdOrInvalid(Level level)
        {
            if (level != null)
            {
                return level.Id;
            }
            return ElementId.InvalidElementId;
        }

        /// <summary>
        /// Copies the grid back into the shared state: template ids from row 0's Tags, and one
        /// ViewCreationSelectionForOneLevel per row from row 2 on, stored at rowIndex - 2. Existing
        /// entries are replaced and missing ones are appended, so the list lines up with
        /// SetDefaultStateForm on the next show.
        /// </summary>
        void EvaluateComboBoxValues()
        {
            int rowIndex = 0;
            ElementId topLevelId;

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (rowIndex == 0)
                {
                    planViewTemplateId = GetIdFromRowColumIndexCell(row.Cells[(int)ColumnLevelSelection.PlanView]);
                    ceilingViewTemplateId = GetIdFromRowColumIndexCell(row.Cells[(int)ColumnLevelSelection.CeilingView]);
                    view3DTemplateId = GetIdFromRowColumIndexCell(row.Cells[(int)ColumnLevelSelection.View3D]);
                }
                else if (rowIndex >= 2)
                {
                    // An empty combo box, as on the first level, gives no Level and so stores
                    // InvalidElementId.
                    topLevelId = GetLevelIdOrInvalid(EvaluateRowForComboBoxAndGetLevel(row.Cells[(int)ColumnLevelSelection.ElevationLevel]));

                    ViewCreationSelectionForOneLevel viewCreationSelection = new ViewCreationSelectionForOneLevel(
                        IsRowColumnChecked(row, ColumnLevelSelection.PlanView),
                        IsRowColumnChecked(row, ColumnLevelSelection.CeilingView),
                        IsRowColumnChecked(row, ColumnLevelSelection.View3D),
                        topLevelId);

                    if (rowIndex - 2 < lastUsedViewCreationSelection.Count)
                    {
                        lastUsedViewCreationSelection[rowIndex - 2] = viewCreationSelection;
                    }
                    else
                    {
                        lastUsedViewCreationSelection.Add(viewCreationSelection);
                    }
                }

                rowIndex++;
            }
        }

        public void SetPickedBox(Autodesk.Revit.UI.Selection.PickedBox pickedBox)
        {
            this.pickedBox = pickedBox;
        }

        private void buttonExportNavisworks_Click(object sender, EventArgs e)
        {
            Document document = GetActiveDocument();
            Units units = document.GetUnits();
            FormatOptions formatOptions = units.GetFormatOptions(UnitType.UT_Length);
            UnitSymbolType unitSymbol = formatOptions.UnitSymbol;

            ExportNavisworks();
            Close();
        }

        Document GetActiveDocument()
        {
            return MyExtensions.GetActiveDocument(mCommandData);
        }

        Document GetTemplateDocument()
        {
            return MyExtensions.GetActiveDocument(mCommandData);
        }

        /// <summary>
        /// Exports nothing unless FindNavisworksView finds a view and the Navisworks exporter is
        /// available.
        /// </summary>
        void ExportNavisworks()
        {
            Document document = GetActiveDocument();
            NavisworksExportOptions exportOptions = new NavisworksExportOptions();

            if (document != null)
            {
                View3D exportView = FindNavisworksView(document);
                if (exportView != null && OptionalFunctionalityUtils.IsNavisworksExporterAvailable())
                {
                    exportOptions.ExportScope = NavisworksExportScope.View;
                    exportOptions.ViewId = exportView.Id;
                    document.Export("", "", exportOptions);
                }
            }
        }

        View3D FindNavisworksView(Document document)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document).OfClass(typeof(View3D));

            foreach (View3D view3D in collector)
            {
                if (view3D != null && !view3D.IsTemplate)
                {
                    if (view3D.Name == "")
                    {
                        return view3D;
                    }
                }
            }

            return null;
        }

        private void buttonListViewTypes_Click(object sender, EventArgs e)
        {
            Document document = GetActiveDocument();
            LinkElementId linkElementId = null;
            document.Create.NewRoomTag(linkElementId, (UV)null, ElementId.InvalidElementId);
            BrowserOrganization.GetCurrentBrowserOrganizationForViews(document);

            IEnumerable<ViewFamilyType> floorPlanTypes = new FilteredElementCollector(document)
                .OfClass(typeof(ViewFamilyType))
                .Select(element => new { element, type = element as ViewFamilyType })
                .Where(item => item.type.ViewFamily == ViewFamily.FloorPlan)
                .Select(item => item.type);

            string name = "";
            string familyName = "";

            foreach (ViewFamilyType viewFamilyType in floorPlanTypes)
            {
                name = viewFamilyType.Name;
                familyName = viewFamilyType.FamilyName;
            }

            FilteredElementCollector families = new FilteredElementCollector(document).OfClass(typeof(Family));
            foreach (Element family in families)
            {
                if (family.Name.IndexOf("", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    name = family.Name;
                }
            }
        }

        /// <summary>
        /// The template id decides the cell's state. InvalidElementId shows the "select template"
        /// label, a real id shows that template's name with its id in Tag, and null only paints the
        /// cell red, which dataGridView1_CellPainting draws as a red inset.
        /// </summary>
        void SetTemplateCell(DataGridViewCell targetCell, ElementId templateId, bool viewTemplateForCeilingPlan)
        {
            if (templateId == ElementId.InvalidElementId)
            {
                targetCell.ToolTipText = Labels.SelectTemplateLabel;
                targetCell.Tag = ElementId.InvalidElementId;
                targetCell.Value = Labels.SelectTemplateLabel;
                targetCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            else if (templateId != null)
            {
                Autodesk.Revit.DB.View viewTemplate = GetViewTemplate<Autodesk.Revit.DB.View>(templateId, viewTemplateForCeilingPlan);
                targetCell.ToolTipText = viewTemplate.Name;
                targetCell.Tag = viewTemplate.Id;
                targetCell.Value = viewTemplate.Name;
                targetCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }
            else
            {
                targetCell.Style.BackColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Searches the templates ClassMain returns for the given id; it returns null when none
        /// matches.
        /// </summary>
        T GetViewTemplate<T>(ElementId templateId, bool viewTemplateForCeilingPlan) where T : Autodesk.Revit.DB.View
        {
            Document document = GetTemplateDocument();
            List<T> viewTemplates = mainFunction.GetViewTemplates<T>(document, viewTemplateForCeilingPlan);

            foreach (T viewTemplate in viewTemplates)
            {
                if (viewTemplate != null)
                {
                    if (viewTemplate.Id == templateId)
                    {
                        return viewTemplate;
                    }
                }
            }

            return default(T);
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetAllOptions(true);
        }

        /// <summary>
        /// Covers every row, including the select-all row; the fixed rows hold no check boxes in
        /// these columns, so the casts skip them.
        /// </summary>
        void SetAllOptions(bool checkOrUncheck)
        {
            DataGridViewCheckBoxCell checkBoxCell;

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.Cells != null && row.Cells.Count > 0)
                {
                    // The check boxes are in the view columns; other cells there are skipped.
                    for (int column = FirstViewColumn; column <= (int)ColumnLevelSelection.View3D; column++)
                    {
                        checkBoxCell = row.Cells[column] as DataGridViewCheckBoxCell;
                        if (checkBoxCell != null)
                        {
                            checkBoxCell.Value = checkOrUncheck;
                        }
                    }
                }
            }
        }

        private void clearAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetAllOptions(false);
        }

        /// <summary>
        /// A null value counts as unchecked; any non-bool value makes the cast throw.
        /// </summary>
        bool GetBoolValue(object value)
        {
            if (value != null)
                return (bool)value;
            else
                return false;
        }

        /// <summary>
        /// Keeps only rows whose first cell reads as checked, pairing the row's Level from its Tag
        /// with the state of column 2.
        /// </summary>
        List<LevelSelection> GetLevelSelections()
        {
            List<LevelSelection> levelSelections = new List<LevelSelection>();
            LevelSelection levelSelection = null;
            bool isChecked = false;

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.Cells != null && row.Cells.Count > 0)
                {
                    if (IsCellChecked(row.Cells[0]))
                    {
                        isChecked = IsCellChecked(row.Cells[2]);
                        levelSelection = new LevelSelection((Level)row.Tag, isChecked);
                        levelSelections.Add(levelSelection);
                    }
                }
            }

            return levelSelections;
        }

        bool IsCellChecked(DataGridViewCell cell)
        {
            return ClassUtility.GetGridViewCellBool(cell);
        }

        /// <summary>
        /// The three ids only collect the validation result; CreateViews reads the templates from
        /// row 0 again itself.
        /// </summary>
        private void btnUpdateCore_Click(object sender, EventArgs e)
        {
            ElementId planTemplateId = ElementId.InvalidElementId;
            ElementId ceilingTemplateId = ElementId.InvalidElementId;
            ElementId templateId3D = ElementId.InvalidElementId;

            if (ValidateTemplateSelections(ref planTemplateId, ref ceilingTemplateId, ref templateId3D))
                CreateViews();
        }

        /// <summary>
        /// A box is needed only when some row asks for a 3D view; with no 3D view ticked, a missing
        /// box is fine.
        /// </summary>
        bool IsPickedBoxValid()
        {
            if (AnyRowChecked(ColumnLevelSelection.View3D))
            {
                if (pickedBox == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The &amp;&amp; chain stops at the first view kind that is ticked but has no template id
        /// in its Tag. Any warning text is shown in FormPlanViewWarning, and views are created only
        /// if the user answers OK.
        /// </summary>
        bool ValidateTemplateSelections(ref ElementId planTemplateId, ref ElementId ceilingTemplateId, ref ElementId templateId3D)
        {
            string warningMessage = "";

            bool templatesSelected = TryGetTemplateId(ColumnLevelSelection.PlanView, ref planTemplateId)
                && TryGetTemplateId(ColumnLevelSelection.CeilingView, ref ceilingTemplateId)
                && TryGetTemplateId(ColumnLevelSelection.View3D, ref templateId3D);

            if (!templatesSelected)
            {
                warningMessage = "";
            }

            if (!IsPickedBoxValid())
            {
                if (warningMessage.Length > 0)
                {
                    warningMessage += "";
                }
                else
                {
                    warningMessage = "";
                }
                warningMessage += "";
            }

            if (warningMessage.Length > 0)
            {
                FormPlanViewWarning formPlanViewWarning = new FormPlanViewWarning("", warningMessage, "", "");
                return formPlanViewWarning.ShowDialog() == DialogResult.OK;
            }

            return true;
        }

        /// <summary>
        /// A view kind with nothing ticked always passes. Otherwise the Tag must be an ElementId,
        /// and InvalidElementId from "no template" still passes, while a cell that was never set
        /// (null Tag) fails.
        /// </summary>
        bool TryGetTemplateId(ColumnLevelSelection cls, ref ElementId templateId)
        {
            if (AnyRowChecked(cls))
            {
                templateId = GetIdFromRowColumIndexCell(cls);
                return templateId != null;
            }
            return true;
        }

        /// <summary>
        /// Includes the select-all row, whose check boxes are read the same way as the level rows.
        /// </summary>
        bool AnyRowChecked(ColumnLevelSelection cls)
        {
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (IsRowColumnChecked(row, cls))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null for the fixed rows, whose Tag is not a Level, so CreateViews can filter
        /// rows with it.
        /// </summary>
        T CastOrDefault<T>(object value)
        {
            if (value is T)
            {
                return (T)value;
            }
            return default(T);
        }

        /// <summary>
        /// Runs after validation has passed. For each level row it creates the ticked views in a
        /// fixed order, 3D, then ceiling, then floor plan, collects the views that were created,
        /// applies GraphicOverride to them and closes the form.
        /// </summary>
        void CreateViews()
        {
            ElementId floorPlanTypeId = mainFunction.ViewFamilyType(ViewFamily.FloorPlan);
            ElementId ceilingPlanTypeId = mainFunction.ViewFamilyType(ViewFamily.CeilingPlan);
            ElementId planTemplateId = GetIdFromRowColumIndexCell(ColumnLevelSelection.PlanView);
            ElementId ceilingTemplateId = GetIdFromRowColumIndexCell(ColumnLevelSelection.CeilingView);
            ElementId templateId3D = GetIdFromRowColumIndexCell(ColumnLevelSelection.View3D);

            mainFunction.UpdateViewNames();

            Level level;
            Level topLevel = null;
            // Filled by NewView3DLevelBased through ref and then passed to NewCeilingView, which
            // is why the 3D view is made first. A row without a 3D view passes on the value left
            // by an earlier row, or 0.
            double referenceElevation = 0;
            double viewRangeOffset = 4;

            mainFunction.Init();

            List<Autodesk.Revit.DB.View> createdViews = new List<Autodesk.Revit.DB.View>();

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if ((level = CastOrDefault<Level>(row.Tag)) != null)
                {
                    topLevel = EvaluateRowForComboBoxAndGetLevel(row.Cells[(int)ColumnLevelSelection.ElevationLevel]);
                    // No top level chosen means the row's own level bounds the views, which
                    // GetTopElevation turns into a +10 range.
                    if (topLevel == null)
                    {
                        topLevel = level;
                    }

                    if (IsRowColumnChecked(row, ColumnLevelSelection.View3D))
                    {
                        // The bottom is the level elevation minus 0.5. For example, level 12 with
                        // top level 24 gives a range from 11.5 to 24.5.
                        View3D view3D = mainFunction.NewView3DLevelBased(level.Name, pickedBox, level.Elevation - elevationOffset, GetTopElevation(level.Id, topLevel.Id, topLevel.Elevation), ref referenceElevation, templateId3D, level.Id, topLevel.Id);
                        if (view3D != null)
                        {
                            createdViews.Add(view3D);
                        }
                    }

                    if (IsRowColumnChecked(row, ColumnLevelSelection.CeilingView))
                    {
                        ViewPlan ceilingView = mainFunction.NewCeilingView(level.Name, level.Id, topLevel.Id, level.Elevation, referenceElevation, viewRangeOffset, ceilingPlanTypeId, ceilingTemplateId, pickedBox);
                        if (ceilingView != null)
                        {
                            createdViews.Add(ceilingView);
                        }
                    }

                    if (IsRowColumnChecked(row, ColumnLevelSelection.PlanView))
                    {
                        ViewPlan floorPlanView = mainFunction.NewFloorPlanView(level.Name, level.Id, topLevel.Id, level.Elevation, viewRangeOffset, floorPlanTypeId, planTemplateId, pickedBox);
                        if (floorPlanView != null)
                        {
                            createdViews.Add(floorPlanView);
                        }
                    }
                }
            }

            // Applied once to all created views; views that came back null were left out of the
            // list.
            mainFunction.GraphicOverride(createdViews);
            Close();
        }

        bool IsReadyToCreateViews()
        {
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (IsRowColumnChecked(row, ColumnLevelSelection.View3D) ||
                    IsRowColumnChecked(row, ColumnLevelSelection.CeilingView) ||
                    IsRowColumnChecked(row, ColumnLevelSelection.PlanView))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For example, the same level at 12 gives 22, while a different top level at 24 gives
        /// 24.5.
        /// </summary>
        double GetTopElevation(ElementId levelId, ElementId topLevelId, double topElevation)
        {
            if (levelId == topLevelId)
            {
                return topElevation + offsetHeight;
            }
            return topElevation + elevationOffset;
        }

        /// <summary>
        /// Rows with too few cells count as unchecked, so short rows cannot throw here.
        /// </summary>
        bool IsRowColumnChecked(DataGridViewRow row, ColumnLevelSelection cls)
        {
            if (row.Cells.Count > (int)cls)
            {
                return ClassUtility.GetGridViewCellBool(row.Cells[(int)cls]);
            }
            return false;
        }

        /// <summary>
        /// Commits a check box click at once so CellValueChanged fires on the click rather than
        /// when the cell loses focus.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // For Select All and Clear All
            if (e.RowIndex == 2) 
            {
                // A change in row 2 is pushed to every level row in the same view column; setting
                // a value in code, as SetDefaultStateForm does, triggers this too.
                switch (e.ColumnIndex)
                {
                    case (int)ColumnLevelSelection.PlanView:
                        SetGridViewCheckBoxes(dataGridView1, ColumnLevelSelection.PlanView, ClassUtility.GetGridViewCellBool(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex]));
                        break;
                    case (int)ColumnLevelSelection.CeilingView:
                        SetGridViewCheckBoxes(dataGridView1, ColumnLevelSelection.CeilingView, ClassUtility.GetGridViewCellBool(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex]));
                        break;
                    case (int)ColumnLevelSelection.View3D:
                        SetGridViewCheckBoxes(dataGridView1, ColumnLevelSelection.View3D, ClassUtility.GetGridViewCellBool(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex]));
                        break;
                }
            }

            // Any change in a view column, on any row, refreshes whether Create Views is enabled.
            if (e.RowIndex >= 0 && e.ColumnIndex >= (int)ColumnLevelSelection.PlanView && e.ColumnIndex <= (int)ColumnLevelSelection.View3D)
            {
                //Launch
                btnUpdateCore.Enabled = IsReadyToCreateViews();
            }     
        }

        /// <summary>
        /// Returns the cell only when the row reaches that column and the cell there is a combo
        /// box; otherwise it returns null.
        /// </summary>
        DataGridViewComboBoxCell EvaluateRowForComboBoxAndGetValue(DataGridViewRow dgvR, ColumnLevelSelection cls)
        {
            if (dgvR.Cells.Count > (int)cls)
            {
                if (dgvR.Cells[(int)cls] is DataGridViewComboBoxCell)
                {
                    return dgvR.Cells[(int)cls] as DataGridViewComboBoxCell;
                }
            }

            return null;
        }

        /// <summary>
        /// Row 0 holds button cells, so this returns InvalidElementId unless that cell is a combo
        /// box whose value is a View.
        /// </summary>
        ElementId GetValueFromRowColumIndexComboBoxForView(ColumnLevelSelection cls)
        {
            if (dataGridView1.Rows.Count > 0)
            {
                if (dataGridView1.Rows[0].Cells.Count > (int)cls)
                {
                    DataGridViewComboBoxCell gridViewComboBoxCell = dataGridView1.Rows[0].Cells[(int)cls] as DataGridViewComboBoxCell;
                    if (gridViewComboBoxCell != null)
                    {
                        if (gridViewComboBoxCell.Value is Autodesk.Revit.DB.View)
                        {
                            Autodesk.Revit.DB.View gridViewComboBoxCellValue = gridViewComboBoxCell.Value as Autodesk.Revit.DB.View;
                            return gridViewComboBoxCellValue == null ? ElementId.InvalidElementId : gridViewComboBoxCellValue.Id;
                        }
                    }
                }
            }

            return ElementId.InvalidElementId;
        }

        /// <summary>
        /// Reads the template id from row 0's Tag. An empty grid gives InvalidElementId, and a Tag
        /// that is not an ElementId gives null.
        /// </summary>
        ElementId GetIdFromRowColumIndexCell(ColumnLevelSelection cls)
        {
            if (dataGridView1.Rows.Count > 0)
            {
                if (dataGridView1.Rows[0].Cells.Count > (int)cls)
                {
                    return GetIdFromRowColumIndexCell(dataGridView1.Rows[0].Cells[(int)cls]);
                }
            }
            return ElementId.InvalidElementId;
        }

        ElementId GetIdFromRowColumIndexCell(DataGridViewCell targetCell)
        {
            if (targetCell != null)
            {
                // tags are used for ID
                return targetCell.Tag as ElementId;
            }

            return null;
        }

        /// <summary>
        /// Uses the first checked item only; no checked item gives InvalidElementId.
        /// </summary>
        ElementId ConvertToId(CheckedListBox targetCheckedListBox)
        {
            NameAndIdForList checkedItem = GetCheckedBoxItem(targetCheckedListBox);
            return checkedItem == null ? ElementId.InvalidElementId : checkedItem.Id;
        }

        NameAndIdForList GetCheckedBoxItem(CheckedListBox targetCheckedListBox)
        {
            for (int i = 0; i < targetCheckedListBox.Items.Count; i++)
            {
                if (targetCheckedListBox.GetItemChecked(i))
                {
                    return targetCheckedListBox.Items[i] as NameAndIdForList;
                }
            }

            return null;
        }

        /// <summary>
        /// Passes the prefix and contractor type to ClassMain, so view names made by CreateViews
        /// follow the latest choice; only the prefix appears in label12.
        /// </summary>
        void UpdateWindowNamingConvention()
        {
            // Update these values so that later can be used
            prefix = formCustomizeViewNaming.Prefix;
            contractorAbbreviation = formCustomizeViewNaming.ContractorTypeSelected;      

            label12.Text = String.Format("Select from pre-determined templates or click {0} to customize.", prefix, contractorAbbreviation != "" ? contractorAbbreviation : "");

            mainFunction.UpdateViewNamingConvention(prefix, contractorAbbreviation);
        }


        /// <summary>
        /// Cancelling the naming dialog leaves the earlier naming values in place.
        /// </summary>
        private void customizeViewNamingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (formCustomizeViewNaming.ShowDialog() == DialogResult.OK)
            {
                UpdateWindowNamingConvention();
            }
        }

        public double elevationOffset2_3rd { get; set; }

        /// <summary>
        /// Unchecks every item except checkAgainst, so at most that one stays checked.
        /// </summary>
        void UncheckOtherRows(int checkAgainst, CheckedListBox targetCheckedListBox)
        {
            for (int i = 0; i < targetCheckedListBox.Items.Count; i++)
            {
                if (i != checkAgainst)
                {
                    targetCheckedListBox.SetItemChecked(i, false);
                }
            }
        }

        #region Vis button picker

        /// <summary>
        /// Without a handler, DataGridView shows its own error dialog for cell errors such as combo
        /// box values it cannot match.
        /// </summary>
        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Do nothing but helps to suppress errors
        }

        /// <summary>
        /// Trigger the external call
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Needs an active plan view, where the box will be picked; the grid is saved first so
            // the next form can restore it.
            if (EnsureActivePlanView())
            {
                EvaluateComboBoxValues();

                // Tells the caller to pick a box and then open the form again, instead of ending
                // the command.
                this.ExitCommand = ExitCommand.PickBox;
                Close();
            }
        }

        /// <summary>
        /// Returns true if a plan view is already active, or after switching to the first floor
        /// plan ClassMain returns. With no floor plan it shows a message and returns false; with no
        /// active UI document it returns false.
        /// </summary>
        bool EnsureActivePlanView()
        {
            if (mCommandData.Application.ActiveUIDocument != null)
            {
                if (mCommandData.Application.ActiveUIDocument.ActiveView is Autodesk.Revit.DB.ViewPlan)
                {
                    return true;
                }
                else
                {
                    List<Autodesk.Revit.DB.ViewPlan> viewPlans = mainFunction.GetViews<Autodesk.Revit.DB.ViewPlan>(false, ViewPlanTypeToRetrieve.Floor);

                    if (viewPlans.Count > 0)
                    {
                        mCommandData.Application.ActiveUIDocument.ActiveView = viewPlans[0];
                        return true;
                    }
                    else
                    {
                        TaskDialog.Show(A.StringConstants.APP_TITLE, Labels.NoPlanViewMessage);
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only the template buttons in row 0 react to a click; ceiling plans ask for ceiling-plan
        /// templates.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == 0) // Top row
            {
                switch (e.ColumnIndex)
                {
                    case (int)ColumnLevelSelection.PlanView:
                        SelectTemplateForViews<ViewPlan>(dataGridView1.Rows[0].Cells[(int) ColumnLevelSelection.PlanView]);
                        break;

                    case (int)ColumnLevelSelection.CeilingView:
                        SelectTemplateForViews<ViewPlan>(dataGridView1.Rows[0].Cells[(int)ColumnLevelSelection.CeilingView], true);
                        break;

                    case (int)ColumnLevelSelection.View3D:
                        SelectTemplateForViews<View3D>(dataGridView1.Rows[0].Cells[(int)ColumnLevelSelection.View3D]);
                        break;
                }
            }
        }

        ElementId ConvertTagToElementId(object value)
        {
            return value as ElementId;
        }

        /// <summary>
        /// The picker opens with the cell's current template id. OK writes the chosen template into
        /// the cell, or the "select template" label with InvalidElementId if none is chosen, and
        /// returns true. Cancel leaves the cell as it was and returns false.
        /// </summary>
        bool SelectTemplateForViews<T>(DataGridViewCell targetCell, bool viewTemplateForCeilingPlan = false)
        {
            FormSelectViewTemplate formSelectViewTemplate = new FormSelectViewTemplate(typeof(T), mainFunction, mCommandData, ConvertTagToElementId(targetCell.Tag), viewTemplateForCeilingPlan);
            formSelectViewTemplate.StartPosition = FormStartPosition.CenterParent;
            if (formSelectViewTemplate.ShowDialog() == DialogResult.OK)
            {
                Autodesk.Revit.DB.View selectedViewTemplate = formSelectViewTemplate.SelectedViewTemplate();
                formSelectViewTemplate.Dispose();
                if (selectedViewTemplate != null)
                {
                    targetCell.ToolTipText = selectedViewTemplate.Name;
                    targetCell.Tag = selectedViewTemplate.Id;
                    targetCell.Value = selectedViewTemplate.Name;
                    targetCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                }
                else
                {
                    targetCell.ToolTipText = Labels.SelectTemplateLabel;
                    targetCell.Tag = ElementId.InvalidElementId;
                    targetCell.Value = Labels.SelectTemplateLabel;
                    targetCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                // Clears any red marker SetTemplateCell put on the cell.
                targetCell.Style.BackColor = defaultCellBackColor;
                return true;
            }
            formSelectViewTemplate.Dispose();
            return false;
        }

        ElementId GetElementIdFromFormSelectViewTemplate(Autodesk.Revit.DB.View sourceViewTemplate)
        {
            return sourceViewTemplate == null ? ElementId.InvalidElementId : sourceViewTemplate.Id;
        }

        #endregion Vis button picker

        /// <summary>
        /// The designer gives this button DialogResult.Cancel, so the click also closes the form
        /// when it is shown as a dialog.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            this.ExitCommand = ExitCommand.Close;
        }

        /// <summary>
        /// Draws only red template cells in row 0, as a red rectangle inset by one pixel. Setting
        /// Handled skips default painting, so the cell shows no text.
        /// </summary>
        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == 0 && e.ColumnIndex >= (int)ColumnLevelSelection.PlanView && e.ColumnIndex <= (int)ColumnLevelSelection.View3D && e.CellStyle.BackColor == System.Drawing.Color.Red)
            {
                e.PaintBackground(e.ClipBounds, true);
                SolidBrush backBrush = new SolidBrush(e.CellStyle.BackColor);
                e.Graphics.FillRectangle(backBrush, e.CellBounds.X + 1, e.CellBounds.Y + 1, e.CellBounds.Width - 2, e.CellBounds.Height - 2);
                backBrush.Dispose();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the address through the shell's default handler.
        /// </summary>
        private void linkLabel1_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://support.example/feedback");
        }

        private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {

        }

        private void Form_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Returns the selected Level, or null when the cell is not a combo box or nothing is
        /// selected.
        /// </summary>
        Level EvaluateRowForComboBoxAndGetLevel(object cell)
        {
            // Only a Level value counts; a wrapper value, as left by combo boxes with an empty
            // ValueMember, gives null.
            if (cell != null && cell is DataGridViewComboBoxCell)
            {
                DataGridViewComboBoxCell comboBoxCell = cell as DataGridViewComboBoxCell;
                if (comboBoxCell != null && comboBoxCell.Value != null && comboBoxCell.Value is Level)
                {
                    return comboBoxCell.Value as Level;
                }
            }

            return null;
        }

        /// <summary>
        /// Commits each edit as soon as it starts, so combo box choices and check box ticks raise
        /// CellValueChanged at once.
        /// </summary>
        private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridView1.IsCurrentCellDirty)
            {
                dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
    }
}

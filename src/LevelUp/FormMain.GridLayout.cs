/*
 * Builds the rows of the level grid and fills its combo boxes. The constructor in FormMain calls
 * AddStandardRow, AddStandardHeader and AddStandardFooter, then PopulateDataGridViewAndComboBoxes,
 * and the grid's rows follow that order. Row 0 holds template buttons for the three view kinds,
 * row 1 is an empty read-only separator, and row 2 holds the select-all check boxes. From row 3 on
 * there is one row per level, tagged with its Level. Each level row's combo box lists the wrappers
 * that come before it in the shared levels list, so row index, levels index and stored selection
 * index all move in step.
 */
#region Namespaces
using System;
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
using Talnelia;
using A = Talnelia.A;

#endregion // Namespaces

namespace Talnelia.Revit.LevelUp
{
    public partial class FormMain
    {
        #region DataGridViewUI Layout
        /// <summary>
        /// Must run first on an empty grid, because it marks cells of Rows[0] read-only; FormMain
        /// reads template ids from the Tags of this row's cells 2 to 4.
        /// </summary>
        void AddStandardRow()
        {
            // The row carries six cells, one per designer column, so indexes from
            // ColumnLevelSelection line up with them.
            DataGridViewRow row1 = new DataGridViewRow();

            DataGridViewTextBoxCell cell0 = new DataGridViewTextBoxCell();
            cell0.Value = Labels.SelectLevelLabel;
            cell0.Style.ForeColor = System.Drawing.Color.Red;
            cell0.Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 11, System.Drawing.FontStyle.Bold);

            row1.Cells.Add(cell0);
            row1.Height = 35;

            //Level Height
            DataGridViewTextBoxCell cell1 = new DataGridViewTextBoxCell();
            cell1.Value = "";
            row1.Cells.Add(cell1);

            // Template button (PlanView)
            DataGridViewButtonCell cellRowHeaderA = new DataGridViewButtonCell();
            cellRowHeaderA.ToolTipText = Labels.SelectAllSelectTemplateOptionLabel;
            cellRowHeaderA.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            row1.Cells.Add(cellRowHeaderA);

            // Template button (CeilingView)
            DataGridViewButtonCell cellRowHeaderB = new DataGridViewButtonCell();
            cellRowHeaderB.ToolTipText = Labels.SelectAllSelectTemplateOptionLabel;
            cellRowHeaderB.Style.Alignment = DataGridViewContentAlignment.MiddleLeft; 
            row1.Cells.Add(cellRowHeaderB);

            // Template button (3D View)
            DataGridViewButtonCell cellRowHeaderC = new DataGridViewButtonCell();
            cellRowHeaderC.ToolTipText = Labels.SelectAllSelectTemplateOptionLabel;
            cellRowHeaderC.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            row1.Cells.Add(cellRowHeaderC);

            DataGridViewTextBoxCell cell6 = new DataGridViewTextBoxCell();
            cell6.Value = "";
            row1.Cells.Add(cell6);

            dataGridView1.Rows.Add(row1);

            // Hard-coded row 0 is right only because this row is the first row added.
            dataGridView1.Rows[0].Cells[0].ReadOnly = true;
            dataGridView1.Rows[0].Cells[1].ReadOnly = true;
            dataGridView1.Rows[0].Cells[(int)ColumnLevelSelection.ElevationLevel].ReadOnly = true;
        }

        /// <summary>
        /// Works on dataGridView1 directly and starts at row 3, so the template row, the separator
        /// and the select-all row itself keep their values.
        /// </summary>
        void SetGridViewCheckBoxes(DataGridView targetDataGridView, ColumnLevelSelection targetColumnIndex, bool checkOrUncheck)
        {
            for (int rowIndex = 3; rowIndex < dataGridView1.Rows.Count; rowIndex++)
            {
                // Rows with fewer than five cells have no 3D column and are skipped.
                if (dataGridView1.Rows[rowIndex].Cells == null || dataGridView1.Rows[rowIndex].Cells.Count < (int)ColumnLevelSelection.View3D + 1)
                    continue;
                // Only the Plan, Ceiling and 3D columns (2 to 4) are changed; any other column
                // index leaves every row untouched.
                if ((int)targetColumnIndex >= FirstViewColumn && (int)targetColumnIndex <= (int)ColumnLevelSelection.View3D)
                {
                    DataGridViewCheckBoxCell checkBoxCell = dataGridView1.Rows[rowIndex].Cells[(int)targetColumnIndex] as DataGridViewCheckBoxCell;
                    if (checkBoxCell != null)
                    {
                        checkBoxCell.Value = checkOrUncheck;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless the cell is a combo box and the level is non-null. The value is a
        /// Level, which matches items whose ValueMember is TheLevel, as set by the ref overload of
        /// PopulateLevelsWithinComboBox.
        /// </summary>
        void SetComboBoxValue(object cellTarget, Level levelTarget)
        {
            if (cellTarget != null && cellTarget is DataGridViewComboBoxCell)
            {
                DataGridViewComboBoxCell cellTargetTyped = cellTarget as DataGridViewComboBoxCell;
                if (cellTargetTyped != null && levelTarget != null)
                {
                    cellTargetTyped.Value = levelTarget;
                }
            }
        }

        /// <summary>
        /// Wraps each level in the order given, so levels[i] matches the i-th level row (grid row i
        /// + 3).
        /// </summary>
        List<LevelWrapper> GetLevelWrappers(IOrderedEnumerable<Level> allLevels)
        {
            List<LevelWrapper> levelWrappers = new List<LevelWrapper>();
            foreach (Level level in allLevels)
            {
                levelWrappers.Add(new LevelWrapper(level));
            }
            return levelWrappers;
        }

        /// <summary>
        /// Inclusive bound: lastIndex 2 gives fresh wrappers for levels 0, 1 and 2. With an empty
        /// ValueMember, the cell's value is the wrapper itself rather than its Level.
        /// </summary>
        void PopulateLevelsUpToIndex(int lastIndex, DataGridViewComboBoxCell comboBoxCell)
        {
            List<LevelWrapper> levelsForComboBox = new List<LevelWrapper>();
            for (int i = 0; i <= lastIndex; i++)
            {
                levelsForComboBox.Add(new LevelWrapper(levels[i].TheLevel));
            }

            if (comboBoxCell != null)
            {
                comboBoxCell.DataSource = levelsForComboBox;
                comboBoxCell.DisplayMember = "";
                comboBoxCell.ValueMember = "";
            }
        }

        /// <summary>
        /// Lists only the levels before levelIndex: 0 gives an empty list, and 3 gives levels 0, 1
        /// and 2. ValueMember TheLevel makes the cell value a Level, which
        /// EvaluateRowForComboBoxAndGetLevel expects.
        /// </summary>
        void PopulateLevelsWithinComboBox(int levelIndex, ref DataGridViewComboBoxCell comboBoxCell)
        {
            List<LevelWrapper> levelsForComboBox = new List<LevelWrapper>();
            for (int i = 0; i <= levelIndex - 1; i++)
            {
                levelsForComboBox.Add(new LevelWrapper(levels[i].TheLevel));
            }

            if (comboBoxCell != null)
            {
                comboBoxCell.DataSource = levelsForComboBox;
                comboBoxCell.DisplayMember = "";
                comboBoxCell.ValueMember = "TheLevel";
            }
        }

        /// <summary>
        /// Takes the first levelCount wrappers from the shared list (GetRange copies references, so
        /// the wrappers are shared) and selects the last of them; for example, 3 selects levels[2].
        /// A count of 0 leaves a null DataSource and no value, and a count above levels.Count makes
        /// GetRange throw.
        /// </summary>
        void PopulateLevelsWithinComboBox(int levelCount, object targetCell)
        {
            List<LevelWrapper> levelsForComboBox = null;
            if (levelCount > 0)
            {
                levelsForComboBox = levels.GetRange(0, levelCount);
            }

            if (targetCell != null && targetCell is DataGridViewComboBoxCell)
            {
                DataGridViewComboBoxCell comboBoxCell = targetCell as DataGridViewComboBoxCell;
                comboBoxCell.DataSource = levelsForComboBox;
                comboBoxCell.DisplayMember = "";
                comboBoxCell.ValueMember = "";
                if (levelsForComboBox != null)
                {
                    comboBoxCell.Value = levelsForComboBox[levelsForComboBox.Count - 1];
                }
            }
        }

        /// <summary>
        /// Populate the grid view
        /// </summary>
        internal void PopulateDataGridViewAndComboBoxes(IOrderedEnumerable<Level> list, List<LevelWrapper> listLevelsFound)
        {
            if (list != null)
            {
                // Starting at StandardRowCount makes rowIndex - StandardRowCount the zero-based
                // position of the level, which sets how many earlier levels its combo box lists.
                int rowIndex = StandardRowCount;

                foreach (Level levelItem in list)
                {
                    DataGridViewRow row2 = new DataGridViewRow();

                    //Level Name
                    DataGridViewTextBoxCell cell0 = new DataGridViewTextBoxCell();
                    cell0.Value = String.Format("{0}", levelItem.Name);

                    row2.Cells.Add(cell0);

                    //Level Height
                    DataGridViewTextBoxCell cell1x = new DataGridViewTextBoxCell();
                    // For example, 1234.5 shows as "1,234.5" and 10 as "10.0", with at most four
                    // decimals.
                    cell1x.Value = levelItem.Elevation.ToString("#,0.0###");
                    row2.Cells.Add(cell1x);

                    //Plan View
                    DataGridViewCheckBoxCell cell1a = new DataGridViewCheckBoxCell();
                    cell1a.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    row2.Cells.Add(cell1a);

                    //Ceiling View
                    DataGridViewCheckBoxCell cell1b = new DataGridViewCheckBoxCell();
                    cell1b.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    row2.Cells.Add(cell1b);

                    //3D View
                    DataGridViewCheckBoxCell cell1c = new DataGridViewCheckBoxCell();
                    cell1c.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    row2.Cells.Add(cell1c);

                    DataGridViewComboBoxCell cell2 = new DataGridViewComboBoxCell();
                    // The first level gets an empty list, so it has no choice of another level;
                    // CreateViews then falls back to the row's own level.
                    PopulateLevelsWithinComboBox(rowIndex - StandardRowCount, ref cell2);
                    row2.Cells.Add(cell2);

                    // CreateViews and GetLevelSelections use the Tag to tell level rows from the
                    // three fixed rows, which have none.
                    row2.Tag = levelItem;

                    dataGridView1.Rows.Add(row2);

                    // Name and height are for display only; the check boxes and combo box stay
                    // editable.
                    dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[0].ReadOnly = true;
                    dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[1].ReadOnly = true;

                    rowIndex++;
                }
            }
        }

        /// <summary>
        /// Empty separator row
        /// </summary>
        void AddStandardHeader()
        {
            DataGridViewRow row1 = new DataGridViewRow();

            // Text box cells in every column, so the check box casts in SetAllOptions and
            // IsRowColumnChecked find nothing on this row.
            for (int i = 0; i < NumberOfColumns; i++)
            {
                DataGridViewTextBoxCell emptyCell = new DataGridViewTextBoxCell();
                emptyCell.Value = "";
                row1.Cells.Add(emptyCell);
            }

            dataGridView1.Rows.Add(row1);

            for (int i = 0; i < NumberOfColumns; i++)
            {
                // Make Header at Row Index 1 Read Only
                dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[i].ReadOnly = true;
            }
        }
        
        /// <summary>
        /// Select all / clear all row
        /// </summary>
        void AddStandardFooter()
        {
            // Ends up as row 2, the row dataGridView1_CellValueChanged watches in order to push a
            // tick in a view column down to every level row.
            DataGridViewRow row1 = new DataGridViewRow();

            DataGridViewTextBoxCell cell0 = new DataGridViewTextBoxCell();
            cell0.Value = Labels.SelectLevelColumnLabel;
            cell0.Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 11, System.Drawing.FontStyle.Bold);

            row1.Cells.Add(cell0);
            row1.Height = 35;

            //Level Height
            DataGridViewTextBoxCell cell1 = new DataGridViewTextBoxCell();
            cell1.Value = "";
            row1.Cells.Add(cell1);

            //Plan View
            DataGridViewCheckBoxCell cell1a = new DataGridViewCheckBoxCell();
            // These check boxes act on the whole column through CellValueChanged rather than
            // selecting a view for one level.
            cell1a.ToolTipText = Labels.SetAllExplanationLabel;
            cell1a.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row1.Cells.Add(cell1a);

            //Ceiling View
            DataGridViewCheckBoxCell cell1b = new DataGridViewCheckBoxCell();
            cell1b.ToolTipText = Labels.SetAllExplanationLabel;
            cell1b.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row1.Cells.Add(cell1b);

            //3D View
            DataGridViewCheckBoxCell cell1c = new DataGridViewCheckBoxCell();
            cell1c.ToolTipText = Labels.SetAllExplanationLabel;
            cell1c.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row1.Cells.Add(cell1c);

            // Has no combo box or Tag, so CreateViews skips the row and the elevation column stays
            // empty here.
            DataGridViewTextBoxCell cell1x = new DataGridViewTextBoxCell();
            cell1x.Value = "";
            row1.Cells.Add(cell1x);

            dataGridView1.Rows.Add(row1);

            dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[(int)ColumnLevelSelection.ElevationLevel].ReadOnly = true;
        }

        #endregion // DataGridViewUI Layout
    }
}

/*
 * Static helpers for the LevelUp forms: reading and filling WinForms grid cells, filtering Revit
 * views by level and plan type for combo boxes, choosing a glue file, mapping export units to
 * display units, and searching a glue folder tree for a model name. PopulateComboBox uses
 * MatchViewPlanType to decide whether a view sits on a level. MergedModelExists walks folders
 * recursively and compares each item with GlueModelNameEqual. When a cell is missing or holds
 * another type, the grid readers return false or an empty string instead of throwing.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;

namespace Talnelia.Revit.LevelUp
{
    public static class ClassUtility
    {
     
        /// <summary>
        /// Returns null when the argument is not a Revit View; otherwise it wraps the view's Id and
        /// Name for list display. The argument is boxed to object so that the pattern switch can
        /// test its runtime type whatever T is.
        /// </summary>
        public static NameAndIdForList ViewForList<T>(T view1)
        {
            NameAndIdForList item = null;

            object element = view1;

            switch (element)
            {
                case View view:

                    item = new NameAndIdForList(view.Id, view.Name);

                    break;


            }

            return item;
        }



        /// <summary>
        /// Gives true only when the cell is a check box cell whose Value is a boxed bool true; a
        /// null cell, another cell type or an unset value gives false.
        /// </summary>
        public static bool GetGridViewCellBool(DataGridViewCell cell1)
        {
            if (cell1 != null && cell1 is DataGridViewCheckBoxCell tb)
                if (tb != null)
                    if (tb.Value != null && tb.Value is bool sValue)
                    {
                        return sValue;
                    }

            return false;
        }


        /// <summary>
        /// Trailing whitespace is removed, so "Setup A  " comes back as "Setup A"; any value that
        /// is not a string in a text box cell gives "".
        /// </summary>
        public static string GetGridViewCellText(DataGridViewCell cell1)
        {
            if (cell1 != null && cell1 is DataGridViewTextBoxCell tb)
                if (tb != null)
                    if (tb.Value != null && tb.Value is string sValue)
                    {
                        return sValue.TrimEnd();
                    }

            return "";
        }


        /// <summary>
        /// Builds a ViewWrapper for each View in the list and skips non-View entries. With levelId
        /// equal to InvalidElementId every view is kept; otherwise a view must be generated from
        /// that level and pass MatchViewPlanType with its default of Both.
        /// </summary>
        public static void PopulateComboBox<T>(DataGridViewComboBoxCell comboBox, List<T> viewList, ElementId levelId)
        {
            List<ViewWrapper> viewItems = new List<ViewWrapper>();

            foreach (object e in viewList)
            {
                switch (e)
                {
                    case View r:

                        // A view without a level, such as a 3D view, never sits on a given level.
                        if (levelId == ElementId.InvalidElementId ||
                            (r.GenLevel?.Id == levelId
                                && MatchViewPlanType(r.ViewType)))
                            viewItems.Add(new ViewWrapper(r));

                        break;
                }

            }

            // The cell shows each item's Display property and stores its TheView property as the
            // value; WinForms binds these strings to ViewWrapper properties by name.
            comboBox.DataSource = viewItems;
            comboBox.DisplayMember = "Display";
            comboBox.ValueMember = "TheView";
        }



        /// <summary>
        /// Passes InvalidElementId, so no level filter applies and every View in the list is
        /// offered.
        /// </summary>
        public static void PopulateComboBox<T>(DataGridViewComboBoxCell comboBox, List<T> viewList)
        {
            PopulateComboBox(comboBox, viewList, ElementId.InvalidElementId);
        }





        /// <summary>
        /// Scrolls so that the target row is the last of displayRowCount visible rows. For example,
        /// 10 visible rows and target index 15 give an offset of 5, so the first displayed row
        /// becomes 6 and rows 6 to 15 are shown. A target index below displayRowCount makes the
        /// offset negative, and the scroll position is left unchanged.
        /// </summary>
        public static void ScrollToVisible(this DataGridView dataGridView,
            int displayRowCount, int rowIndexToBeVisible)
        {
            int offsetRowIndex = rowIndexToBeVisible - displayRowCount;

            if (!(offsetRowIndex < 0))
            {
                dataGridView.FirstDisplayedScrollingRowIndex = offsetRowIndex + 1;
            }
        }



        /// <summary>
        /// A 3D view matches whatever typeToRetrieve is. A floor plan matches Floor or Both, a
        /// ceiling plan matches Ceiling or Both, and every other view type never matches.
        /// </summary>
        public static bool MatchViewPlanType(ViewType viewType,
            ViewPlanTypeToRetrieve typeToRetrieve = ViewPlanTypeToRetrieve.Both)
        {
            bool match;

            switch (viewType)
            {
                case ViewType.ThreeD:

                    match = true;

                    break;

                case ViewType.FloorPlan when typeToRetrieve == ViewPlanTypeToRetrieve.Floor:

                    match = true;

                    break;

                case ViewType.CeilingPlan when typeToRetrieve == ViewPlanTypeToRetrieve.Ceiling:

                    match = true;

                    break;


                // This branch is reached by floor and ceiling plans whose guard failed and by all
                // other view types, so only Both can still accept a plan here.
                default:

                    match = (typeToRetrieve == ViewPlanTypeToRetrieve.Both
                    && (viewType == ViewType.FloorPlan || viewType == ViewType.CeilingPlan));

                    break;
            }

            return match;
        }

        /// <summary>
        /// Select project
        /// </summary>
        /// <returns></returns>
        public static string SelectProject()
        {
            // Returns the chosen .glue path, or "" when the dialog is cancelled or closed some
            // other way; the dialog is disposed on both paths.
            string file1;


            //dialog box
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = false;
            dialog.Filter = "Glue File(*.glue)| *.glue";

            // ShowDialog returns a non-nullable enum, so this pattern always matches and only
            // names the result; either OK or Yes counts as acceptance.
            if (dialog.ShowDialog() is System.Windows.Forms.DialogResult result)
            {
                if (result == System.Windows.Forms.DialogResult.OK || result == System.Windows.Forms.DialogResult.Yes)
                {
                    file1 = dialog.FileName;
                    dialog.Dispose();
                    return file1;
                }
            }

            dialog.Dispose();
            return "";
        }


        /// <summary>
        /// Sets the first cell of each row that has cells to checkedState. The cast requires column
        /// 0 to be a check box column and throws InvalidCastException for any other cell type.
        /// </summary>
        public static void SetCheckedAll(DataGridView dataGridView,
            bool checkedState)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (row.Cells is DataGridViewCellCollection cells)
                    if (cells.Count > 0)
                    {
                        DataGridViewCheckBoxCell chk = (DataGridViewCheckBoxCell)row.Cells[0];

                        if (chk != null)
                        {
                            chk.Value = checkedState;
                        }
                    }
            }
        }



        //https://help.autodesk.com/view/RVT/2019/ENU/?guid=GUID-F0DF43DA-1841-45B3-A6F9-94AB55EC3878
        public static DisplayUnitType ToDisplayUnitType(ExportUnit exportUnit)
        {
            // Default, Inch and any value not listed all give decimal inches; each other case maps
            // to its matching display unit.
            var duType = DisplayUnitType.DUT_DECIMAL_INCHES;

            switch (exportUnit)
            {
                case ExportUnit.Default:

                    break;

                case ExportUnit.Centimeter:

                    duType = DisplayUnitType.DUT_CENTIMETERS;

                    break;

                case ExportUnit.Foot:

                    duType = DisplayUnitType.DUT_DECIMAL_FEET;

                    break;


                case ExportUnit.Inch:

                    duType = DisplayUnitType.DUT_DECIMAL_INCHES;

                    break;

                case ExportUnit.Millimeter:

                    duType = DisplayUnitType.DUT_MILLIMETERS;

                    break;

                case ExportUnit.Meter:

                    duType = DisplayUnitType.DUT_METERS;
                    break;

            }


            return duType;
        }

        /// <summary>
        /// compare glue model name of Revit model name of merged Revit models
        /// </summary>
        /// <param name="nameInGlue"></param>
        /// <param name="nameAppears"></param>
        /// <returns></returns>
        public static bool GlueModelNameEqual(string nameInGlue, string nameAppears)
        {
            // Each '+' in the glue name is treated as a space, and case is ignored, so
            // "North+Tower" equals "north tower". The replacement is applied only to the glue-side
            // name.
            string nameNew1 = nameInGlue.Replace('+', ' ');

            return String.Compare(nameNew1, nameAppears, true) == 0;
        }


        /// <summary>
        /// check whether merged revit model exists under user's gluefile folder structure
        /// </summary>
        /// <param name="modelName"></param>
        /// <param name="folderNodes"></param>
        /// <returns></returns>
        public static bool MergedModelExists(string modelName, glue_folder_node[] folderNodes)
        {
            // A null array stands for a folder without contents, which ends that branch of the
            // recursion with false.
            if (folderNodes == null)
            {
                return false;
            }


            // Searches depth first. A node of type "folder" recurses into its folder_contents and
            // returns true at the first match anywhere below it, and every other node is compared
            // by name as a model entry.
            foreach (glue_folder_node node in folderNodes)
            {
                if (node.type == "folder")
                {
                    if (MergedModelExists(modelName, node.folder_contents) == true)
                        return true;
                }
                else
                {
                    if (GlueModelNameEqual(node.name, modelName) == true)
                    {
                        return true;
                    }
                }
            }

            return false;

        }
    }
}

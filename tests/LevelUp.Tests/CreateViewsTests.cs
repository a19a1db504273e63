/*
 * Drives the LevelUp view-creation forms and command against a model opened from a file, then
 * reads the new views, view ranges, crop shapes, section boxes and filter overrides back from the
 * document. Forms are really shown, their private controls and handlers are reached by name
 * through the Model helpers, and dialogs that would wait for a user are answered by callbacks
 * registered with Model.WhenShown before the call that opens them. Each test starts from its own
 * freshly opened model, since xUnit builds a new class instance per test. Static state,
 * TaskDialog.Answer and the registry naming values, outlives an instance and is reset in Dispose
 * or a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Talnelia.Revit.LevelUp;
using Xunit;
using View = Autodesk.Revit.DB.View;

namespace LevelUp.Tests
{
    public class CreateViewsTests : IDisposable
    {
        private readonly ExternalCommandData _commandData = Model.Open("three-levels.txt");
        private Document Document => _commandData.Application.ActiveUIDocument.Document;

        /// <summary>
        /// TaskDialog.Answer is static, so a hook left by one test would silently answer dialogs in
        /// the next; clearing it brings back the real message box.
        /// </summary>
        public void Dispose()
        {
            TaskDialog.Answer = null;
        }

        /// <summary>Builds FormMain as CreateViewCommand does and shows it.</summary>
        private FormMain NewFormMain(List<ViewCreationSelectionForOneLevel> selections)
        {
            // All three templates start invalid, meaning none chosen; FormMain takes them and the
            // selection list by ref.
            ElementId planTemplate = ElementId.InvalidElementId, ceilingTemplate = ElementId.InvalidElementId, template3D = ElementId.InvalidElementId;
            return new FormMain(_commandData, ref selections, ref planTemplate, ref ceilingTemplate, ref template3D);
        }

        private FormMain ShowFormMain(out DataGridView grid)
        {
            FormMain form = NewFormMain(new List<ViewCreationSelectionForOneLevel>());
            form.Show();
            grid = Model.Field<DataGridView>(form, "dataGridView1");
            return form;
        }

        [Fact]
        public void CreateViewsMakesTheTickedViewsOfALevel()
        {
            FormMain form = ShowFormMain(out DataGridView grid);
            // Rows 3 to 5 are the levels, highest first; the rows above them hold column-wide
            // controls, such as the template cell on row 0 and the tick-all boxes on row 2.
            Assert.Equal(new object[] { "Roof", "Level 2", "Level 1" }, new[] { 3, 4, 5 }.Select(i => grid.Rows[i].Cells[0].Value));
            Button createViews = Model.Field<Button>(form, "btnUpdateCore");
            Assert.False(createViews.Enabled);

            // Row 2 acts on a whole column: setting its box in column 3 ticks that column for
            // every level row and clearing it clears them all, yet the create button stays
            // disabled.
            grid.Rows[2].Cells[3].Value = true;
            Assert.All(new[] { 3, 4, 5 }, i => Assert.Equal(true, grid.Rows[i].Cells[3].Value));
            grid.Rows[2].Cells[3].Value = false;
            Assert.All(new[] { 3, 4, 5 }, i => Assert.Equal(false, grid.Rows[i].Cells[3].Value));
            Assert.False(createViews.Enabled);

            // Level 1, reference level Roof, picked in the row's box.
            for (int column = 2; column <= 4; column++)
                grid.Rows[5].Cells[column].Value = true;
            // Once boxes are ticked on a level row the create button becomes enabled.
            Assert.True(createViews.Enabled);
            Model.Pick((DataGridViewComboBoxCell)grid.Rows[5].Cells[5], "Roof");

            // Cancelling the template dialog leaves the cell unpicked; then the 3D template is picked.
            Model.WhenShown<FormSelectViewTemplate>(picker => Model.Field<Button>(picker, "buttonCancel").PerformClick());
            // DataGridViewCellEventArgs takes the column first, so this clicks row 0, column 4,
            // the cell that opens the template picker; after a cancel the cell turns red.
            Model.Call(form, "dataGridView1_CellClick", grid, new DataGridViewCellEventArgs(4, 0));
            Assert.Equal(System.Drawing.Color.Red, grid.Rows[0].Cells[4].Style.BackColor);
            Model.WhenShown<FormSelectViewTemplate>(picker =>
            {
                ComboBox templates = Model.Field<ComboBox>(picker, "cboViewTemplate");
                templates.SelectedIndex = templates.Items.Cast<object>().ToList().FindIndex(item => item.ToString() == "Architectural 3D");
            });
            // The second click picks Architectural 3D, which then shows in the cell and is later
            // found as the 3D view's template.
            Model.Call(form, "dataGridView1_CellClick", grid, new DataGridViewCellEventArgs(4, 0));
            Assert.Equal("Architectural 3D", grid.Rows[0].Cells[4].Value);

            Model.Call(form, "btnUpdateCore_Click", createViews, EventArgs.Empty);

            // Names are checked as they come out: the _U_ prefix, the level name, RCP for the
            // ceiling plan, then a suffix per view kind.
            ViewPlan plan = Model.Named<ViewPlan>(Document, "_U_Level 1_2");
            // The floor plan's range equals a new PlanViewRange: cut plane 4 above the level and
            // top clip at the level above.
            PlanViewRange range = plan.GetViewRange();
            Assert.Equal(4.0, range.GetOffset(PlanViewPlane.CutPlane));
            Assert.Equal(PlanViewRange.LevelAbove, range.GetLevelId(PlanViewPlane.TopClipPlane));

            ViewPlan ceiling = Model.Named<ViewPlan>(Document, "_U_Level 1_RCP_2");
            Assert.Equal(ViewType.CeilingPlan, ceiling.ViewType);
            // Cut 7.5 and view depth at the level above are the values a ceiling plan is given in
            // the ViewPlan constructor.
            Assert.Equal(7.5, ceiling.GetViewRange().GetOffset(PlanViewPlane.CutPlane));
            Assert.Equal(PlanViewRange.LevelAbove, ceiling.GetViewRange().GetLevelId(PlanViewPlane.ViewDepthPlane));

            View3D view3D = Model.Named<View3D>(Document, "_U_Level 1_3");
            BoundingBoxXYZ box = view3D.GetSectionBox();
            // The expected Z bounds are written as sums; they come to -2.5 and 22.5.
            Assert.Equal(0 - 0.5 - 2, box.Min.Z);
            Assert.Equal(24 + 0.5 - 2, box.Max.Z);
            Assert.Equal(Model.Named<View3D>(Document, "Architectural 3D").Id, view3D.ViewTemplateId);
            Level roof = Model.Named<Level>(Document, "Roof");
            // Both the floor on Roof, the chosen reference level, and the roof element must be
            // hidden in the new 3D view.
            Assert.True(new FilteredElementCollector(Document).OfClass(typeof(Floor)).Single(f => f.LevelId == roof.Id).IsHidden(view3D));
            Assert.True(new FilteredElementCollector(Document).OfClass(typeof(RoofBase)).Single().IsHidden(view3D));

            SelectionFilterElement filter = Model.Named<SelectionFilterElement>(Document, "hatch-view-filter-name");
            // All three new views carry the same single filter, with projection and cut fill
            // patterns both turned off.
            foreach (View view in new View[] { plan, ceiling, view3D })
            {
                Assert.Equal(new[] { filter.Id }, view.GetFilters());
                Assert.False(view.GetFilterOverrides(filter.Id).IsProjectionFillPatternVisible);
                Assert.False(view.GetFilterOverrides(filter.Id).IsCutFillPatternVisible);
            }
            // After creating the views the main form is no longer visible.
            Assert.False(form.Visible);
        }

        [Fact]
        public void APickedBoxCropsThePlanAndBoundsThe3DView()
        {
            // The user starts in a 3D view; picking makes the first floor plan active.
            _commandData.Application.ActiveUIDocument.ActiveView = Model.Named<View3D>(Document, "{3D}");
            CreateViewCommand command = new CreateViewCommand();
            // The form is built on the command's own selections list and then put into its private
            // formFloors field, so DisplayFormFloors works on this form and on the data the
            // command holds.
            FormMain form = NewFormMain(Model.Field<List<ViewCreationSelectionForOneLevel>>(command, "viewCreationSelections"));
            typeof(CreateViewCommand).GetField("formFloors", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(command, form);

            Model.WhenShown<FormMain>(shown =>
            {
                DataGridView grid = Model.Field<DataGridView>(shown, "dataGridView1");
                grid.Rows[5].Cells[2].Value = true;
                grid.Rows[5].Cells[4].Value = true;
                Model.Call(shown, "button1_Click", null, EventArgs.Empty);
            });
            // Ticking row 5 and pressing button1 makes DisplayFormFloors return PickBox rather
            // than create views.
            object exit = Model.Call(command, "DisplayFormFloors");
            Assert.Equal(ExitCommand.PickBox, exit);
            Assert.Equal("Level 1", _commandData.Application.ActiveUIDocument.ActiveView.Name);

            Model.WhenShown<FormPlanViewWarning>(warning => warning.DialogResult = DialogResult.OK);
            // The third slot is the out PickedBox that ProcessFormFloorsExitReason fills in and
            // the test reads back after the call; the plan-view warning shown first is accepted
            // with OK.
            object[] pick = { exit, _commandData, null };
            Assert.Equal(ExitCommand.Continue, Model.Call(command, "ProcessFormFloorsExitReason", pick));
            // The box must reach the form before it is shown again; only then does button4 turn
            // green and do the new views take the box's extent.
            form.SetPickedBox((PickedBox)pick[2]);

            System.Drawing.Color pickColour = System.Drawing.Color.Empty;
            bool stillTicked = false;
            Model.WhenShown<FormMain>(shown =>
            {
                pickColour = Model.Field<Button>(shown, "button4").BackColor;
                stillTicked = (bool)Model.Field<DataGridView>(shown, "dataGridView1").Rows[5].Cells[4].Value;
                Model.Call(shown, "btnUpdateCore_Click", null, EventArgs.Empty);
            });
            Model.Call(command, "DisplayFormFloors");
            Assert.Equal(System.Drawing.Color.Green, pickColour);
            // The 3D tick on row 5 survives leaving the form for the pick and coming back.
            Assert.True(stillTicked);

            // The crop loop's start points lie on x 5 or 50 and y 5 or 35, the same extent checked
            // on the 3D section box below.
            Curve[] crop = Model.Named<ViewPlan>(Document, "_U_Level 1_2").GetCropRegionShapeManager().GetCropShape().Single().ToArray();
            Assert.Equal(new[] { 5.0, 50.0 }, crop.Select(c => c.GetEndPoint(0).X).Distinct().OrderBy(x => x));
            Assert.Equal(new[] { 5.0, 35.0 }, crop.Select(c => c.GetEndPoint(0).Y).Distinct().OrderBy(y => y));
            BoundingBoxXYZ box = Model.Named<View3D>(Document, "_U_Level 1_3").GetSectionBox();
            Assert.Equal(new[] { 5.0, 5.0, 50.0, 35.0 }, new[] { box.Min.X, box.Min.Y, box.Max.X, box.Max.Y });
        }

        [Fact]
        public void ACancelledPickLeavesNoBox()
        {
            ExternalCommandData commandData = Model.Open("bare.txt");
            string cancelled = null;
            // The hook records the title of the dialog shown and answers Close without any message
            // box appearing.
            TaskDialog.Answer = (title, text) => { cancelled = title; return TaskDialogResult.Close; };
            Model.WhenShown<FormPlanViewWarning>(warning => warning.DialogResult = DialogResult.OK);
            object[] pick = { ExitCommand.PickBox, commandData, null };

            Assert.Equal(ExitCommand.Continue, Model.Call(new CreateViewCommand(), "ProcessFormFloorsExitReason", pick));
            // A cancelled pick still gives Continue, leaves the out box null and reports itself
            // through a task dialog with this title.
            Assert.Null(pick[2]);
            Assert.Equal("Element Selection Canceled", cancelled);
        }

        [Fact]
        public void TheNamingButtonSetsThePrefixAndContractorTypeOfNewViews()
        {
            FormMain form = ShowFormMain(out DataGridView grid);
            try
            {
                Model.WhenShown<FormCustomizeViewNaming>(naming =>
                {
                    Model.Field<TextBox>(naming, "textBoxPrefix").Text = "X_";
                    // Mechanical adds _M to the name after the level, so Level 2 with prefix X_
                    // becomes X_Level 2_M_2.
                    Model.Field<ComboBox>(naming, "comboBoxContractorType").SelectedItem = "Mechanical";
                    Model.Field<Button>(naming, "buttonOK").PerformClick();
                });
                Model.Call(form, "customizeViewNamingsToolStripMenuItem_Click", null, EventArgs.Empty);
                // Row 4 is Level 2; ticking its column 2 box creates the floor plan whose name is
                // checked below.
                grid.Rows[4].Cells[2].Value = true;
                Model.Call(form, "btnUpdateCore_Click", null, EventArgs.Empty);

                Assert.Equal("Level 2", Model.Named<ViewPlan>(Document, "X_Level 2_M_2").GenLevel.Name);
            }
            finally
            {
                // The naming choices persist in the registry beyond the form, so they are set back
                // to the _U_ prefix and empty contractor type that other tests' view names expect.
                TheApp.WriteRegistry("ViewNamingPrefix", "_U_");
                TheApp.WriteRegistry("ViewNamingContractorType", "");
            }
        }
    }
}

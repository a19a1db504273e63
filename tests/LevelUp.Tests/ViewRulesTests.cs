/*
 * Checks ClassMain's rules for new views on the three-levels model: numbering of taken names, view
 * ranges at the top level, next-level lookup, plan type matching, template lists and importing
 * templates through FormSelectViewTemplate. Each test opens the model afresh and builds its own
 * ClassMain. NewFloorPlan refreshes ClassMain's view names before every creation, so each plan is
 * numbered against the views made just before it.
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

namespace LevelUp.Tests
{
    public class ViewRulesTests : IDisposable
    {
        private readonly ExternalCommandData _commandData = Model.Open("three-levels.txt");
        private readonly ClassMain _main;

        public ViewRulesTests()
        {
            _main = new ClassMain(_commandData);
        }

        public void Dispose()
        {
            TaskDialog.Answer = null;
        }

        private Document Document => _commandData.Application.ActiveUIDocument.Document;

        /// <summary>
        /// Passes the level, the reference level's id, the elevation, a cut offset of 4 and the
        /// floor plan family type, with no template.
        /// </summary>
        private ViewPlan NewFloorPlan(Level level, Level reference)
        {
            _main.UpdateViewNames();
            return _main.NewFloorPlanView(level.Name, level.Id, reference.Id, level.Elevation, 4, _main.ViewFamilyType(ViewFamily.FloorPlan), ElementId.InvalidElementId, null);
        }

        [Fact]
        public void ATakenViewNameGetsTheNextNumber()
        {
            Level level1 = Model.Named<Level>(Document, "Level 1"), level2 = Model.Named<Level>(Document, "Level 2");
            // The name is built from the level and the reference level; a second plan for the same
            // pair gets " (1)".
            Assert.Equal("_U_Level 1_2", NewFloorPlan(level1, level2).ViewName);
            ViewPlan second = NewFloorPlan(level1, level2);
            Assert.Equal("_U_Level 1_2 (1)", second.ViewName);

            // Revit allows model changes only inside a started transaction.
            Transaction rename = new Transaction(Document, "rename");
            rename.Start();
            second.ViewName = "_U_Level 1_2 (7)";
            rename.Commit();
            // The next suffix is one above the highest in use, so after (7) comes (8), not the
            // unused (2).
            Assert.Equal("_U_Level 1_2 (8)", NewFloorPlan(level1, level2).ViewName);
            Assert.Equal("_U_Level 1_RCP_2", _main.GetLevelCeilingViewName("Level 1"));
        }

        [Fact]
        public void TheTopLevelGetsHalfTheCutOffsetAndAnUnlimitedCeilingRange()
        {
            Level roof = Model.Named<Level>(Document, "Roof");
            PlanViewRange plan = NewFloorPlan(roof, roof).GetViewRange();
            // When the roof is both the level and its reference, the cut offset of 4 is halved to
            // 2.0.
            Assert.Equal(2.0, plan.GetOffset(PlanViewPlane.CutPlane));

            ViewPlan ceiling = _main.NewCeilingView(roof.Name, roof.Id, roof.Id, roof.Elevation, 0, 4, _main.ViewFamilyType(ViewFamily.CeilingPlan), ElementId.InvalidElementId, null);
            PlanViewRange range = ceiling.GetViewRange();
            // For the top level, the ceiling view's top clip and depth planes have no limiting
            // level.
            Assert.Equal(PlanViewRange.Unlimited, range.GetLevelId(PlanViewPlane.TopClipPlane));
            Assert.Equal(PlanViewRange.Unlimited, range.GetLevelId(PlanViewPlane.ViewDepthPlane));
            Assert.Equal(7.5, range.GetOffset(PlanViewPlane.BottomClipPlane));
        }

        [Fact]
        public void TheNextLevelOfTheTopLevelIsItself()
        {
            Level level1 = Model.Named<Level>(Document, "Level 1"), roof = Model.Named<Level>(Document, "Roof");
            Assert.Equal("Level 2", _main.GetNextLevel(level1.Id).Name);
            // Same checks identity: the roof has no level above it, so it is returned itself; an
            // invalid id gives null.
            Assert.Same(roof, _main.GetNextLevel(roof.Id));
            Assert.Null(_main.GetNextLevel(ElementId.InvalidElementId));
        }

        [Fact]
        public void ViewsAreFilteredByPlanType()
        {
            // A 3D view matches Ceiling, while a section does not match even Both.
            Assert.True(ClassUtility.MatchViewPlanType(ViewType.ThreeD, ViewPlanTypeToRetrieve.Ceiling));
            Assert.True(ClassUtility.MatchViewPlanType(ViewType.FloorPlan, ViewPlanTypeToRetrieve.Floor));
            Assert.False(ClassUtility.MatchViewPlanType(ViewType.FloorPlan, ViewPlanTypeToRetrieve.Ceiling));
            Assert.True(ClassUtility.MatchViewPlanType(ViewType.CeilingPlan, ViewPlanTypeToRetrieve.Ceiling));
            Assert.False(ClassUtility.MatchViewPlanType(ViewType.CeilingPlan, ViewPlanTypeToRetrieve.Floor));
            Assert.True(ClassUtility.MatchViewPlanType(ViewType.CeilingPlan, ViewPlanTypeToRetrieve.Both));
            Assert.False(ClassUtility.MatchViewPlanType(ViewType.Section, ViewPlanTypeToRetrieve.Both));

            // With no argument the floor plan templates are listed; true lists the ceiling plan
            // templates.
            Assert.Equal(new[] { "Architectural Plan" }, _main.GetViewTemplates<ViewPlan>().Select(v => v.Name));
            Assert.Equal(new[] { "Architectural Ceiling" }, _main.GetViewTemplates<ViewPlan>(true).Select(v => v.Name));
        }

        [Fact]
        public void ThePickedBoxIsSortedWhateverTheDragDirection()
        {
            UV min = null, max = null;
            // Dragged from (5, 2) to (1, 7), the box takes the smaller coordinates (1, 2) as min
            // and the larger (5, 7) as max; Z is ignored.
            new PickedBox(new XYZ(5, 2, 0), new XYZ(1, 7, 0)).PickedBoxMinMax(ref min, ref max);
            Assert.Equal(new[] { 1.0, 2.0, 5.0, 7.0 }, new[] { min.U, min.V, max.U, max.V });
        }

        [Fact]
        public void TemplatesAreCopiedFromAnotherModel()
        {
            // InvalidElementId starts the picker with no current template.
            FormSelectViewTemplate picker = new FormSelectViewTemplate(typeof(ViewPlan), _main, _commandData, ElementId.InvalidElementId);
            picker.Show();
            Model.WhenFileDialogShown(Model.Path("templates.txt"));
            Model.WhenShown<FormImportTemplates>(import =>
            {
                ListBox floorPlans = Model.Field<ListBox>(import, "lstTemplatesFloorPlans");
                floorPlans.SelectedIndex = 0;
                floorPlans.SelectedIndex = 1;
                Model.Field<ListBox>(import, "lstTemplatesCeilingPlans").SelectedIndex = 0;
                Model.Field<ListBox>(import, "lstTemplates3D").SelectedIndex = 0;
                ListBox queued = Model.Field<ListBox>(import, "lstViewsWithTemplates");
                // Imported Ceiling is taken back out of the queue, so the ceiling templates remain
                // the single existing one.
                queued.SelectedIndex = queued.Items.Cast<object>().ToList().FindIndex(item => item.ToString() == "Imported Ceiling");
                Model.Field<Button>(import, "cmdRemove").PerformClick();
                Model.Field<Button>(import, "cmdImport").PerformClick();
            });

            // ButtonLoad_Click opens the file dialog and then the import form handled above.
            Model.Call(picker, "ButtonLoad_Click", null, EventArgs.Empty);

            ComboBox templates = Model.Field<ComboBox>(picker, "cboViewTemplate");
            // After the import, the plan templates are listed with an empty entry at the end.
            Assert.Equal(new[] { "Architectural Plan", "Imported Plan B", "" }, templates.Items.Cast<object>().Select(item => item.ToString()));
            // The 3D template is imported too, though the picker is for ViewPlan.
            Assert.Equal(new[] { "Architectural 3D", "Imported 3D" }, _main.GetViewTemplates<View3D>().Select(v => v.Name));
            Assert.Equal(new[] { "Architectural Ceiling" }, _main.GetViewTemplates<ViewPlan>(true).Select(v => v.Name));
            picker.Close();
        }
    }
}

/*
 * Runs the view-creation command: after a license check it builds one main form and shows it
 * modally in a loop. Each time the form closes, its ExitCommand picks the next step. PickBox lets
 * the user drag a box in the active plan view, and that box is handed back to the form before it
 * is shown again. Continue also shows the form again, while Close or a failed view check ends the
 * loop and disposes the form. The per-level selections and three element ids live in fields passed
 * by reference into the form's constructor.
 */
namespace Talnelia.Revit.LevelUp
{
    using Autodesk.Revit.UI;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Plumbing;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Electrical;
    using Autodesk.Revit.DB.Architecture;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.UI.Selection;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;


    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.UsingCommandData)]
    public class CreateViewCommand : CommandMgrBase, IExternalCommand
    {
        FormMain formFloors = null;

        /// <summary>
        /// Passed by reference into the form along with the three ids below, which start as
        /// InvalidElementId.
        /// </summary>
        List<ViewCreationSelectionForOneLevel> viewCreationSelections = new List<ViewCreationSelectionForOneLevel>();

        ElementId FloorPlanViewTypeElementId = ElementId.InvalidElementId;
        ElementId CeilingPlanViewTypeElementId = ElementId.InvalidElementId;
        ElementId ViewTemplateElementId = ElementId.InvalidElementId;

        public CreateViewCommand()
        {
        }

        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Points the shared split button's F1 help at this command's topic, because the
            // button's face follows the last command run.
            TheApp._splitButton.SetContextualHelp(TheApp._CreateViewHelp);

            // The license is checked before any form is built; a failed check cancels the command.
            if (!License.IsLicenseStatusOK(true, true) )
                return Autodesk.Revit.UI.Result.Cancelled;

            ExitCommand exitCommand = ExitCommand.Close;
            PickedBox pickedBox = null;

            formFloors = new FormMain(commandData, ref viewCreationSelections, ref FloorPlanViewTypeElementId, ref CeilingPlanViewTypeElementId, ref ViewTemplateElementId);
            formFloors.StartPosition = FormStartPosition.CenterScreen;

            // The same form instance is reshown on each pass, so its inputs survive a box pick; a
            // null pickedBox (none picked yet, or a cancelled pick) leaves the form's box
            // untouched.
            do
            {
                //Show the Main form for the user to input relevant information.
                if (pickedBox != null)
                {
                    formFloors.SetPickedBox(pickedBox);
                }

                exitCommand = DisplayFormFloors();

                // Close skips processing and ends the loop; PickBox runs the picking step, which
                // can turn into Close.
                if (exitCommand == ExitCommand.PickBox || exitCommand == ExitCommand.Continue)
                    exitCommand = ProcessFormFloorsExitReason(exitCommand, commandData, ref pickedBox);
            } while (exitCommand == ExitCommand.PickBox || exitCommand == ExitCommand.Continue);

            // Succeeded is returned even when the user closed the form without continuing.
            formFloors.Dispose();
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        private ExitCommand DisplayFormFloors()
        {
            if (formFloors != null)
            {
                formFloors.ShowDialog();
                // The form's own ExitCommand drives the loop, not the DialogResult of ShowDialog.
                return formFloors.ExitCommand;
            }

            return ExitCommand.Close;
        }

        /// <summary>
        /// There are 3 reasons why the main form should be exited
        /// 1. User clicks PickPlot button to pick a region inside a plot boundary
        /// 2. User click Continue button to run the command
        /// 3. User clicks Close button or the Form's X button to cancel out of the command
        /// </summary>
        /// <param name="exitCommand"></param>
        /// <param name="commandData"></param>
        /// <returns></returns>
        private ExitCommand ProcessFormFloorsExitReason(ExitCommand exitCommand, ExternalCommandData commandData, ref PickedBox pickedBox)
        {
            // Continue and Close pass through unchanged; only PickBox is replaced by the result of
            // the picking step.
            ExitCommand ret = exitCommand;

            switch (exitCommand)
            {
                case ExitCommand.PickBox:
                    ret = PickBoxFunction(commandData, ref pickedBox);
                    break;
                case ExitCommand.Continue:
                    break;
                case ExitCommand.Close:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Lets the user pick a box in the active plan view after showing a warning.
        /// </summary>
        /// <param name="commandData"></param>
        /// <returns></returns>
        private ExitCommand PickBoxFunction(ExternalCommandData commandData, ref PickedBox pickedBox)
        {
            // Box picking needs a plan view; any other active view shows a message and returns
            // Close, which ends the command loop.
            if (commandData.Application.ActiveUIDocument.ActiveView is ViewPlan)
            {
                FormPlanViewWarning warningForm = new FormPlanViewWarning(title: "Plan View Warning",
                                                                          message: "A prompt will appear at the bottom left of Revit window to select a building boundary or an area inside a building boundary.\n\nIf you don't see any plot boundary in the image on the main form, please cancel the script and select the boundaries (of multiple buildings if any) first before running it again.",
                                                                          checkboxName: "", 
                                                                          url: "https://tools.example/create-views");
                warningForm.ShowDialog();
                try
                {
                    // PickBox waits for the user to drag a box; if it throws, for example when the
                    // user presses Esc, the message is shown and pickedBox is cleared.
                    pickedBox = commandData.Application.ActiveUIDocument.Selection.PickBox(PickBoxStyle.Crossing, "Select Building Footprints; Do not click on the Rooms; Press ESC when finish");
                }
                catch(Exception ex)
                {
                    TaskDialog.Show("Element Selection Canceled", ex.Message);
                    pickedBox = null;
                }
                // Continue is returned whether or not a box was picked, so the main form reappears
                // either way.
                return ExitCommand.Continue;
            }
            else
            {
                TaskDialog.Show("Wrong View", "There is no active view or the view is not a floor plan view. This command works only in Revit Floor Plan View");
                return ExitCommand.Close;
            }
        }
    }
}

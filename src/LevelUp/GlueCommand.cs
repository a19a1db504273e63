/*
 * Opens the glue form modally after pointing the split button's help at this command and checking
 * the license. A failed check returns Cancelled. Otherwise Succeeded is returned once the form
 * closes.
 */
using System.Windows.Forms;

namespace Talnelia.Revit.LevelUp
{
    using Autodesk.Revit.UI;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.Attributes;

    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.UsingCommandData)]
    public class GlueCommand : CommandMgrBase, IExternalCommand
    {
        public GlueCommand()
        {
        }

        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            TheApp._splitButton.SetContextualHelp(TheApp._UploadAndMergeInGlueHelp);

            if (!License.IsLicenseStatusOK(true, true))
                return Autodesk.Revit.UI.Result.Cancelled;

            FormGlue glue = new FormGlue(commandData);
            glue.StartPosition = FormStartPosition.CenterScreen;
            // Blocks until the user closes the form.
            glue.ShowDialog();
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}

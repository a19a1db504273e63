/*
 * Shows the 3D export form modally after setting the split button's contextual help to the export
 * topic and checking the license. It returns Cancelled when the check fails and Succeeded after
 * the form closes, whatever the user did there.
 */
namespace Talnelia.Revit.LevelUp
{
    using System.Windows.Forms;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.Attributes;

    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.UsingCommandData)]
    public class NwcExportCommand : CommandMgrBase, IExternalCommand
    {
        public NwcExportCommand()
        {
        }

        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            TheApp._splitButton.SetContextualHelp(TheApp._ExportToNavisWorksHelp);

            if (!License.IsLicenseStatusOK(true, true))
                return Autodesk.Revit.UI.Result.Cancelled;

            Form3DNavisworkExport navexp = new Form3DNavisworkExport(commandData);
            navexp.StartPosition = FormStartPosition.CenterScreen;
            navexp.ShowDialog();
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}

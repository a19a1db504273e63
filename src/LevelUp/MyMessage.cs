/*
 * Shows a modal FormPlanViewWarning with the given title, note and button captions, and reports
 * true only when it closes with DialogResult.OK.
 */
using System.Windows.Forms;

namespace Talnelia.Revit.LevelUp
{
    public class MyMessage
    {
        public static bool Show(string title, string myNote,  string okButtonText, string exitButtonText)
        {
            FormPlanViewWarning f = new FormPlanViewWarning(title, myNote, okButtonText, exitButtonText);
           
            var decision = f.ShowDialog();
            return decision == DialogResult.OK;


        }
    }
}

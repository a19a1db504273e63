namespace Talnelia.Revit.LevelUp
{
    using System.Windows.Forms;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.DB;
    using MessageBox = System.Windows.Forms.MessageBox;

    /// <summary>
    /// Revit calls IsCommandAvailable often while the UI updates, so it only checks state and does
    /// no other work.
    /// </summary>
    public class Availability : IExternalCommandAvailability
    {
        public Availability()
        {
        }

        /// <summary>
        /// Enable the command only when a document is active.
        /// </summary>
        public bool IsCommandAvailable(UIApplication uiApplication, CategorySet selectedCategories)
        {
            // Return true only if a document is open
            return ((null != uiApplication) && (null != uiApplication.ActiveUIDocument));
        }
    }
}

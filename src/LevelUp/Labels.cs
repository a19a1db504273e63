/*
 * Fixed user-facing texts. Because they are const, their values are compiled into every assembly
 * that uses them, so changing one means rebuilding those assemblies.
 */
namespace Talnelia.Revit.LevelUp
{
    /// <summary>
    /// Texts shown by the Create Views and GLUE forms.
    /// </summary>
    public static class Labels
    {
        public const string SelectLevelLabel = "View Templates";
        public const string SelectLevelColumnLabel = "Select All";
        public const string SelectTemplateLabel = "<select template>";
        public const string SelectAllSelectTemplateOptionLabel = "Click to select the view template of this column";
        public const string SetAllExplanationLabel = "Tick or clear this column on every level";
        public const string NoPlanViewMessage = "The model has no floor plan view to pick the box in.";

        public const string navisworksexportermissing = "The Navisworks exporter is not installed: Merge is not available.";
        public const string doyouwishtocontinue = "Do you wish to continue?";
        /// <summary>
        /// exportingFile ends with a space and xportFailed starts with one, so each reads correctly
        /// only when a name is joined on that side.
        /// </summary>
        public const string exportingFile = "Exporting ";
        public const string xportFailed = " export failed";
        public const string partiallyCompleted = "Partially completed: see the status of each row.";
        public const string loginfailedtryreset = "Login failed: open the settings and log in again.";
    }
}

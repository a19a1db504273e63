/*
 * Constant registry key names, such as the one for the glue grid column width.
 */
namespace Talnelia.Revit.LevelUp
{
    public class RegistryKeys
    {
        public const string GlueGridColumnWidth = "GlueGridColumnWidth";
    }
}

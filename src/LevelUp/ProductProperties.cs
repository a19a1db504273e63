/*
 * Manufacturer name and short product name, kept as compile-time constants.
 */
namespace Talnelia.Revit.LevelUp
{
    public static class ProductProperties
    {
        public const string MfgName = "TALNELIA";
        public const string ShortName = "LevelUp";
    }
}

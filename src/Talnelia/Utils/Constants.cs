namespace Talnelia.Utils
{
    /// <summary>
    /// Names of embedded resources.
    /// </summary>
    public static class Ce
    {
        public const string kAstraIco = "Talnelia.Revit.LevelUp.Resources.astra.ico";
    }

    /// <summary>
    /// Names in a Glue project's folder tree.
    /// </summary>
    public static class Cf
    {
        /// <summary>
        /// Node type of a Glue folder.
        /// </summary>
        public const string k3DFolder = "folder";

        public const string kProjectFilesFolder = "Project Files";
    }
}

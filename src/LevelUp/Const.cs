namespace Talnelia.Revit.LevelUp
{
    /// <summary>
    /// Texts and resource names of the view template picker.
    /// </summary>
    public static class Const
    {
        public const string REDSTAR_ICON = "Talnelia.Revit.LevelUp.Resources.redstar.ico";
        public const string PLAN_NAME = "Floor Plan View Template";
        public const string CEILING_PLAN_NAME = "Ceiling Plan View Template";
        public const string VIEW_3D = "3D View Template";
        public const string VIEW_SECTION = "Section View Template";
    }
}

namespace Talnelia.Revit
{
    /// <summary>
    /// Kind of form-post entry: plain field or file upload.
    /// </summary>
    public enum PostDataParamType { Field, File }
}

namespace Talnelia.Revit.LevelUp
{
    ///<summary>
    /// Enumeration for yes no exit command for method shifting
    ///</summary>
    public enum ExitCommand
    {
        /// <summary>
        /// Choices for how a picking step ends.
        /// </summary>
        PickBox,
        Continue,
        Close
    }
    ///<summary>
    /// Enumerations for icon names
    ///</summary>
    public enum IconNames
    {
        APL,
        Glue,
        Navis
    }
    /// <summary>
    /// Enumeration to select type of plane to retrieve
    /// </summary>
    public enum ViewPlanTypeToRetrieve
    {
        /// <summary>
        /// Both means floor and ceiling plans together.
        /// </summary>
        Floor,
        Ceiling,
        Both
    }
}

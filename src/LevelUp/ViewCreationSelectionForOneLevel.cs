using Autodesk.Revit.DB;

namespace Talnelia.Revit.LevelUp
{
    /// <summary>
    /// The views ticked on one level row and the reference level chosen for it.
    /// </summary>
    public class ViewCreationSelectionForOneLevel
    {
        public bool PlanView;
        public bool CeilingView;
        public bool View3D;
        public ElementId TopLevelId;

        public ViewCreationSelectionForOneLevel(bool planView, bool ceilingView, bool view3D, ElementId topLevelId)
        {
            PlanView = planView;
            CeilingView = ceilingView;
            View3D = view3D;
            TopLevelId = topLevelId;
        }
    }
}

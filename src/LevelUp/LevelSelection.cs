/*
 * Holds a Revit level together with a flag that marks the selection as a ceiling view; the
 * constructor sets both public fields.
 */
using Autodesk.Revit.DB;

namespace Talnelia.Revit.LevelUp
{
    public class LevelSelection
    {
        public bool IsCeilingView;
        public Level TheLevel;

        public LevelSelection(Level level1, bool isCeilingView)
        {
            TheLevel = level1;
            IsCeilingView = isCeilingView;
        }
    }

}

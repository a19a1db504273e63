/*
 * A read-only pair of a Revit element id and a display name; ToString returns the name, so a list
 * control that shows an item's string form displays the name.
 */
using Autodesk.Revit.DB;

namespace Talnelia.Revit.LevelUp
{
    public class NameAndIdForList
    {
        private ElementId _id;
        private string _name;


        public NameAndIdForList(ElementId id1, string name1)
        {
            _id = id1;
            _name = name1;
        }


        public ElementId Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public override string ToString()
        {
            return _name;
        }
    }

}

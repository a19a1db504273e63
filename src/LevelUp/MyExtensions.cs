/*
 * Extension methods on Revit types: the text form of a DWG export unit, a picked rectangle sorted
 * into min and max corners, and a lookup of the active document that tolerates nulls.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Talnelia.Revit.LevelUp
{
    public static class MyExtensions
    {
        public static string TargetUnitString(this DWGExportOptions exportOption)
        {
            return exportOption.TargetUnit.ToString();
        }




        /// <summary>
        /// Orders each axis separately, so a box dragged from (5, 2) to (1, 8) gives min (1, 2) and
        /// max (5, 8). Z is dropped, and both ref arguments are replaced with new UV objects.
        /// </summary>
        public static void PickedBoxMinMax(this PickedBox pickedBox, ref UV min, ref UV max)
        {
            double x1, y1, x2, y2;


            x1 = 0;
            y1 = 0;
            x2 = 0;
            y2 = 0;

            if (pickedBox.Min.X > pickedBox.Max.X)
            {
                x1 = pickedBox.Max.X;
                x2 = pickedBox.Min.X;
            }
            else
            {
                x1 = pickedBox.Min.X;
                x2 = pickedBox.Max.X;
            }

            if (pickedBox.Min.Y > pickedBox.Max.Y)
            {
                y1 = pickedBox.Max.Y;
                y2 = pickedBox.Min.Y;
            }
            else
            {
                y1 = pickedBox.Min.Y;
                y2 = pickedBox.Max.Y;
            }

            min = new UV(x1, y1);
            max = new UV(x2, y2);


            return;


        }


        /// <summary>
        /// Returns null instead of throwing when there is no UI application, no active UI document
        /// or no document.
        /// </summary>
        public static Document GetActiveDocument(this ExternalCommandData commandData)
        {
            Document result = null;
            
            if (commandData.Application != null)
                if (commandData.Application.ActiveUIDocument != null)
                    if ((result = commandData.Application.ActiveUIDocument.Document) != null)
                    {
                        return result;
                    }

            return null;
        }
    }
}

// Stand-in for the Revit API (not Autodesk's code): geometry, element filters and collectors,
// exports and unit conversion, as the LevelUp add-in calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public bool IsAlmostEqualTo(XYZ other)
            => Math.Abs(X - other.X) < 1e-9 && Math.Abs(Y - other.Y) < 1e-9 && Math.Abs(Z - other.Z) < 1e-9;
    }

    public class UV
    {
        public UV(double u, double v) { U = u; V = v; }

        public double U { get; }
        public double V { get; }
    }

    public abstract class Curve
    {
        public abstract XYZ GetEndPoint(int index);
    }

    public class Line : Curve
    {
        private readonly XYZ[] _ends;

        private Line(XYZ start, XYZ end) { _ends = new[] { start, end }; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            // Revit refuses lines shorter than its short curve tolerance, a much coarser test than
            // this 1e-9 check on each coordinate, so very short lines that Revit rejects are made
            // here.
            if (endpoint1.IsAlmostEqualTo(endpoint2))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The points are too close to make a line.");
            return new Line(endpoint1, endpoint2);
        }

        public override XYZ GetEndPoint(int index) => _ends[index];
    }

    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> _curves;

        private CurveLoop(IEnumerable<Curve> curves) { _curves = curves.ToList(); }

        /// <summary>
        /// Revit checks that the curves join end to end and throws when they do not, but this stub
        /// accepts any list.
        /// </summary>
        public static CurveLoop Create(IList<Curve> curves) => new CurveLoop(curves);

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; } = new XYZ(0, 0, 0);
        public XYZ Max { get; set; } = new XYZ(0, 0, 0);

        public void set_Bounds(int bound, XYZ value)
        {
            // Revit throws for a bound index other than 0 or 1, but here every non-zero index sets
            // Max.
            if (bound == 0) Min = value; else Max = value;
        }

        internal BoundingBoxXYZ Copy() => new BoundingBoxXYZ { Min = Min, Max = Max };
    }

    public class BoundingBoxUV { }

    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint) { MinimumPoint = minimumPoint; MaximumPoint = maximumPoint; }

        public XYZ MinimumPoint { get; }
        public XYZ MaximumPoint { get; }
    }

    public class Transform
    {
        public XYZ Origin { get; set; } = new XYZ(0, 0, 0);
    }

    public enum BuiltInCategory
    {
        INVALID, OST_Site, OST_Roads, OST_Parking, OST_Planting, OST_Entourage, OST_MassForm, OST_Mass,
        OST_Topography, OST_TopographySurface, OST_TopographyContours, OST_PointClouds, OST_ProjectBasePoint
    }

    public enum BuiltInParameter { INVALID, BASEPOINT_ELEVATION_PARAM, VIEW_PHASE_FILTER }

    public abstract class ElementFilter
    {
        internal abstract bool Passes(Element element);
    }

    public class ElementClassFilter : ElementFilter
    {
        private readonly Type _type;
        private readonly bool _inverted;

        public ElementClassFilter(Type type, bool inverted = false) { _type = type; _inverted = inverted; }

        internal override bool Passes(Element element) => _type.IsInstanceOfType(element) != _inverted;
    }

    public class ElementCategoryFilter : ElementFilter
    {
        private readonly BuiltInCategory _category;

        public ElementCategoryFilter(BuiltInCategory category) { _category = category; }

        internal override bool Passes(Element element) => element.category == _category;
    }

    public class LogicalOrFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;

        public LogicalOrFilter(IList<ElementFilter> filters) { _filters = filters.ToList(); }

        internal override bool Passes(Element element) => _filters.Any(f => f.Passes(element));
    }

    public class BoundingBoxIsInsideFilter : ElementFilter
    {
        private readonly Outline _outline;

        public BoundingBoxIsInsideFilter(Outline outline) { _outline = outline; }

        internal override bool Passes(Element element)
        {
            BoundingBoxXYZ box = element.extents;
            return box != null
                && box.Min.X >= _outline.MinimumPoint.X && box.Min.Y >= _outline.MinimumPoint.Y && box.Min.Z >= _outline.MinimumPoint.Z
                && box.Max.X <= _outline.MaximumPoint.X && box.Max.Y <= _outline.MaximumPoint.Y && box.Max.Z <= _outline.MaximumPoint.Z;
        }
    }

    /// <summary>Narrows the document's elements; with a view, to the elements shown in it.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> _elements;

        public FilteredElementCollector(Document document) { _elements = document.elements.ToList(); }

        public FilteredElementCollector(Document document, ElementId viewId)
        {
            View view = (View)document.GetElement(viewId);
            _elements = document.elements.Where(e => !(e is ElementType) && !(e is View) && !e.IsHidden(view)).ToList();
        }

        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            _elements = _elements.Where(filter.Passes).ToList();
            return this;
        }

        public FilteredElementCollector WhereElementIsNotElementType() => WherePasses(new ElementClassFilter(typeof(ElementType), true));

        public FilteredElementCollector Excluding(ICollection<ElementId> ids)
        {
            _elements = _elements.Where(e => !ids.Contains(e.Id)).ToList();
            return this;
        }

        public IList<Element> ToElements() => _elements.ToList();
        public ICollection<ElementId> ToElementIds() => _elements.Select(e => e.Id).ToList();

        public IEnumerator<Element> GetEnumerator() => _elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum ExportUnit { Default, Inch, Foot, Millimeter, Centimeter, Meter }

    public class BaseExportOptions
    {
        public static IList<string> GetPredefinedSetupNames(Document document)
            => document.elements.OfType<ExportDWGSettings>().Select(s => s.Name).ToList();
    }

    public class DWGExportOptions : BaseExportOptions
    {
        public ExportUnit TargetUnit { get; set; } = ExportUnit.Default;
        public bool SharedCoords { get; set; }

        /// <summary>The options of the named setup, or null when the document has none of that name.</summary>
        public static DWGExportOptions GetPredefinedOptions(Document document, string setupName)
        {
            ExportDWGSettings setup = document.elements.OfType<ExportDWGSettings>().FirstOrDefault(s => s.Name == setupName);
            // Only the target unit is taken from the setup, while Revit fills in all of the
            // setup's settings.
            return setup == null ? null : new DWGExportOptions { TargetUnit = setup.unit };
        }
    }

    public enum NavisworksExportScope { Model, View, SelectedElements }

    public class NavisworksExportOptions
    {
        public NavisworksExportScope ExportScope { get; set; }
        public ElementId ViewId { get; set; } = ElementId.InvalidElementId;
    }

    public static class OptionalFunctionalityUtils
    {
        /// <summary>
        /// This always gives true, while Revit answers by whether the Navisworks exporter is
        /// installed.
        /// </summary>
        public static bool IsNavisworksExporterAvailable() => true;
    }

    public interface IExportContext { }

    public class CustomExporter
    {
        public CustomExporter(Document document, IExportContext context) { }

        public bool IncludeGeometricObjects { get; set; }
        public bool ShouldStopOnError { get; set; }

        /// <summary>
        /// Revit runs the export through the context, but here the call always throws.
        /// </summary>
        public void Export(View3D view) => throw new NotSupportedException("Custom export is not part of this stand-in.");
    }

    public enum DisplayUnitType { DUT_UNDEFINED, DUT_DECIMAL_FEET, DUT_DECIMAL_INCHES, DUT_MILLIMETERS, DUT_CENTIMETERS, DUT_METERS }

    public enum UnitType { UT_Length }

    public enum UnitSymbolType { UST_NONE }

    public class Units
    {
        /// <summary>
        /// The unit type and the document's settings are ignored, and the symbol is always
        /// UST_NONE, while Revit returns the document's format options for that unit type.
        /// </summary>
        public FormatOptions GetFormatOptions(UnitType unitType) => new FormatOptions();
    }

    public class FormatOptions
    {
        public UnitSymbolType UnitSymbol => UnitSymbolType.UST_NONE;
    }

    public static class UnitUtils
    {
        /// <summary>Converts a length from Revit's internal feet.</summary>
        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit)
        {
            switch (displayUnit)
            {
                case DisplayUnitType.DUT_DECIMAL_FEET: return value;
                case DisplayUnitType.DUT_DECIMAL_INCHES: return value * 12.0;
                case DisplayUnitType.DUT_MILLIMETERS: return value * 304.8;
                case DisplayUnitType.DUT_CENTIMETERS: return value * 30.48;
                case DisplayUnitType.DUT_METERS: return value * 0.3048;
                // Revit also converts units of other kinds, such as areas, but here every
                // non-length unit throws.
                default: throw new Autodesk.Revit.Exceptions.ArgumentException("The unit is not a length unit.");
            }
        }
    }

    public class LinkElementId { }

    public class CategorySet { }

    public class ElementSet { }
}

namespace Autodesk.Revit.DB.Architecture
{
    public class RoomTag : Element { }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : Element { }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : Element { }
}

namespace Autodesk.Revit.DB.Electrical
{
    public class Wire : Element { }
}

namespace Autodesk.Revit.Attributes
{
    using System;

    public enum TransactionMode { Manual, ReadOnly }
    public enum RegenerationOption { Manual }
    public enum JournalingMode { UsingCommandData, NoCommandData }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        public RegenerationOption Option { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class JournalingAttribute : Attribute
    {
        public JournalingAttribute(JournalingMode mode) { Mode = mode; }
        public JournalingMode Mode { get; }
    }
}

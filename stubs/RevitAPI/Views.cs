// Stand-in for the Revit API (not Autodesk's code): views, view ranges, crop regions, section boxes
// and graphic overrides, kept on the view so that what the add-in did can be read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewType { Undefined, FloorPlan, CeilingPlan, Elevation, ThreeD, Section }

    public enum ViewFamily { FloorPlan, CeilingPlan, ThreeDimensional, Section, Elevation }

    public class View : Element
    {
        internal readonly HashSet<ElementId> hidden = new HashSet<ElementId>();
        internal Dictionary<ElementId, OverrideGraphicSettings> filterOverrides = new Dictionary<ElementId, OverrideGraphicSettings>();
        internal IList<CurveLoop> cropShape = new List<CurveLoop>();
        private ElementId _templateId = ElementId.InvalidElementId;

        internal View(ViewType viewType, Level level, bool isTemplate)
        {
            ViewType = viewType;
            GenLevel = level;
            IsTemplate = isTemplate;
        }

        public ViewType ViewType { get; }
        public Level GenLevel { get; }
        public bool IsTemplate { get; }
        public bool CropBoxActive { get; set; }
        /// <summary>
        /// Always an empty box in this stub, whereas Revit gives the view's extent.
        /// </summary>
        public BoundingBoxUV Outline => new BoundingBoxUV();

        /// <summary>As in Revit, a name that another view of the same type has is refused.</summary>
        public override string Name
        {
            get { return base.Name; }
            set
            {
                if (Document.elements.OfType<View>().Any(v => v != this && v.ViewType == ViewType && v.Name == value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Name must be unique. The name \"" + value + "\" is already in use.");
                base.Name = value;
            }
        }

        public string ViewName
        {
            get { return Name; }
            set { Name = value; }
        }

        public ElementId ViewTemplateId
        {
            get { return _templateId; }
            set
            {
                View template = Document.GetElement(value) as View;
                if (value != ElementId.InvalidElementId && (template == null || !template.IsTemplate))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The id is not a view template of this document.");
                _templateId = value;
            }
        }

        internal View SetName(string name)
        {
            base.Name = name;
            return this;
        }

        internal string FreeName(string stem)
        {
            string name = stem;
            for (int i = 1; Document.elements.OfType<View>().Any(v => v.ViewType == ViewType && v.Name == name); i++)
                name = stem + " " + i;
            return name;
        }

        public void HideElements(ICollection<ElementId> elementIds)
        {
            foreach (ElementId id in elementIds)
            {
                Element element = Document.GetElement(id);
                if (element == null || !element.CanBeHidden(this))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Element " + id + " cannot be hidden in this view.");
                hidden.Add(id);
            }
        }

        public ViewCropRegionShapeManager GetCropRegionShapeManager() => new ViewCropRegionShapeManager(this);

        public void SetFilterOverrides(ElementId filterElementId, OverrideGraphicSettings settings)
        {
            if (!(Document.GetElement(filterElementId) is FilterElement))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The id is not a filter of this document.");
            filterOverrides[filterElementId] = settings;
        }

        public ICollection<ElementId> GetFilters() => filterOverrides.Keys.ToList();

        public OverrideGraphicSettings GetFilterOverrides(ElementId filterElementId) => filterOverrides[filterElementId];

        /// <summary>
        /// Does nothing here, so element overrides cannot be read back, unlike Revit, which applies
        /// them to the element in this view.
        /// </summary>
        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings settings) { }

        internal override Element CopyTo(Document target)
        {
            View copy = (View)base.CopyTo(target);
            copy.filterOverrides = new Dictionary<ElementId, OverrideGraphicSettings>();
            copy.cropShape = new List<CurveLoop>();
            return copy;
        }
    }

    public class ViewPlan : View
    {
        private PlanViewRange _viewRange = new PlanViewRange();

        internal ViewPlan(ViewType viewType, Level level, bool isTemplate) : base(viewType, level, isTemplate)
        {
            if (viewType == ViewType.CeilingPlan)
            {
                _viewRange.SetOffset(PlanViewPlane.BottomClipPlane, 7.5);
                _viewRange.SetOffset(PlanViewPlane.CutPlane, 7.5);
                _viewRange.SetLevelId(PlanViewPlane.TopClipPlane, PlanViewRange.LevelAbove);
                _viewRange.SetLevelId(PlanViewPlane.ViewDepthPlane, PlanViewRange.LevelAbove);
            }
        }

        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            ViewFamilyType type = document.GetElement(viewFamilyTypeId) as ViewFamilyType;
            Level level = document.GetElement(levelId) as Level;
            if (type == null || (type.ViewFamily != ViewFamily.FloorPlan && type.ViewFamily != ViewFamily.CeilingPlan))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The view family type is not a floor or ceiling plan type.");
            if (level == null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The level id is not a level of this document.");
            ViewPlan view = document.Add(new ViewPlan(type.ViewFamily == ViewFamily.FloorPlan ? ViewType.FloorPlan : ViewType.CeilingPlan, level, false));
            view.SetName(view.FreeName(level.Name));
            return view;
        }

        public PlanViewRange GetViewRange() => _viewRange.Copy();

        /// <summary>
        /// Refuses planes out of order: a floor plan looks down (top, cut, bottom, depth), a ceiling
        /// plan looks up (bottom, cut, top, depth).
        /// </summary>
        public void SetViewRange(PlanViewRange viewRange)
        {
            double top = Elevation(viewRange, PlanViewPlane.TopClipPlane);
            double cut = Elevation(viewRange, PlanViewPlane.CutPlane);
            double bottom = Elevation(viewRange, PlanViewPlane.BottomClipPlane);
            double depth = Elevation(viewRange, PlanViewPlane.ViewDepthPlane);
            bool ordered = ViewType == ViewType.CeilingPlan
                ? bottom <= cut && cut <= top && top <= depth
                : depth <= bottom && bottom <= cut && cut <= top;
            if (!ordered)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The view range planes are not in order.");
            _viewRange = viewRange.Copy();
        }

        /// <summary>The elevation of a plane; "level above" of the top level is as unlimited.</summary>
        public double Elevation(PlanViewRange viewRange, PlanViewPlane plane)
        {
            ElementId id = viewRange.GetLevelId(plane);
            bool upward = plane == PlanViewPlane.TopClipPlane || (ViewType == ViewType.CeilingPlan && plane == PlanViewPlane.ViewDepthPlane);
            Level level = id == PlanViewRange.Current ? GenLevel
                : id == PlanViewRange.LevelAbove ? Document.elements.OfType<Level>().Where(l => l.Elevation > GenLevel.Elevation).OrderBy(l => l.Elevation).FirstOrDefault()
                : Document.GetElement(id) as Level;
            if (level == null)
                return upward ? double.PositiveInfinity : double.NegativeInfinity;
            return level.Elevation + viewRange.GetOffset(plane);
        }
    }

    public enum PlanViewPlane { TopClipPlane, CutPlane, BottomClipPlane, UnderlayBottom, ViewDepthPlane }

    public class PlanViewRange
    {
        public static readonly ElementId Current = new ElementId(-2);
        public static readonly ElementId LevelAbove = new ElementId(-3);
        public static readonly ElementId Unlimited = new ElementId(-5);

        private Dictionary<PlanViewPlane, ElementId> _levels = new Dictionary<PlanViewPlane, ElementId>
        {
            { PlanViewPlane.TopClipPlane, LevelAbove }, { PlanViewPlane.CutPlane, Current },
            { PlanViewPlane.BottomClipPlane, Current }, { PlanViewPlane.ViewDepthPlane, Current },
        };
        private Dictionary<PlanViewPlane, double> _offsets = new Dictionary<PlanViewPlane, double>
        {
            { PlanViewPlane.TopClipPlane, 0 }, { PlanViewPlane.CutPlane, 4 },
            { PlanViewPlane.BottomClipPlane, 0 }, { PlanViewPlane.ViewDepthPlane, 0 },
        };

        public ElementId GetLevelId(PlanViewPlane plane) => _levels[plane];
        public double GetOffset(PlanViewPlane plane) => _offsets[plane];
        public void SetLevelId(PlanViewPlane plane, ElementId levelId) => _levels[plane] = levelId;
        public void SetOffset(PlanViewPlane plane, double offset) => _offsets[plane] = offset;

        internal PlanViewRange Copy()
            => new PlanViewRange
            {
                _levels = new Dictionary<PlanViewPlane, ElementId>(_levels),
                _offsets = new Dictionary<PlanViewPlane, double>(_offsets),
            };
    }

    public class ViewCropRegionShapeManager
    {
        private readonly View _view;

        internal ViewCropRegionShapeManager(View view) { _view = view; }

        /// <summary>A valid shape is a closed loop of three or more curves that encloses an area.</summary>
        public bool IsCropRegionShapeValid(CurveLoop boundary)
        {
            // Only the endpoint joins and a non-zero area are checked here, so arcs and
            // self-intersecting loops pass, while Revit accepts only a non-self-intersecting loop
            // of straight lines.
            List<Curve> curves = boundary.ToList();
            if (curves.Count < 3) return false;
            double area = 0;
            for (int i = 0; i < curves.Count; i++)
            {
                XYZ a = curves[i].GetEndPoint(0), b = curves[i].GetEndPoint(1);
                if (!b.IsAlmostEqualTo(curves[(i + 1) % curves.Count].GetEndPoint(0))) return false;
                area += a.X * b.Y - b.X * a.Y;
            }
            return Math.Abs(area) > 1e-9;
        }

        public void SetCropShape(CurveLoop boundary)
        {
            if (!IsCropRegionShapeValid(boundary))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The crop shape is not valid.");
            _view.cropShape = new List<CurveLoop> { boundary };
        }

        public IList<CurveLoop> GetCropShape() => new List<CurveLoop>(_view.cropShape);
    }

    public class View3D : View
    {
        private BoundingBoxXYZ _sectionBox = new BoundingBoxXYZ { Min = new XYZ(-1000, -1000, -1000), Max = new XYZ(1000, 1000, 1000) };

        internal View3D(bool isTemplate) : base(ViewType.ThreeD, null, isTemplate) { }

        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            ViewFamilyType type = document.GetElement(viewFamilyTypeId) as ViewFamilyType;
            if (type == null || type.ViewFamily != ViewFamily.ThreeDimensional)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The view family type is not a 3D type.");
            View3D view = document.Add(new View3D(false));
            view.SetName(view.FreeName("3D View"));
            return view;
        }

        public BoundingBoxXYZ GetSectionBox() => _sectionBox.Copy();

        public void SetSectionBox(BoundingBoxXYZ box)
        {
            if (box.Min.X >= box.Max.X || box.Min.Y >= box.Max.Y || box.Min.Z >= box.Max.Z)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The section box is empty.");
            _sectionBox = box.Copy();
        }

        /// <summary>
        /// Ignored in this stub; Revit turns the view to the given eye, up and forward directions.
        /// </summary>
        public void SetOrientation(ViewOrientation3D orientation) { }
    }

    public class ViewOrientation3D
    {
        public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection) { }
    }

    public class OverrideGraphicSettings
    {
        public bool IsProjectionFillPatternVisible { get; private set; } = true;
        public bool IsCutFillPatternVisible { get; private set; } = true;

        public OverrideGraphicSettings SetProjectionFillPatternVisible(bool visible)
        {
            IsProjectionFillPatternVisible = visible;
            return this;
        }

        public OverrideGraphicSettings SetCutFillPatternVisible(bool visible)
        {
            IsCutFillPatternVisible = visible;
            return this;
        }
    }

    public class BrowserOrganization
    {
        /// <summary>
        /// A bare new object here rather than the document's current browser organization that
        /// Revit returns.
        /// </summary>
        public static BrowserOrganization GetCurrentBrowserOrganizationForViews(Document document) => new BrowserOrganization();
    }
}

// Stand-in for the Revit API (not Autodesk's code): the elements, the document and the model file
// reader that the LevelUp add-in calls, working over an in-memory model read from a plain text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId : IComparable<ElementId>
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);

        public ElementId(int id) { IntegerValue = id; }

        public int IntegerValue { get; }

        public int CompareTo(ElementId other) => IntegerValue.CompareTo(other.IntegerValue);
        public override bool Equals(object obj) => obj is ElementId other && other.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public override string ToString() => IntegerValue.ToString(CultureInfo.InvariantCulture);

        public static bool operator ==(ElementId a, ElementId b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    public class Element
    {
        internal BuiltInCategory? category;
        internal Dictionary<BuiltInParameter, Parameter> parameters = new Dictionary<BuiltInParameter, Parameter>();
        private string _name = "";

        public ElementId Id { get; internal set; }
        public Document Document { get; internal set; }
        public ElementId LevelId { get; internal set; } = ElementId.InvalidElementId;
        internal BoundingBoxXYZ extents;

        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// This always gives InvalidElementId, while Revit returns the id of the element's type.
        /// </summary>
        public ElementId GetTypeId() => ElementId.InvalidElementId;

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            Parameter p;
            if (!parameters.TryGetValue(parameterId, out p))
            {
                // Revit returns null when the element has no such parameter, but here a new empty
                // one is made and kept, so the call never gives null.
                p = new Parameter();
                parameters[parameterId] = p;
            }
            return p;
        }

        /// <summary>Only model elements placed on a level (floors, roofs) can be hidden in a view.</summary>
        public bool CanBeHidden(View view) => extents != null;

        /// <summary>
        /// The view is ignored, while Revit gives the box as the element appears in that view.
        /// </summary>
        public BoundingBoxXYZ get_BoundingBox(View view) => extents;

        public bool IsHidden(View view) => view.hidden.Contains(Id);

        internal virtual Element CopyTo(Document target)
        {
            Element copy = (Element)MemberwiseClone();
            copy.parameters = new Dictionary<BuiltInParameter, Parameter>(parameters);
            copy.Document = target;
            return copy;
        }
    }

    public class Parameter
    {
        private object _value;

        public double AsDouble() => _value is double d ? d : 0.0;
        /// <summary>
        /// Revit throws outside a transaction and returns false for a read-only parameter or a
        /// wrong storage type, but here any value is stored and true is returned.
        /// </summary>
        public bool Set(double value) { _value = value; return true; }
        public bool Set(ElementId value) { _value = value; return true; }
    }

    public class ElementType : Element
    {
        public string FamilyName { get; internal set; } = "";
    }

    public class ViewFamilyType : ElementType
    {
        public ViewFamily ViewFamily { get; internal set; }
    }

    public class Family : Element { }

    public class Level : Element
    {
        public double Elevation { get; internal set; }
    }

    public class Floor : Element { }

    public class RoofBase : Element { }

    public class Instance : Element
    {
        internal Transform transform = new Transform();
        public Transform GetTotalTransform() => transform;
    }

    public class ProjectLocation : Instance { }

    public class ProjectLocationSet : List<ProjectLocation> { }

    public class FilterElement : Element
    {
        public static bool IsNameUnique(Document document, string name)
            => !document.elements.OfType<FilterElement>().Any(f => f.Name == name);
    }

    public class SelectionFilterElement : FilterElement
    {
        private List<ElementId> _ids = new List<ElementId>();

        public static SelectionFilterElement Create(Document document, string name)
        {
            if (!IsNameUnique(document, name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The name is already in use by another filter.");
            return document.Add(new SelectionFilterElement { Name = name });
        }

        /// <summary>
        /// Unlike Revit, no open transaction is needed here.
        /// </summary>
        public void SetElementIds(ICollection<ElementId> ids) { _ids = new List<ElementId>(ids); }
        public ICollection<ElementId> GetElementIds() => new List<ElementId>(_ids);
    }

    public class ExportDWGSettings : Element
    {
        internal ExportUnit unit;

        public static ExportDWGSettings Create(Document document, string name, DWGExportOptions options)
        {
            if (document.elements.OfType<ExportDWGSettings>().Any(s => s.Name == name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("An export setup named " + name + " already exists.");
            return document.Add(new ExportDWGSettings { Name = name, unit = options.TargetUnit });
        }
    }

    public class Document
    {
        internal readonly List<Element> elements = new List<Element>();
        internal int nextId = 1000;
        internal Transaction openTransaction;
        internal Autodesk.Revit.UI.Selection.PickedBox pickedBox;
        private ElementId _activeViewId = ElementId.InvalidElementId;
        private ElementId _activeLocationId = ElementId.InvalidElementId;

        public string PathName { get; internal set; } = "";
        public Autodesk.Revit.Creation.Document Create { get; } = new Autodesk.Revit.Creation.Document();

        public View ActiveView
        {
            get { return GetElement(_activeViewId) as View; }
            internal set { _activeViewId = value == null ? ElementId.InvalidElementId : value.Id; }
        }

        public ProjectLocation ActiveProjectLocation
        {
            get { return GetElement(_activeLocationId) as ProjectLocation; }
            set { RequireTransaction(); _activeLocationId = value.Id; }
        }

        public ProjectLocationSet ProjectLocations
        {
            get
            {
                ProjectLocationSet set = new ProjectLocationSet();
                set.AddRange(elements.OfType<ProjectLocation>());
                return set;
            }
        }

        public Element GetElement(ElementId id) => elements.FirstOrDefault(e => e.Id == id);

        public Units GetUnits() => new Units();

        /// <summary>
        /// This does nothing and reports success, while Revit closes the document and by default
        /// saves its changes.
        /// </summary>
        public bool Close() => true;

        /// <summary>Writes the DWG export of the given views into folder/name (".dwg" added when the name has none).</summary>
        public bool Export(string folder, string name, ICollection<ElementId> views, DWGExportOptions options)
        {
            // A short line of text is written rather than a real DWG file.
            string text = "DWG export (" + options.TargetUnit + ") of " + string.Join(", ", views.Select(v => ((View)GetElement(v)).ViewName));
            WriteExport(folder, name, ".dwg", text);
            return true;
        }

        /// <summary>Writes the Navisworks export of the options' view into folder/name (".nwc" added when the name has none).</summary>
        public bool Export(string folder, string name, NavisworksExportOptions options)
        {
            // ExportScope is ignored and only this view is written, while Revit exports the whole
            // model for the Model scope.
            View view = GetElement(options.ViewId) as View;
            if (view == null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The view to export is not in this document.");
            WriteExport(folder, name, ".nwc", "Navisworks export of " + view.ViewName);
            return true;
        }

        private static void WriteExport(string folder, string name, string extension, string text)
        {
            if (!Path.HasExtension(name))
                name += extension;
            File.WriteAllText(Path.Combine(folder, name), text + Environment.NewLine);
        }

        internal T Add<T>(T element) where T : Element
        {
            RequireTransaction();
            return AddElement(element);
        }

        internal T AddElement<T>(T element) where T : Element
        {
            element.Id = new ElementId(nextId++);
            element.Document = this;
            elements.Add(element);
            return element;
        }

        internal void RequireTransaction()
        {
            if (openTransaction == null)
                throw new Autodesk.Revit.Exceptions.ModificationOutsideTransactionException();
        }

        /// <summary>
        /// Reads a model file: one item a line, fields split by '|', '#' starts a comment.
        /// level|name|elevation; floorplan|name|level[|template]; ceilingplan|name|level[|template];
        /// view3d|name[|template]; floor|level|minX,minY,maxX,maxY; roof|level|minX,minY,maxX,maxY;
        /// basepoint|elevation; location|name|x,y,z[|active]; dwgsetup|name|unit; activeview|name;
        /// pickbox|x1,y1|x2,y2.
        /// </summary>
        internal static Document Read(string path)
        {
            Document doc = new Document { PathName = path };
            foreach (ViewFamily family in Enum.GetValues(typeof(ViewFamily)))
                doc.AddElement(new ViewFamilyType { ViewFamily = family, Name = family.ToString(), FamilyName = family.ToString() });

            foreach (string rawLine in File.ReadAllLines(path))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] f = line.Split('|');
                bool isTemplate = f.Last() == "template";
                switch (f[0])
                {
                    case "level":
                        doc.AddElement(new Level { Name = f[1], Elevation = Number(f[2]) });
                        break;
                    case "floorplan":
                    case "ceilingplan":
                        doc.AddElement(new ViewPlan(f[0] == "floorplan" ? ViewType.FloorPlan : ViewType.CeilingPlan, doc.LevelNamed(f[2]), isTemplate)).SetName(f[1]);
                        break;
                    case "view3d":
                        doc.AddElement(new View3D(isTemplate)).SetName(f[1]);
                        break;
                    case "floor":
                    case "roof":
                        Level level = doc.LevelNamed(f[1]);
                        double[] box = Numbers(f[2]);
                        Element item = f[0] == "floor" ? (Element)new Floor() : new RoofBase();
                        item.LevelId = level.Id;
                        item.extents = new BoundingBoxXYZ { Min = new XYZ(box[0], box[1], level.Elevation), Max = new XYZ(box[2], box[3], level.Elevation) };
                        doc.AddElement(item);
                        break;
                    case "basepoint":
                        Element basePoint = doc.AddElement(new Element { category = BuiltInCategory.OST_ProjectBasePoint, Name = "Project Base Point" });
                        basePoint.get_Parameter(BuiltInParameter.BASEPOINT_ELEVATION_PARAM).Set(Number(f[1]));
                        break;
                    case "location":
                        double[] origin = Numbers(f[2]);
                        ProjectLocation location = doc.AddElement(new ProjectLocation { Name = f[1] });
                        location.transform.Origin = new XYZ(origin[0], origin[1], origin[2]);
                        if (f.Length > 3 && f[3] == "active") doc._activeLocationId = location.Id;
                        break;
                    case "dwgsetup":
                        doc.AddElement(new ExportDWGSettings { Name = f[1], unit = (ExportUnit)Enum.Parse(typeof(ExportUnit), f[2]) });
                        break;
                    case "activeview":
                        doc.ActiveView = doc.elements.OfType<View>().First(v => v.Name == f[1]);
                        break;
                    case "pickbox":
                        double[] a = Numbers(f[1]), b = Numbers(f[2]);
                        doc.pickedBox = new Autodesk.Revit.UI.Selection.PickedBox(new XYZ(a[0], a[1], 0), new XYZ(b[0], b[1], 0));
                        break;
                    default:
                        throw new InvalidDataException("Unknown model line: " + line);
                }
            }
            return doc;
        }

        private Level LevelNamed(string name)
            => name.Length == 0 ? null : elements.OfType<Level>().First(l => l.Name == name);

        private static double Number(string s) => double.Parse(s, CultureInfo.InvariantCulture);
        private static double[] Numbers(string s) => s.Split(',').Select(Number).ToArray();
    }

    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private string _name;
        private List<Element> _before;
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public Transaction(Document document) { _document = document; }
        public Transaction(Document document, string name) { _document = document; _name = name; }

        public TransactionStatus Start() => Start(_name);

        public TransactionStatus Start(string name)
        {
            if (_document.openTransaction != null)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Another transaction is already open.");
            _name = name;
            _before = new List<Element>(_document.elements);
            _document.openTransaction = this;
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => End(TransactionStatus.Committed);

        /// <summary>Drops the elements added since Start.</summary>
        public TransactionStatus RollBack()
        {
            // Only the element list is restored, so changes made to existing elements, parameter
            // values or the active project location stay, while Revit undoes every change of the
            // transaction.
            if (_status == TransactionStatus.Started)
            {
                _document.elements.Clear();
                _document.elements.AddRange(_before);
            }
            return End(TransactionStatus.RolledBack);
        }

        private TransactionStatus End(TransactionStatus status)
        {
            if (_status != TransactionStatus.Started)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has not been started.");
            _document.openTransaction = null;
            return _status = status;
        }

        public void Dispose()
        {
            if (_status == TransactionStatus.Started) RollBack();
        }
    }

    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Pending, Error }

    public static class ElementTransformUtils
    {
        /// <summary>Copies the elements from one document into another; the copies get ids of the target.</summary>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy,
            Document destinationDocument, Transform transform, CopyPasteOptions options)
        {
            destinationDocument.RequireTransaction();
            List<ElementId> copied = new List<ElementId>();
            foreach (ElementId id in elementsToCopy)
            {
                Element source = sourceDocument.GetElement(id);
                if (source == null)
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Element " + id + " is not in the source document.");
                // The transform and options are ignored, and each copy is a shallow clone that
                // shares the source's extents and transform objects, while Revit places the copies
                // by the transform.
                copied.Add(destinationDocument.AddElement(source.CopyTo(destinationDocument)).Id);
            }
            return copied;
        }
    }

    public class CopyPasteOptions { }
}

namespace Autodesk.Revit.Creation
{
    public class Document
    {
        /// <summary>
        /// Revit creates a room tag, but here the call always throws.
        /// </summary>
        public Autodesk.Revit.DB.Architecture.RoomTag NewRoomTag(Autodesk.Revit.DB.LinkElementId roomId, Autodesk.Revit.DB.UV point, Autodesk.Revit.DB.ElementId viewId)
            => throw new NotSupportedException("Room tags are not part of this stand-in.");
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    using Autodesk.Revit.DB;

    public class Application
    {
        /// <summary>
        /// This is a fixed value, while Revit gives the version of the running application.
        /// </summary>
        public string VersionNumber => "2020";

        /// <summary>Opens a model file (see Document.Read for its format).</summary>
        public Document OpenDocumentFile(string fileName) => Document.Read(fileName);
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.Exception
    {
        public ApplicationException(string message) : base(message) { }
    }

    public class ArgumentException : ApplicationException
    {
        public ArgumentException(string message) : base(message) { }
    }

    public class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }

    public class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException() : base("Attempt to modify the model outside of transaction.") { }
    }

    public class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException(string message) : base(message) { }
    }
}

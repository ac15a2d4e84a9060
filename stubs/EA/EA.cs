// Stand-in for the EA API of Sparx Enterprise Architect, the Windows host program that loads the add-in.
// EA is not rebuilt: this is a plain in-memory object model with only the members the add-in calls
// (packages own packages, elements and diagrams; ids and GUIDs are valid as soon as an object exists).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EA
{
    public enum ObjectType { otNone, otElement, otPackage, otConnector, otDiagram, otAttribute, otModel }

    public class Collection : IEnumerable
    {
        private readonly List<object> own = new List<object>();
        private readonly Func<List<object>> view;
        private readonly Func<string, string, object> make;
        private readonly Action<object> forget;

        internal Collection(Func<string, string, object> make, Action<object> forget = null, Func<List<object>> view = null)
        {
            this.make = make;
            this.forget = forget;
            this.view = view;
        }

        private List<object> Items => view != null ? view() : own;
        public short Count => (short)Items.Count;
        public object GetAt(short index) => Items[index];

        /// <summary>
        /// AddNew puts the object in the collection at once in this stub, unlike EA, where a new
        /// item is saved by its Update and appears in the collection after Refresh.
        /// </summary>
        public object AddNew(string name, string type)
        {
            object o = make(name, type);
            if (view == null) own.Add(o);
            return o;
        }

        public void Delete(short index)
        {
            object o = Items[index];
            own.Remove(o);
            forget?.Invoke(o);
        }

        /// <summary>
        /// Does nothing here, where EA reloads the collection from the repository.
        /// </summary>
        public void Refresh() { }
        public IEnumerator GetEnumerator() => new List<object>(Items).GetEnumerator();
    }

    public class Repository
    {
        private int lastId;
        private object selected;
        internal readonly Dictionary<int, Package> packages = new Dictionary<int, Package>();
        internal readonly Dictionary<int, Element> elements = new Dictionary<int, Element>();
        internal readonly Dictionary<int, Connector> connectors = new Dictionary<int, Connector>();
        internal readonly Dictionary<int, Diagram> diagrams = new Dictionary<int, Diagram>();
        private readonly Project project = new Project();

        public Repository()
        {
            Models = new Collection((name, type) => new Package(this, name, 0), o => packages.Remove(((Package)o).PackageID));
        }

        /// <summary>
        /// One counter numbers packages, elements, attributes, connectors and diagrams alike, so no
        /// two objects share an id, while EA numbers each kind separately.
        /// </summary>
        internal int NewId() => ++lastId;
        internal static string NewGuid() => "{" + Guid.NewGuid().ToString().ToUpper() + "}";

        public Collection Models { get; }
        public string ConnectionString { get; set; } = "";

        public Package GetPackageByID(int id) => packages.TryGetValue(id, out Package p) ? p : throw new ArgumentException("Can't find matching ID");
        public Element GetElementByID(int id) => elements.TryGetValue(id, out Element e) ? e : throw new ArgumentException("Can't find matching ID");
        public Connector GetConnectorByID(int id) => connectors.TryGetValue(id, out Connector c) ? c : throw new ArgumentException("Can't find matching ID");
        public Element GetElementByGuid(string guid) => elements.Values.FirstOrDefault(e => e.ElementGUID == guid);
        public Connector GetConnectorByGuid(string guid) => connectors.Values.FirstOrDefault(c => c.ConnectorGUID == guid);
        internal Diagram GetDiagramByGuid(string guid) => diagrams.Values.FirstOrDefault(d => d.DiagramGUID == guid);
        public Project GetProjectInterface() => project;

        /// <summary>selects an item of the project browser (a package, an element or a diagram)</summary>
        public bool ShowInProjectView(object item)
        {
            selected = item;
            return true;
        }

        public Package GetTreeSelectedPackage()
        {
            switch (selected)
            {
                case Package p: return p;
                case Element e: return GetPackageByID(e.PackageID);
                case Diagram d: return GetPackageByID(d.PackageID);
                default: return null;
            }
        }

        public object GetTreeSelectedObject() => selected;

        public ObjectType GetTreeSelectedItemType()
        {
            switch (selected)
            {
                case Package _: return ObjectType.otPackage;
                case Element _: return ObjectType.otElement;
                case Diagram _: return ObjectType.otDiagram;
                default: return ObjectType.otNone;
            }
        }

        /// <summary>
        /// These diagram and view calls do nothing in this stub, while EA acts on the diagrams and
        /// browser it shows.
        /// </summary>
        public void CloseDiagram(int diagramID) { }
        public void OpenDiagram(int diagramID) { }
        public void ActivateDiagram(int diagramID) { }
        public void ReloadDiagram(int diagramID) { }
        public void SaveAllDiagrams() { }
        public void RefreshModelView(int packageID) { }
        public void RefreshOpenDiagrams(bool fullReload) { }
    }

    /// <summary>EA's renderer and layout engine are not rebuilt.</summary>
    public class Project
    {
        private static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

        /// <summary>writes a blank placeholder image at fileName</summary>
        public bool PutDiagramImageToFile(string diagramGUID, string fileName, int type)
        {
            // diagramGUID and type are ignored here, whereas EA renders the diagram named by the
            // GUID in the format given by type.
            if (Directory.Exists(fileName)) return false;
            File.WriteAllBytes(fileName, BlankPng);
            return true;
        }

        /// <summary>
        /// Returns true without moving anything, unlike EA, which lays the diagram out.
        /// </summary>
        public bool LayoutDiagramEx(string diagramGUID, int layoutStyle, int iterations, int layerSpacing, int columnSpacing, bool saveToDiagram) => true;
    }

    public class Package
    {
        private readonly Repository repo;
        private string name;

        internal Package(Repository repo, string name, int parentID)
        {
            this.repo = repo;
            PackageID = repo.NewId();
            PackageGUID = Repository.NewGuid();
            ParentID = parentID;
            repo.packages[PackageID] = this;
            Element = new Element(repo, name, "Package", parentID) { MiscData = { [0] = PackageID.ToString() } };
            Element.ElementGUID = PackageGUID;
            Name = name;
            Packages = new Collection((n, t) => new Package(repo, n, PackageID), o => repo.packages.Remove(((Package)o).PackageID));
            Elements = new Collection((n, t) => new Element(repo, n, t, PackageID), o => repo.elements.Remove(((Element)o).ElementID));
            Diagrams = new Collection((n, t) => new Diagram(repo, n, t, PackageID), o => repo.diagrams.Remove(((Diagram)o).DiagramID));
        }

        public string Name
        {
            get => name;
            set { name = value; Element.Name = value; }
        }
        public string Notes { get; set; } = "";
        public int PackageID { get; }
        public string PackageGUID { get; }
        public int ParentID { get; set; }
        public string StereotypeEx { get => Element.StereotypeEx; set => Element.StereotypeEx = value; }
        public Collection Packages { get; }
        public Collection Elements { get; }
        public Collection Diagrams { get; }
        public Collection Connectors => Element.Connectors;
        public Element Element { get; }
        /// <summary>
        /// Update here saves nothing and always returns true, as does every Update in this stub,
        /// while EA writes the object to the repository and can return false.
        /// </summary>
        public bool Update() => true;
    }

    public class Element
    {
        private readonly Repository repo;
        private string stereotypeEx = "";

        internal Element(Repository repo, string name, string type, int packageID)
        {
            this.repo = repo;
            Name = name;
            Type = type;
            PackageID = packageID;
            ElementID = repo.NewId();
            ElementGUID = Repository.NewGuid();
            repo.elements[ElementID] = this;
            Attributes = new Collection((n, t) => new Attribute(repo, n, t, ElementID));
            Constraints = new Collection((n, t) => new Constraint { Name = n, Type = t });
            TaggedValues = new Collection((n, v) => new TaggedValue { Name = n, Value = v ?? "" });
            Diagrams = new Collection((n, t) => new Diagram(repo, n, t, PackageID) { ParentID = ElementID }, o => repo.diagrams.Remove(((Diagram)o).DiagramID));
            Connectors = new Collection((n, t) => new Connector(repo, n, t, ElementID), o => repo.connectors.Remove(((Connector)o).ConnectorID),
                () => repo.connectors.Values.Where(c => c.ClientID == ElementID || c.SupplierID == ElementID).Cast<object>().ToList());
        }

        public string Name { get; set; }
        public string Type { get; set; }
        public string Stereotype
        {
            get => stereotypeEx.Split(',')[0];
            set => stereotypeEx = value;
        }
        public string StereotypeEx { get => stereotypeEx; set => stereotypeEx = value ?? ""; }
        public string Notes { get; set; } = "";
        public string Abstract { get; set; } = "0";
        public bool IsActive { get; set; }
        public int ElementID { get; }
        public string ElementGUID { get; internal set; }
        public int PackageID { get; set; }
        public string MetaType => Type;
        public string Multiplicity { get; set; } = "";
        public string Status { get; set; } = "";
        public int Subtype { get; set; }
        public string Tag { get; set; } = "";
        public string[] MiscData { get; } = { "", "", "", "", "" };
        public ObjectType ObjectType => ObjectType.otElement;
        public Collection Attributes { get; }
        public Collection Connectors { get; }
        public Collection Constraints { get; }
        public Collection Diagrams { get; }
        public Collection TaggedValues { get; }

        /// <summary>own attributes, then those inherited through Generalization</summary>
        public Collection AttributesEx => new Collection((n, t) => null, null, () =>
        {
            var all = new List<object>();
            var seen = new HashSet<int>();
            var todo = new Queue<Element>(new[] { this });
            while (todo.Count > 0)
            {
                Element e = todo.Dequeue();
                if (!seen.Add(e.ElementID)) continue;
                all.AddRange(e.Attributes.Cast<object>());
                foreach (Connector c in e.Connectors)
                    if (c.Type == "Generalization" && c.ClientID == e.ElementID && repo.elements.ContainsKey(c.SupplierID))
                        todo.Enqueue(repo.elements[c.SupplierID]);
            }
            return all;
        });

        public bool Update() => true;
    }

    public class Attribute
    {
        internal Attribute(Repository repo, string name, string type, int parentID)
        {
            Name = name;
            Type = type ?? "";
            ParentID = parentID;
            AttributeID = repo.NewId();
            AttributeGUID = Repository.NewGuid();
            Constraints = new Collection((n, t) => new AttributeConstraint { Name = n, Type = t });
            TaggedValues = new Collection((n, v) => new AttributeTag { Name = n, Value = v ?? "" });
        }

        public string Name { get; set; }
        public string Type { get; set; }
        public int ClassifierID { get; set; }
        public string Default { get; set; } = "";
        public string Notes { get; set; } = "";
        public string LowerBound { get; set; } = "1";
        public string UpperBound { get; set; } = "1";
        public int Pos { get; set; }
        public string Precision { get; set; } = "";
        public bool IsConst { get; set; }
        public bool IsStatic { get; set; }
        public string Stereotype { get; set; } = "";
        public string StereotypeEx { get; set; } = "";
        public int AttributeID { get; }
        public string AttributeGUID { get; }
        public int ParentID { get; }
        public Collection Constraints { get; }
        public Collection TaggedValues { get; }
        public bool Update() => true;
    }

    public class Connector
    {
        internal Connector(Repository repo, string name, string type, int clientID)
        {
            Name = name ?? "";
            Type = type;
            ClientID = clientID;
            ConnectorID = repo.NewId();
            ConnectorGUID = Repository.NewGuid();
            repo.connectors[ConnectorID] = this;
            Constraints = new Collection((n, t) => new ConnectorConstraint { Name = n, Type = t });
            TaggedValues = new Collection((n, v) => new ConnectorTag { Name = n, Value = v ?? "" });
        }

        public string Type { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; } = "";
        public string Alias { get; set; } = "";
        public string Stereotype { get; set; } = "";
        public string StereotypeEx { get; set; } = "";
        public int ClientID { get; set; }
        public int SupplierID { get; set; }
        public ConnectorEnd ClientEnd { get; } = new ConnectorEnd();
        public ConnectorEnd SupplierEnd { get; } = new ConnectorEnd();
        public int ConnectorID { get; }
        public string ConnectorGUID { get; }
        public string Direction { get; set; } = "Source -> Destination";
        public int Color { get; set; } = -1;
        public int Width { get; set; } = 1;
        public string EventFlags { get; set; } = "";
        public bool IsLeaf { get; set; }
        public bool IsRoot { get; set; }
        public bool IsSpec { get; set; }
        public string StyleEx { get; set; } = "";
        public string Subtype { get; set; } = "";
        public string VirtualInheritance { get; set; } = "";
        public Collection Constraints { get; }
        public Collection TaggedValues { get; }
        public bool Update() => true;
    }

    public class ConnectorEnd
    {
        public ConnectorEnd()
        {
            TaggedValues = new Collection((n, v) => new RoleTag { Tag = n, Value = v ?? "" });
        }

        public string Role { get; set; } = "";
        public string RoleNote { get; set; } = "";
        public string Cardinality { get; set; } = "";
        public string Navigable { get; set; } = "Unspecified";
        public bool IsNavigable { get => Navigable == "Navigable"; set => Navigable = value ? "Navigable" : "Non-Navigable"; }
        public int Aggregation { get; set; }
        public string Alias { get; set; } = "";
        public bool AllowDuplicates { get; set; }
        public string Constraint { get; set; } = "";
        public string Containment { get; set; } = "Unspecified";
        public bool Derived { get; set; }
        public bool DerivedUnion { get; set; }
        public string IsChangeable { get; set; } = "";
        public int Ordering { get; set; }
        public bool OwnedByClassifier { get; set; }
        public string Qualifier { get; set; } = "";
        public string RoleType { get; set; } = "";
        public string Stereotype { get; set; } = "";
        public string StereotypeEx { get; set; } = "";
        public string Visibility { get; set; } = "Public";
        public Collection TaggedValues { get; }
        public bool Update() => true;
    }

    public class Diagram
    {
        internal Diagram(Repository repo, string name, string type, int packageID)
        {
            Name = name;
            Type = type ?? "";
            PackageID = packageID;
            DiagramID = repo.NewId();
            DiagramGUID = Repository.NewGuid();
            repo.diagrams[DiagramID] = this;
            DiagramObjects = new Collection((n, t) => new DiagramObject());
        }

        public string Name { get; set; }
        public string Type { get; set; }
        public string Notes { get; set; } = "";
        public int DiagramID { get; }
        public string DiagramGUID { get; }
        public int PackageID { get; set; }
        public int ParentID { get; set; }
        public bool ShowPackageContents { get; set; }
        public Collection DiagramObjects { get; }
        /// <summary>
        /// Always empty here, while EA gives the text of the last error.
        /// </summary>
        public string GetLastError() => "";
        public bool Update() => true;
    }

    public class DiagramObject
    {
        public int ElementID { get; set; }
        public bool Update() => true;
    }

    public class TaggedValue
    {
        public string Name { get; set; } = "";
        public string Value { get; set; } = "";
        public string Notes { get; set; } = "";
        public bool Update() => true;
    }

    public class AttributeTag : TaggedValue { }

    public class ConnectorTag : TaggedValue { }

    public class RoleTag
    {
        public string BaseClass { get; set; } = "";
        public string Tag { get; set; } = "";
        public string Value { get; set; } = "";
        public bool Update() => true;
    }

    public class Constraint
    {
        public string Name { get; set; } = "";
        public string Type { get; set; } = "";
        public string Notes { get; set; } = "";
        public bool Update() => true;
    }

    public class AttributeConstraint : Constraint { }

    public class ConnectorConstraint : Constraint { }
}

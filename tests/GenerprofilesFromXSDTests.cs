/*
 * Builds a small CIM model in a repository, writes an XSD into the user directory and runs the
 * profile-from-XSD command on the CIM package, then checks the profile package it produces. Small
 * lookup helpers find sub-packages, elements, tagged values and outgoing connectors by name. Other
 * helpers flatten attributes and their constraints into strings, so one assertion can compare a
 * whole member list. The test checks classes, attributes, datatypes with facets, the union made
 * from a choice, generalizations, associations, IsBasedOn dependencies and GUID tags, the diagram,
 * and the settings written back. A second run adds a schema type that has no CIM class, and the
 * test expects one error with the rest of the profile still built.
 */
using System.IO;
using System.Text;
using EA;
using Xunit;

public class GenerprofilesFromXSDTests
{
    /// <summary>
    /// Returns the first direct sub-package with exactly this name, or null. It looks one level
    /// down only, so the caller must pass the package that directly holds the one wanted.
    /// </summary>
    static Package Child(Package pack, string name)
    {
        foreach (Package p in pack.Packages) if (p.Name == name) return p;
        return null;
    }

    /// <summary>
    /// Same lookup for elements directly in the package. When it returns null, the test's next
    /// member access throws, and that throw fails the test.
    /// </summary>
    static Element Elt(Package pack, string name)
    {
        foreach (Element e in pack.Elements) if (e.Name == name) return e;
        return null;
    }

    static string Members(Element e)
    {
        StringBuilder sb = new StringBuilder();
        // Each attribute becomes name:type[lower..upper] plus a space, in collection order, and
        // Trim drops the last space. For example, mRID of type String with bounds 1 and 1 gives
        // mRID:String[1..1]. Empty bounds give [..], as the enumeration literals below show.
        foreach (Attribute a in e.Attributes) sb.Append(a.Name + ":" + a.Type + "[" + a.LowerBound + ".." + a.UpperBound + "] ");
        return sb.ToString().Trim();
    }

    static string Tag(Element e)
    {
        // Only the GUIDBasedOn tag is read. The test compares its value with the GUID of the CIM
        // element that the profile element came from.
        foreach (TaggedValue t in e.TaggedValues) if (t.Name == "GUIDBasedOn") return t.Value;
        return null;
    }

    /// <summary>
    /// Finds the first connector of the given type and stereotype whose client is this element, so
    /// connectors where the element is only the supplier are skipped. With the empty default
    /// stereotype, a stereotyped connector matches only when its stereotype is passed. A non-null
    /// target also restricts the match to that supplier.
    /// </summary>
    static Connector Con(Element e, string type, string stereotype = "", Element to = null)
    {
        foreach (Connector c in e.Connectors)
            if (c.ClientID == e.ElementID && c.Type == type && c.Stereotype == stereotype && (to == null || c.SupplierID == to.ElementID)) return c;
        return null;
    }

    static string Constraints(Element e)
    {
        StringBuilder sb = new StringBuilder();
        foreach (Attribute a in e.Attributes)
            foreach (AttributeConstraint c in a.Constraints) sb.Append(c.Name + "=" + c.Notes + "; ");
        return sb.ToString();
    }

    /// <summary>
    /// A schema with a root element, complex types carrying sawsdl:modelReference values, an
    /// extension of IdentifiedObject inside Switch, a choice inside Terminal, three restricted
    /// simple types, and a one-line Disconnector type placed last.
    /// </summary>
    const string Xsd = @"<?xml version=""1.0"" encoding=""utf-8""?>
<xs:schema xmlns:xs=""http://www.w3.org/2001/XMLSchema"" xmlns:wp=""http://example.org/WiresProfile"" xmlns:sawsdl=""http://www.w3.org/ns/sawsdl"" targetNamespace=""http://example.org/WiresProfile"" elementFormDefault=""qualified"">
  <xs:element name=""WiresDocument"" type=""wp:Switch""/>
  <xs:complexType name=""IdentifiedObject"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#IdentifiedObject"">
    <xs:sequence>
      <xs:element name=""mRID"" type=""xs:string"" minOccurs=""1"" maxOccurs=""1"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#IdentifiedObject.mRID""/>
    </xs:sequence>
  </xs:complexType>
  <xs:complexType name=""Switch"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#Switch"">
    <xs:complexContent>
      <xs:extension base=""wp:IdentifiedObject"">
        <xs:sequence>
          <xs:element name=""normalOpen"" type=""xs:boolean"" minOccurs=""0"" maxOccurs=""1"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#Switch.normalOpen""/>
          <xs:element name=""phases"" type=""wp:PhaseCode"" minOccurs=""1"" maxOccurs=""1"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#Switch.phases""/>
          <xs:element name=""Terminals"" type=""wp:Terminal"" minOccurs=""0"" maxOccurs=""unbounded"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#Switch.Terminals""/>
          <xs:element name=""length"" type=""wp:Length"" minOccurs=""1"" maxOccurs=""1"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#Switch.length""/>
          <xs:element name=""loss"" type=""wp:PerCent"" minOccurs=""1"" maxOccurs=""1"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#Switch.loss""/>
        </xs:sequence>
      </xs:extension>
    </xs:complexContent>
  </xs:complexType>
  <xs:complexType name=""Terminal"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#Terminal"">
    <xs:sequence>
      <xs:element name=""sequenceNumber"" type=""xs:integer"" minOccurs=""1"" maxOccurs=""1"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#Terminal.sequenceNumber""/>
      <xs:choice minOccurs=""1"" maxOccurs=""1"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#Terminal.ConductingEquipment"">
        <xs:element name=""Switch"" type=""wp:Switch""/>
      </xs:choice>
    </xs:sequence>
  </xs:complexType>
  <xs:complexType name=""ConductingEquipment"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#ConductingEquipment"">
    <xs:sequence/>
  </xs:complexType>
  <xs:simpleType name=""PerCent"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#PerCent"">
    <xs:restriction base=""xs:float"">
      <xs:minInclusive value=""0""/>
      <xs:maxInclusive value=""100""/>
    </xs:restriction>
  </xs:simpleType>
  <xs:simpleType name=""Length"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#Length"">
    <xs:restriction base=""xs:double"">
      <xs:minExclusive value=""0""/>
      <xs:maxInclusive value=""2000""/>
    </xs:restriction>
  </xs:simpleType>
  <xs:simpleType name=""PhaseCode"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#PhaseCode"">
    <xs:restriction base=""xs:string"">
      <xs:enumeration value=""A""/>
      <xs:enumeration value=""B""/>
    </xs:restriction>
  </xs:simpleType>
  <xs:complexType name=""Disconnector"" sawsdl:modelReference=""http://iec.ch/TC57/CIM100#Disconnector""><xs:complexContent><xs:extension base=""wp:Switch""/></xs:complexContent></xs:complexType></xs:schema>";

    [Fact]
    public void BuildsTheProfileThatTheXsdKeeps()
    {
        // Starts from reset add-in state, because the error counter asserted below is a static
        // field and must reflect only this test's runs.
        Addin.Reset();
        Repository repo = new Repository();
        // The command is run on cim, so the profile's own IsBasedOn dependency is expected to
        // point at cim's element.
        Package model = (Package)repo.Models.AddNew("Model", "");
        Package cim = (Package)model.Packages.AddNew("CIM", "");
        Package domain = (Package)cim.Packages.AddNew("Domain", "");
        Package core = (Package)cim.Packages.AddNew("Core", "");
        Package wires = (Package)cim.Packages.AddNew("Wires", "");
        // These are the Primitive, Datatype and enumeration classes that the XSD types resolve to.
        // PhaseCode has three literals here, but the XSD restricts it to A and B.
        Element str = Model.Class(domain, "String", "Primitive");
        Element boolean = Model.Class(domain, "Boolean", "Primitive");
        Element integer = Model.Class(domain, "Integer", "Primitive");
        Element flt = Model.Class(domain, "Float", "Primitive");
        Model.Class(domain, "Double", "Primitive");
        Element current = Model.Class(domain, "CurrentFlow", "Datatype");
        Model.Attribute(current, "value", "Float").ClassifierID = flt.ElementID;
        Model.Attribute(current, "unit", "String").ClassifierID = str.ElementID;
        Element perCent = Model.Class(domain, "PerCent", "Datatype");
        Model.Attribute(perCent, "value", "Float").ClassifierID = flt.ElementID;
        Element length = Model.Class(domain, "Length", "Datatype");
        Model.Attribute(length, "value", "Float").ClassifierID = flt.ElementID;
        Element phases = Model.Class(domain, "PhaseCode", "enumeration");
        Model.Attribute(phases, "A", "");
        Model.Attribute(phases, "B", "");
        Model.Attribute(phases, "C", "");
        // Abstract, with two attributes. Only mRID appears in the XSD, so the profile copy keeps
        // the abstract flag and drops name.
        Element identified = Model.Class(core, "IdentifiedObject", "");
        identified.Abstract = "1";
        Model.Attribute(identified, "mRID", "String").ClassifierID = str.ElementID;
        Model.Attribute(identified, "name", "String").ClassifierID = str.ElementID;
        Element terminal = Model.Class(core, "Terminal", "");
        Model.Link(terminal, identified, "Generalization");
        Model.Attribute(terminal, "sequenceNumber", "Integer").ClassifierID = integer.ElementID;
        Model.Attribute(terminal, "connected", "Boolean").ClassifierID = boolean.ElementID;
        Element conducting = Model.Class(core, "ConductingEquipment", "");
        Model.Link(conducting, identified, "Generalization");
        // This association's ConductingEquipment role matches the modelReference of the choice in
        // the XSD's Terminal type.
        Connector toConducting = Model.Link(terminal, conducting, "Association");
        toConducting.SupplierEnd.Role = "ConductingEquipment";
        Element sw = Model.Class(wires, "Switch", "");
        Model.Link(sw, conducting, "Generalization");
        Model.Attribute(sw, "normalOpen", "Boolean").ClassifierID = boolean.ElementID;
        // ratedCurrent and retained have no element in the XSD's Switch type, so the profile
        // Switch is expected to have only four attributes.
        Model.Attribute(sw, "ratedCurrent", "CurrentFlow").ClassifierID = current.ElementID;
        Model.Attribute(sw, "phases", "PhaseCode").ClassifierID = phases.ElementID;
        Model.Attribute(sw, "retained", "Boolean").ClassifierID = boolean.ElementID;
        Model.Attribute(sw, "length", "Length").ClassifierID = length.ElementID;
        Model.Attribute(sw, "loss", "PerCent").ClassifierID = perCent.ElementID;
        Model.Link(Model.Class(wires, "Disconnector", ""), sw, "Generalization");
        // The CIM association behind the XSD's Terminals element in Switch. Its client end role
        // and cardinality are expected on the profile association.
        Connector assoc = Model.Link(terminal, sw, "Association");
        assoc.ClientEnd.Role = "Terminals";
        assoc.ClientEnd.Cardinality = "0..*";
        assoc.SupplierEnd.Role = "Switch";
        assoc.SupplierEnd.Cardinality = "0..1";

        // The command reads essai.xsd from the user directory, and the profile package is then
        // looked up under the name essai.
        File.WriteAllText(Addin.UserDir + "/essai.xsd", Xsd);
        string log = Addin.Click(repo, cim, CimSyntaxGen.Main.PROFILEFROMXSD);
        // Zero means every type and member in the schema was matched to the CIM model.
        Assert.Equal(0, CimSyntaxGen.Main.erreurs);
        Package profile = Child(model, "essai");
        Assert.Equal(cim.Element.ElementID, Con(profile.Element, "Dependency", "IsBasedOn").SupplierID);
        // The eight elements are the five complex types IdentifiedObject, Switch, Terminal,
        // ConductingEquipment and Disconnector, plus the simple types PerCent, Length and
        // PhaseCode.
        Assert.Equal(8, profile.Elements.Count);
        Element pIdentified = Elt(profile, "IdentifiedObject"), pSwitch = Elt(profile, "Switch");
        Element pTerminal = Elt(profile, "Terminal"), pPhases = Elt(profile, "PhaseCode");
        Assert.Equal("1", pIdentified.Abstract);
        Assert.Equal("mRID:String[1..1]", Members(pIdentified));
        // Attribute order follows the XSD sequence, so index 1 below is phases and index 2 is
        // length. The Terminals element becomes an association, not an attribute.
        Assert.Equal("normalOpen:Boolean[0..1] phases:PhaseCode[1..1] length:Length[1..1] loss:PerCent[1..1]", Members(pSwitch));
        // phases is typed by the profile's PhaseCode, not by the CIM one.
        Assert.Equal(pPhases.ElementID, ((Attribute)pSwitch.Attributes.GetAt(1)).ClassifierID);
        Assert.Equal("sequenceNumber:Integer[1..1]", Members(pTerminal));
        Assert.Equal("enumeration", pPhases.Stereotype);
        // Only the XSD's two enumeration values are kept, so the CIM literal C is dropped. The
        // literals read enumeration as their type and have empty bounds.
        Assert.Equal("A:enumeration[..] B:enumeration[..]", Members(pPhases));
        // the restrictions give profile datatypes holding their facets and precision
        Element pPerCent = Elt(profile, "PerCent"), pLength = Elt(profile, "Length");
        Assert.Equal(pLength.ElementID, ((Attribute)pSwitch.Attributes.GetAt(2)).ClassifierID);
        // PerCent restricts xs:float, so it keeps one Float value attribute with bounds 1..1.
        Assert.Equal("value:Float[1..1]", Members(pPerCent));
        // Each facet becomes an attribute constraint named after the facet, whose notes hold an
        // invariant with the facet value. A precision constraint is added as well, reading simple
        // for xs:float.
        Assert.Contains("precision=choice=simple; ", Constraints(pPerCent));
        Assert.Contains("minInclusive=inv: self->minInclusive(0); maxInclusive=inv: self->maxInclusive(100); ", Constraints(pPerCent));
        // Length restricts xs:double, so its value is Double even though the CIM Length value is
        // Float. Its precision notes read double, and the exclusive lower facet keeps its own
        // name.
        Assert.Equal("value:Double[1..1]", Members(pLength));
        Assert.Contains("precision=choice=double; ", Constraints(pLength));
        Assert.Contains("minExclusive=inv: self->minExclusive(0); maxInclusive=inv: self->maxInclusive(2000); ", Constraints(pLength));
        // the choice gives a union class, its association and the generalization of its member
        Element pConducting = Elt(profile, "ConductingEquipment");
        // Checked with Contains on StereotypeEx rather than with Equal.
        Assert.Contains("Union", pConducting.StereotypeEx);
        // Passing the target matters because Terminal has several outgoing associations. The one
        // to the union carries the choice's role name.
        Assert.Equal("ConductingEquipment", Con(pTerminal, "Association", "", pConducting).SupplierEnd.Role);
        // Switch, the element inside the choice, becomes a specialization of the union class.
        Assert.NotNull(Con(pSwitch, "Generalization", "", pConducting));
        // tags and IsBasedOn dependencies towards the CIM
        Assert.Equal(sw.ElementGUID, Tag(pSwitch));
        Assert.Equal(sw.ElementID, Con(pSwitch, "Dependency", "IsBasedOn").SupplierID);
        Assert.Equal(terminal.ElementID, Con(pTerminal, "Dependency", "IsBasedOn").SupplierID);
        Assert.Equal(phases.ElementGUID, Tag(pPhases));
        // Attributes are traced too. The first tag on the profile normalOpen holds the GUID of the
        // CIM Switch's first attribute, and both lists start with normalOpen.
        Assert.Equal(((Attribute)sw.Attributes.GetAt(0)).AttributeGUID, ((AttributeTag)((Attribute)pSwitch.Attributes.GetAt(0)).TaggedValues.GetAt(0)).Value);
        // the extension and the association the XSD keeps
        Assert.Equal(pIdentified.ElementID, Con(pSwitch, "Generalization").SupplierID);
        // Without a target, Con returns Terminal's first outgoing association. That must be the
        // one to Switch, with the CIM client role and cardinality carried over.
        Connector pAssoc = Con(pTerminal, "Association");
        Assert.Equal(pSwitch.ElementID, pAssoc.SupplierID);
        Assert.Equal("Terminals", pAssoc.ClientEnd.Role);
        Assert.Equal("0..*", pAssoc.ClientEnd.Cardinality);
        // Terminal extends nothing in the XSD, so the CIM Generalization to IdentifiedObject is
        // not carried into the profile.
        Assert.Null(Con(pTerminal, "Generalization"));
        // a compact type at the end of the schema, whose extension has no content
        Assert.Equal(pSwitch.ElementID, Con(Elt(profile, "Disconnector"), "Generalization").SupplierID);
        // The profile gets a diagram named like the package, showing all eight elements.
        Diagram diagram = (Diagram)profile.Diagrams.GetAt(0);
        Assert.Equal("essai", diagram.Name);
        Assert.Equal(8, diagram.DiagramObjects.Count);
        // what is written back to parameters.xml
        Assert.Equal("wp", Addin.Get("ProfData", "Prefix"));
        Assert.Equal("http://example.org/WiresProfile", Addin.Get("ProfData", "TargetNamespace"));
        Assert.Equal("WiresProfile", Addin.Get("ProfData", "EnvelopName"));
        Assert.EndsWith("essai-New.xsd", Addin.Get("ProfData", "CurrentXSDFilePath"));
        Assert.EndsWith("essai-New.xsd", Addin.Get("ProfData", "DefaultXSDFilePath"));

        // a type that is no CIM class is counted as an error, the rest is still built
        File.WriteAllText(Addin.UserDir + "/essai.xsd", Xsd.Replace("<xs:simpleType name=\"PhaseCode\"",
            "<xs:complexType name=\"Breaker\"><xs:sequence/></xs:complexType>\n  <xs:simpleType name=\"PhaseCode\""));
        // The rewritten schema inserts a Breaker complex type, with no modelReference, before
        // PhaseCode. No CIM class has that name, so this run counts exactly one error.
        Addin.Click(repo, cim, CimSyntaxGen.Main.PROFILEFROMXSD);
        Assert.Equal(1, CimSyntaxGen.Main.erreurs);
        // The second profile is the third sub-package of model, after CIM and the first essai. It
        // keeps the same eight elements and has no Breaker.
        Package second = (Package)model.Packages.GetAt(2);
        Assert.Equal(8, second.Elements.Count);
        Assert.Null(Elt(second, "Breaker"));
    }
}

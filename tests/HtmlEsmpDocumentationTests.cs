/*
 * Builds a CIM Core package and a Schedule profile whose classes are based on it. It then runs the
 * ESMP and the IEC documentation commands in batch mode, both writing to the same configured path.
 * The ESMP page is checked for the root class, the association and its CIM counterpart, compound
 * and datatype sections with constraints, constant and default, and the enumeration code table.
 * The IEC page keeps classes and associations but has no datatype or enumeration sections and no
 * codes.
 */
using System.IO;
using EA;
using Xunit;

public class HtmlEsmpDocumentationTests
{
    static Package Profile(Repository repo)
    {
        Package model = (Package)repo.Models.AddNew("Model", "");
        Package cim = (Package)model.Packages.AddNew("CIM", "");
        Package core = (Package)cim.Packages.AddNew("Core", "");
        Element cimDocument = Model.Class(core, "Document", "");
        Element cimPeriod = Model.Class(core, "Period", "");
        Element cimPower = Model.Class(core, "ActivePower", "Datatype");
        Element cimPoint = Model.Class(core, "Point", "Compound");
        Element cimKind = Model.Class(core, "BusinessKind", "enumeration");
        // The CIM association whose two ends, both 0..*, are printed under Association Based On.
        // The profile association links to it through its GUIDBasedOn tag.
        Connector cimAssoc = Model.Link(cimDocument, cimPeriod, "Association");
        cimAssoc.ClientEnd.Role = "Document";
        cimAssoc.ClientEnd.Cardinality = "0..*";
        cimAssoc.SupplierEnd.Role = "Periods";
        cimAssoc.SupplierEnd.Cardinality = "0..*";

        Package profile = (Package)model.Packages.AddNew("Schedule", "");
        Element str = Model.Class(profile, "String", "Primitive");
        Element power = Model.Class(profile, "ActivePower", "Datatype");
        Model.Based(power, cimPower);
        Attribute value = Model.Attribute(power, "value", "String");
        value.ClassifierID = str.ElementID;
        Attribute unit = Model.Attribute(power, "unit", "String");
        unit.ClassifierID = str.ElementID;
        // unit is constant with the default MAW; the datatype table shows both as Constant and
        // MAW.
        unit.Default = "MAW";
        unit.IsConst = true;
        ((AttributeConstraint)value.Constraints.AddNew("maxLength", "OCL")).Notes = "inv: self->maxLength(10)";
        ((AttributeConstraint)unit.Constraints.AddNew("notEmpty", "OCL")).Notes = "inv: self->notEmpty";
        Element point = Model.Class(profile, "Point", "Compound");
        Model.Based(point, cimPoint);
        Model.Attribute(point, "position", "String").ClassifierID = str.ElementID;
        // TownDetail is used only as Point's attribute type, yet it still gets its own compound
        // section.
        Model.Attribute(point, "town", "TownDetail").ClassifierID = Model.Class(profile, "TownDetail", "Compound").ElementID;
        Element identified = Model.Class(profile, "IdentifiedObject", "");
        identified.Abstract = "1";
        Model.Attribute(identified, "mRID", "String").ClassifierID = str.ElementID;
        // Each literal's code comes from a tagged value named code, not from its default as in the
        // codelist document.
        Element kind = Model.Class(profile, "BusinessKind", "enumeration");
        Model.Based(kind, cimKind);
        ((AttributeTag)Model.Attribute(kind, "production", "").TaggedValues.AddNew("code", "A01")).Update();
        ((AttributeTag)Model.Attribute(kind, "consumption", "").TaggedValues.AddNew("code", "A02")).Update();

        Element document = Model.Class(profile, "Document", "");
        // IsActive marks the class that the page titles as the root class.
        document.IsActive = true;
        Model.Based(document, cimDocument);
        Model.Attribute(document, "kind", "BusinessKind").ClassifierID = kind.ElementID;
        Element period = Model.Class(profile, "Period", "");
        Model.Based(period, cimPeriod);
        Model.Attribute(period, "quantity", "ActivePower").ClassifierID = power.ElementID;
        Model.Attribute(period, "where", "Point").ClassifierID = point.ElementID;
        // Only the supplier end gets a role and cardinality. The page shows Periods as [1..*] and
        // names the end by its target class, Period.
        Connector assoc = Model.Link(document, period, "Association");
        assoc.SupplierEnd.Role = "Periods";
        assoc.SupplierEnd.Cardinality = "1..*";
        assoc.ClientEnd.Aggregation = 1;
        ((ConnectorTag)assoc.TaggedValues.AddNew("GUIDBasedOn", cimAssoc.ConnectorGUID)).Update();
        profile.Diagrams.AddNew("Schedule", "Logical");
        return profile;
    }

    [Fact]
    public void DocumentsTheProfileInTheEsmpAndIecStyles()
    {
        Addin.Reset();
        Repository repo = new Repository();
        Package profile = Profile(repo);
        string path = Addin.AppData + "/esmp.html";
        // Batch mode makes the command write to HtmlEsmpDocumentationFilePath rather than to the
        // save-dialog path.
        Addin.Set("Config", "ModeBatch", "Checked");
        Addin.Set("ProfData", "HtmlEsmpDocumentationFilePath", path);
        Addin.Click(repo, profile, CimSyntaxGen.Main.ESMPDOC);
        string page = File.ReadAllText(path);
        Assert.Contains("<h2> Document for package :Schedule</h2>", page);
        Assert.Contains("<p class=\"name\" >Document </p>", page);
        // The based-on CIM class is shown with its full package path.
        Assert.Contains("<p class=\"name\" >CIM::Core::Document</p>", page);
        Assert.Contains("<h4 class=\"concrete\">Document root class</h4>", page);
        Assert.Contains("<h4 class=\"concrete\">Period</h4>", page);
        Assert.Contains("<p class=\"mytable-cell\" id=\"Period.quantity\">quantity </p>", page);
        // the profile association and the CIM one it is based on
        Assert.Contains("<p class=\"cardinality\">[1..*]</p>", page);
        Assert.Contains("<p class=\"name\" id=\"Document.Periods\">Period</p>", page);
        // Each CIM end is written as package::class.role[cardinality], client end first. For
        // example, the Document end reads Core::Document.Document[0..*].
        Assert.Contains(" Association Based On : <br/>\nCore::Document.Document[0..*]<br/>\n\t\t-----<br/>\nCore::Period.Periods[0..*]", page);
        Assert.Contains("<h1>Compound types</h1>\n<h4>Point compound</h4>", page);
        Assert.Contains("<h4>TownDetail compound</h4>", page);
        int abstracts = page.IndexOf("<h1>Abstract Classes</h1>");
        // The attribute table header must appear inside the Abstract Classes section, which ends
        // where Compound types begins.
        Assert.Contains("Attribute name / type", page.Substring(abstracts, page.IndexOf("<h1>Compound types</h1>") - abstracts));
        Assert.Contains("<h4>ActivePower datatype</h4>", page);
        Assert.Contains("<p class=\"mytable-cell\">inv: self->maxLength(10)</p>", page);
        Assert.Contains("<p class=\"mytable-cell\">inv: self->notEmpty</p>", page);
        Assert.Contains("<p class=\"mytable-cell\">Constant</p>", page);
        Assert.Contains("<p class=\"mytable-cell\">MAW</p>", page);
        Assert.Contains("<h4 class=\"enumerated\">BusinessKind enumeration</h4>", page);
        Assert.Contains("used for the Schedule is as follows:", page);
        // The code A01 sits in the cell after the literal name production.
        Assert.Contains("<p class=\"name\">production</p>\n</td>\n<td>\n<p class=\"cardinality\"> A01 </p>", page);
        Assert.Contains("<p class=\"cardinality\"> A02 </p>", page);

        // Deleted so that the IEC run's own output is read, not the ESMP file left at the same
        // path.
        File.Delete(path);
        Addin.Click(repo, profile, CimSyntaxGen.Main.IECDOC);
        string iec = File.ReadAllText(path);
        Assert.Contains("<h4 class=\"concrete\">Document root class</h4>", iec);
        Assert.Contains(" Association Based On : ", iec);
        // The IEC style leaves out datatype and enumeration sections, so no code appears.
        Assert.DoesNotContain("<h1>Datatypes</h1>", iec);
        Assert.DoesNotContain("<h1>Enumerations</h1>", iec);
        Assert.DoesNotContain("A01", iec);
    }
}

/*
 * Builds a profile with Equipment and Types sub-packages based on a small CIM package, then runs
 * the NORBEREL documentation command three times. With the four NorberelKeep options checked, the
 * page has a section per sub-package, abstract and concrete headings, the inheritance path, links,
 * the CIM association ends and diagram images. With the options unchecked, paths, images and links
 * are gone. With batch mode on and no configured path, the log reports a config error.
 */
using System.IO;
using EA;
using Xunit;

public class HtmlNORBERELDocumentationTests
{
    /// <summary>a CIM package, and a profile with two sub-packages based on it</summary>
    static Package Profile(Repository repo)
    {
        Package model = (Package)repo.Models.AddNew("Model", "");
        Package cim = (Package)model.Packages.AddNew("CIM", "");
        Element cimSwitch = Model.Class(cim, "Switch", "");
        Element cimTerminal = Model.Class(cim, "Terminal", "");
        Connector cimAssoc = Model.Link(cimTerminal, cimSwitch, "Association");
        cimAssoc.ClientEnd.Role = "Terminals";
        cimAssoc.ClientEnd.Cardinality = "0..*";
        cimAssoc.SupplierEnd.Role = "Switch";
        cimAssoc.SupplierEnd.Cardinality = "0..1";

        Package profile = (Package)model.Packages.AddNew("Profile", "");
        Package equipment = (Package)profile.Packages.AddNew("Equipment", "");
        Package types = (Package)profile.Packages.AddNew("Types", "");
        Element state = Model.Class(types, "SwitchState", "enumeration");
        Model.Attribute(state, "open", "");
        Element str = Model.Class(types, "String", "Primitive");
        Element power = Model.Class(types, "ActivePower", "Datatype");
        Model.Attribute(power, "value", "String").ClassifierID = str.ElementID;
        Element point = Model.Class(types, "Point", "Compound");
        Model.Attribute(point, "x", "String").ClassifierID = str.ElementID;

        Element sw = Model.Class(equipment, "Switch", "");
        Model.Based(sw, cimSwitch);
        Element terminal = Model.Class(equipment, "Terminal", "");
        // The notes hold an anchor that the page is expected to reproduce unchanged.
        terminal.Notes = "connects <a href=\"{??}\">Switch</a>";
        Model.Attribute(terminal, "sequenceNumber", "String").ClassifierID = str.ElementID;
        Model.Attribute(terminal, "operator", "Owner").ClassifierID = Model.Class(equipment, "Owner", "").ElementID;
        // Equipment has both the Abstract stereotype and the abstract flag, and its heading puts
        // (Abstract) before the name. ConductingEquipment has only the flag, and its heading puts
        // it after.
        Model.Class(equipment, "Equipment", "Abstract").Abstract = "1";
        Element conducting = Model.Class(equipment, "ConductingEquipment", "");
        conducting.Abstract = "1";
        Model.Attribute(conducting, "phases", "String").ClassifierID = str.ElementID;
        Model.Link(sw, conducting, "Generalization");
        Model.Attribute(sw, "name", "String").ClassifierID = str.ElementID;
        Model.Attribute(sw, "state", "SwitchState").ClassifierID = state.ElementID;
        Model.Attribute(sw, "ratedPower", "ActivePower").ClassifierID = power.ElementID;
        Model.Attribute(sw, "position", "Point").ClassifierID = point.ElementID;
        Connector assoc = Model.Link(terminal, sw, "Association");
        assoc.SupplierEnd.Role = "Switch";
        assoc.SupplierEnd.Cardinality = "0..1";
        assoc.SupplierEnd.Navigable = "Navigable";
        ((ConnectorTag)assoc.TaggedValues.AddNew("GUIDBasedOn", cimAssoc.ConnectorGUID)).Update();
        // a class with an association but no attribute
        Connector located = Model.Link(Model.Class(equipment, "Location", ""), sw, "Association");
        located.SupplierEnd.Role = "Switches";
        located.SupplierEnd.Cardinality = "0..1";
        profile.Diagrams.AddNew("Profile", "Logical");
        equipment.Diagrams.AddNew("Equipment", "Logical");
        // A diagram owned by the Switch element is saved as Equipment_Switch_SwitchDiagram.bmp,
        // while package diagrams are saved as package_diagram.png.
        sw.Diagrams.AddNew("SwitchDiagram", "Logical");
        return profile;
    }

    [Fact]
    public void DocumentsPackageByPackageWithTheKeptParts()
    {
        Addin.Reset();
        // Turns on class diagrams, UML diagrams, inheritance paths and hyperlinks for the first
        // run.
        foreach (string option in new[] { "NorberelKeepClassDiagrams", "NorberelKeepUMLDiagrams", "NorberelKeepInheritancePath", "NorberelKeepHyperlinks" })
            Addin.Set("Config", option, "Checked");
        Repository repo = new Repository();
        Package profile = Profile(repo);
        Addin.Click(repo, profile, CimSyntaxGen.Main.NORBERELDOC);

        string page = File.ReadAllText(Addin.SaveAs);
        Assert.Contains("<h1>Profile </h1  >", page);
        Assert.Contains("<h2>Equipment </h2  >", page);
        Assert.Contains("<h2>Types </h2  >", page);
        Assert.Contains("<h3 class=\"concrete\">Switch </h3  >", page);
        Assert.Contains("<h3 class=\"abstract\"  align=\"left\">ConductingEquipment(Abstract) </h3  >", page);
        Assert.Contains("<h3 class=\"abstract\"  align=\"left\"> (Abstract) Equipment </h3  >", page);
        Assert.Contains("Inheritance path: Switch -> ConductingEquipment", page);
        Assert.Contains("see <a class=\"mytable-cell\" href=\"#ConductingEquipment\">ConductingEquipment</a>", page);
        // Each CIM end is written as the CIM package, then class.role[cardinality]. For example,
        // the Terminal end reads Terminal.Terminals[0..*].
        Assert.Contains(" Association Based On : <br/>\nCIM::<br/>Terminal.Terminals[0..*]", page);
        Assert.Contains("CIM::\nSwitch.Switch[0..1]", page);
        // Location has an association but no attributes, and still gets an association-ends table.
        Assert.Contains(" - Association ends of Equipment::Location with other classes", page);
        Assert.Contains("connects <a href=\"{??}\">Switch</a>", page);
        Assert.Contains("<h3>Enumerations </h3  >", page);
        Assert.Contains("<h3>Datatypes </h3  >", page);
        Assert.Contains("<h3>Compounds </h3  >", page);
        Assert.Contains("<h3>Primitives </h3  >", page);
        // Types used across the profile are also gathered under a global section.
        Assert.Contains("<h2>Global Used  Datatypes </h2  >", page);
        Assert.Contains("<a href=\"#SwitchState\">SwitchState</a>", page);
        Assert.Contains("Equipment_Switch_SwitchDiagram.bmp", page);
        Assert.Contains("Profile_Profile.png", page);
        Assert.True(File.Exists(Path.ChangeExtension(Addin.SaveAs, null) + "_images/Equipment_Switch_SwitchDiagram.bmp"));
        Assert.True(File.Exists(Path.ChangeExtension(Addin.SaveAs, null) + "_images/Profile_Profile.png"));
        Assert.EndsWith("</html>", page.Trim());

        foreach (string option in new[] { "NorberelKeepClassDiagrams", "NorberelKeepUMLDiagrams", "NorberelKeepInheritancePath", "NorberelKeepHyperlinks" })
            Addin.Set("Config", option, "Unchecked");
        File.Delete(Addin.SaveAs);
        Addin.Click(repo, profile, CimSyntaxGen.Main.NORBERELDOC);
        page = File.ReadAllText(Addin.SaveAs);
        Assert.Contains("<h3 class=\"concrete\">Switch </h3  >", page);
        Assert.DoesNotContain("Inheritance path", page);
        Assert.DoesNotContain("<img", page);
        Assert.DoesNotContain("<a href=\"#SwitchState\">", page);
        // Without hyperlinks, the superclass name is plain text after see.
        Assert.Contains("see ConductingEquipment", page);

        Addin.Set("Config", "ModeBatch", "Checked");
        // Batch mode with no HtmlDocumentationFilePath set makes the command report the config
        // error in its returned log.
        Assert.Contains("Error in the configfile for HtmlDocumentationFilePath", Addin.Click(repo, profile, CimSyntaxGen.Main.NORBERELDOC));
    }
}

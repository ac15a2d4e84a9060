/*
 * Runs the HTML documentation command on a small profile and checks the page text. In interactive
 * mode the page goes to the save-dialog path, together with a folder of diagram images beside it.
 * In batch mode the page goes only to the configured HtmlDocumentationFilePath, and a missing
 * setting is reported in the log.
 */
using System.IO;
using EA;
using Xunit;

public class HtmlDocumentationTests
{
    /// <summary>a profile: abstract Equipment, Switch and Breaker inheriting from it, typed attributes, an association, a constraint, a note</summary>
    static Package Profile(Repository repo)
    {
        Package model = (Package)repo.Models.AddNew("Model", "");
        Package profile = (Package)model.Packages.AddNew("Profile", "");
        Element equipment = Model.Class(profile, "Equipment", "");
        equipment.Abstract = "1";
        Element str = Model.Class(profile, "String", "Primitive");
        Model.Attribute(equipment, "name", "String").ClassifierID = str.ElementID;
        Element sw = Model.Class(profile, "Switch", "");
        Element breaker = Model.Class(profile, "Breaker", "");
        Model.Link(sw, equipment, "Generalization");
        Model.Link(breaker, equipment, "Generalization");
        Element state = Model.Class(profile, "SwitchState", "enumeration");
        Model.Attribute(state, "open", "");
        Element power = Model.Class(profile, "ActivePower", "Datatype");
        Element point = Model.Class(profile, "Point", "Compound");
        Element flt = Model.Class(profile, "Float", "Primitive");
        Model.Attribute(power, "value", "Float").ClassifierID = flt.ElementID;
        Model.Attribute(point, "x", "Float").ClassifierID = flt.ElementID;
        // Point has an attribute typed by Point itself, so the documentation must cope with a
        // self-referencing compound.
        Model.Attribute(point, "next", "Point").ClassifierID = point.ElementID;
        Model.Attribute(sw, "state", "SwitchState").ClassifierID = state.ElementID;
        Model.Attribute(sw, "ratedPower", "ActivePower").ClassifierID = power.ElementID;
        Model.Attribute(sw, "position", "Point").ClassifierID = point.ElementID;
        Connector assoc = Model.Link(breaker, sw, "Association");
        assoc.ClientEnd.Role = "Breakers";
        assoc.ClientEnd.Cardinality = "0..*";
        assoc.SupplierEnd.Role = "ProtectedSwitch";
        assoc.SupplierEnd.Cardinality = "0..1";
        Constraint c = (Constraint)sw.Constraints.AddNew("ratedPowerPositive", "Invariant");
        c.Notes = "inv: ratedPower > 0";
        // An unnamed class turned into a Note and linked to Switch. Its text is expected in the
        // page with a leading dash.
        Element note = Model.Class(profile, "", "");
        note.Type = "Note";
        note.Notes = "a switch opens or closes";
        Model.Link(note, sw, "NoteLink");
        // Without this diagram there would be no image; the test expects Profile_Profile.png in
        // the _images folder next to the page.
        profile.Diagrams.AddNew("Profile", "Logical");
        return profile;
    }

    [Fact]
    public void DocumentsTheProfileIntoTheFileOfTheSaveDialog()
    {
        Addin.Reset();
        Repository repo = new Repository();
        Package profile = Profile(repo);
        // Interactive mode, so the command writes to the path returned for the save dialog.
        Addin.Click(repo, profile, CimSyntaxGen.Main.HTMLDOC);

        string page = File.ReadAllText(Addin.SaveAs);
        Assert.Contains("<body>", page);
        Assert.Contains("<h1> Concrete Classes</h1>", page);
        Assert.Contains("<h2 class=\"concrete\">Switch</h2>", page);
        Assert.Contains("<h2 class=\"concrete\">Breaker</h2>", page);
        // Equipment is abstract, so it is listed under Abstract Classes. The exact newlines fix
        // the order of heading, group div, anchor and h2.
        Assert.Contains("<h1>Abstract Classes</h1>\n<div id=\"Equipment\" class=\"group\">\n<a href=\"#Equipment\">\n<h2 class=\"abstract\">Equipment</h2>", page);
        Assert.Contains("<p class=\"attribut\" id=\"Switch.state\">state  </p>", page);
        // Datatype and compound attribute types are rendered as links to their own sections.
        Assert.Contains("<a href=\"#ActivePower\">ActivePower</a>", page);
        Assert.Contains("<a href=\"#Point\">Point</a>", page);
        // the navigable end of the association, seen from Breaker
        Assert.Contains("<p class=\"role\" id=\"Breaker.ProtectedSwitch\">ProtectedSwitch</p>\n</p>\n</td>\n<td>\n<p class=\"cardinality\">[0..1]</p>", page);
        // The client end role Breakers is not listed as a role of Switch.
        Assert.DoesNotContain("id=\"Switch.Breakers\"", page);
        // Each constraint is written as its name followed by its notes in braces.
        Assert.Contains("ratedPowerPositive={inv: ratedPower > 0}", page);
        Assert.Contains("<p class=\"note\">-a switch opens or closes</p>", page);
        Assert.Contains("Inheritance pass: Switch -> Equipment", page);
        Assert.Contains("<p>see <a class=\"superclass\" href=\"#Equipment\">Equipment</a>", page);
        // Each kind of type gets its own section, and each heading is followed directly by the div
        // of its only member.
        Assert.Contains("<h1>Enumerations</h1>\n<div id=\"SwitchState\"", page);
        Assert.Contains("<h1>Compound types</h1>\n<div id=\"Point\"", page);
        Assert.Contains("<h1>Datatypes</h1>\n<div id=\"ActivePower\"", page);
        Assert.Contains("</html>", page);
        // The image folder is the page path without extension plus _images, and each file is named
        // package_diagram.png.
        Assert.True(File.Exists(Path.ChangeExtension(Addin.SaveAs, null) + "_images/Profile_Profile.png"));
    }

    [Fact]
    public void InBatchModeWritesToTheConfiguredPathOnly()
    {
        Addin.Reset();
        Repository repo = new Repository();
        Package profile = Profile(repo);
        // Batch mode with no HtmlDocumentationFilePath set: the run logs a config error and writes
        // nothing to the save-dialog path.
        Addin.Set("Config", "ModeBatch", "Checked");
        string log = Addin.Click(repo, profile, CimSyntaxGen.Main.HTMLDOC);
        Assert.Contains("Error in " + CimSyntaxGen.Main.HTMLDOC + ":  Error in the configfile for HtmlDocumentationFilePath", log);
        Assert.False(File.Exists(Addin.SaveAs));

        string path = Addin.AppData + "/batch/profile.html";
        // The target directory is created before the path is configured. The page then appears
        // there, and the save-dialog path stays unused.
        Directory.CreateDirectory(Addin.AppData + "/batch");
        Addin.Set("ProfData", "HtmlDocumentationFilePath", path);
        Addin.Click(repo, profile, CimSyntaxGen.Main.HTMLDOC);
        Assert.Contains("<h2 class=\"concrete\">Switch</h2>", File.ReadAllText(path));
        Assert.False(File.Exists(Addin.SaveAs));
    }
}

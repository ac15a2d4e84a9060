/*
 * Builds a CIM package Core with an abstract base class, a subclass, an enumeration, a datatype
 * and an association, then a SwitchProfile package tied to CIM by GUIDBasedOn tags and IsBasedOn
 * dependencies. The chosen menu item decides which package is selected, and for the XSD import a
 * sample schema is first copied into the add-in's user folder. The add-in is then connected, its
 * menu printed and the item clicked; the program returns 0 unless a call throws.
 */
using System;
using System.IO;
using EA;

// Does EA's part and no more: builds a small model in the EA stand-in, selects a package,
// connects the add-in, asks for its menu and clicks the item named on the command line.
class Program
{
    static int Main(string[] args)
    {
        // The item must match the menu text exactly, & accelerator included, or the click matches
        // no command.
        string item = args.Length > 0 ? args[0] : "&Html Documentation";
        Repository repo = new Repository();
        Package model = (Package)repo.Models.AddNew("Model", "");
        Package cim = (Package)model.Packages.AddNew("CIM", "");
        Package core = (Package)cim.Packages.AddNew("Core", "");

        Element identified = Model.Class(core, "IdentifiedObject", "");
        // EA holds Abstract as a string, so "1" marks the class abstract.
        identified.Abstract = "1";
        Model.Attribute(identified, "name", "String");
        Element sw = Model.Class(core, "Switch", "");
        Model.Link(sw, identified, "Generalization");
        Element state = Model.Class(core, "SwitchState", "enumeration");
        // The enumeration literals carry their codes as default values: open is 1, closed is 0.
        Model.Attribute(state, "open", "").Default = "1";
        Model.Attribute(state, "closed", "").Default = "0";
        Element power = Model.Class(core, "ActivePower", "Datatype");
        Model.Attribute(power, "value", "Float");
        // ClassifierID ties the attribute to the element by id, not only by the type name string.
        Model.Attribute(sw, "state", "SwitchState").ClassifierID = state.ElementID;
        Model.Attribute(sw, "ratedPower", "ActivePower").ClassifierID = power.ElementID;
        Element terminal = Model.Class(core, "Terminal", "");
        // Terminal is the client and Switch the supplier, so ClientEnd describes the Terminal
        // side.
        Connector assoc = Model.Link(terminal, sw, "Association");
        assoc.ClientEnd.Role = "Terminals";
        assoc.ClientEnd.Cardinality = "0..*";
        assoc.SupplierEnd.Role = "Switch";
        assoc.SupplierEnd.Cardinality = "1";
        Element version = Model.Class(core, "Version", "");
        Model.Attribute(version, "Version", "String").Default = "1.0";
        Model.Attribute(version, "ReleaseDate", "String").Default = "2026-12-10";
        ((Diagram)core.Diagrams.AddNew("Core", "Logical")).Update();

        Package profile = (Package)model.Packages.AddNew("SwitchProfile", "");
        Model.Link(profile.Element, cim.Element, "Dependency").Stereotype = "IsBasedOn";
        Element psw = Model.Class(profile, "Switch", "");
        // The profile Switch gets a GUIDBasedOn tag holding the GUID of the CIM Switch, which
        // RDFutilitaires.getParentGuid reads back.
        Model.Based(psw, sw);
        Model.Attribute(psw, "state", "SwitchState").ClassifierID = state.ElementID;
        Element pterminal = Model.Class(profile, "Terminal", "");
        Model.Based(pterminal, terminal);
        Connector passoc = Model.Link(pterminal, psw, "Association");
        passoc.SupplierEnd.Role = "Switch";
        passoc.SupplierEnd.Cardinality = "1";
        ((ConnectorTag)passoc.TaggedValues.AddNew("GUIDBasedOn", assoc.ConnectorGUID)).Update();
        Model.Link(pterminal, terminal, "Dependency").Stereotype = "IsBasedOn";
        ((Diagram)profile.Diagrams.AddNew("SwitchProfile", "Logical")).Update();

        if (item == "&Profile from XSD")
        {
            // the user's XSD, in the add-in's user folder
            string userdir = Environment.GetEnvironmentVariable("APPDATA") + "\\ENTSO-E\\CimSyntaxGen";
            Directory.CreateDirectory(userdir);
            // The copy overwrites any essai.xsd already in the user folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "essai.xsd"), userdir + "\\essai.xsd", true);
            repo.ShowInProjectView(cim);
        }
        else
        {
            // The codelist item works on Core, where the enumeration is; every other item works on
            // the profile.
            repo.ShowInProjectView(item == "Html &Codelist Documentation" ? core : profile);
        }

        CimSyntaxGen.Main addin = new CimSyntaxGen.Main();
        // EA_Connect comes before the menu calls, as in EA.
        addin.EA_Connect(repo);
        // Asked with an empty menu name the add-in returns its top menu name; asked again with
        // that name it returns the sub items as a string array.
        string menu = (string)addin.EA_GetMenuItems(repo, "TreeView", "");
        Console.WriteLine(menu + ": " + string.Join(", ", (string[])addin.EA_GetMenuItems(repo, "TreeView", menu)));
        addin.EA_MenuClick(repo, "TreeView", menu, item);
        Console.WriteLine("clicked " + item);
        return 0;
    }
}

using System;
using System.IO;
using System.Xml;
using CimSyntaxGen;
using EA;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// plays EA's part for a test: a fresh copy of the add-in's resource folder, then a click on a menu item of Main
/// </summary>
static class Addin
{
    public static readonly string AppData = Path.Combine(Path.GetTempPath(), "cimsyntaxgen-tests");
    /// <summary>
    /// Click reads the log here, so this must be the folder GetUserDirPath yields once APPDATA is
    /// AppData.
    /// </summary>
    public static readonly string UserDir = AppData + "/ENTSO-E/CimSyntaxGen";
    public static readonly string Parameters = UserDir + "/Resources/parameters.xml";
    /// <summary>the path xrun.sh types into the save dialogs</summary>
    public static readonly string SaveAs = Environment.GetEnvironmentVariable("SAVE_AS");

    public static void Reset()
    {
        // This walks up from the test binaries to the first folder that holds appdata.
        string source = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(source, "appdata"))) source = Path.GetDirectoryName(source);
        // Files left by an earlier test must not survive into this one.
        if (Directory.Exists(AppData)) Directory.Delete(AppData, true);
        // Folders are made first because File.Copy creates none.
        foreach (string dir in Directory.GetDirectories(Path.Combine(source, "appdata"), "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(Path.Combine(source, "appdata"), AppData));
        foreach (string file in Directory.GetFiles(Path.Combine(source, "appdata"), "*", SearchOption.AllDirectories))
            File.Copy(file, file.Replace(Path.Combine(source, "appdata"), AppData));
        // This is process-wide, and AppData is shared, which is why tests do not run in parallel.
        Environment.SetEnvironmentVariable("APPDATA", AppData);
        // This clears the previous save so a test sees only its own output.
        if (SaveAs != null && File.Exists(SaveAs)) File.Delete(SaveAs);
    }

    /// <summary>sets a value of parameters.xml (section Config or ProfData)</summary>
    public static void Set(string section, string name, string value)
    {
        // Keeping whitespace leaves the file's layout unchanged on save.
        XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
        doc.Load(Parameters);
        // The node must already exist; Set adds none.
        doc.SelectSingleNode("/parameters/" + section + "/" + name).InnerText = value;
        doc.Save(Parameters);
    }

    public static string Get(string section, string name)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Parameters);
        return doc.SelectSingleNode("/parameters/" + section + "/" + name).InnerText;
    }

    /// <summary>selects the item in the tree, clicks the menu item and returns what the report log holds</summary>
    public static string Click(Repository repo, object selected, string item)
    {
        repo.ShowInProjectView(selected);
        CimSyntaxGen.Main addin = new CimSyntaxGen.Main();
        addin.EA_Connect(repo);
        // EA only offers items the add-in lists, so the item must be in its submenu.
        Assert.Contains(item, (string[])addin.EA_GetMenuItems(repo, "TreeView", CimSyntaxGen.Main.MENU));
        string log = UserDir + "/CimSyntaxGenReport.log";
        // The log is appended to, so it is deleted so that the returned text holds only this
        // click.
        if (File.Exists(log)) File.Delete(log);
        addin.EA_MenuClick(repo, "TreeView", CimSyntaxGen.Main.MENU, item);
        return File.ReadAllText(log);
    }
}

/*
 * Tests the harmonisation documentation command on a package whose CIM classes are linked to
 * IEC61850 classes by Mapping associations. Helpers create a mapping, add a diagram showing chosen
 * elements, and cut one table out of the page. The test runs once on the whole package and once on
 * a single diagram, checking which classes get a mapping table.
 */
using System.IO;
using EA;
using Xunit;

public class HtmlHarmonisationDocumentationTests
{
    /// <summary>
    /// Creates a Mapping-stereotyped association with notes and one harmonisation constraint per
    /// rule. It also adds an Invariant constraint that the page is expected to leave out.
    /// </summary>
    static Connector Mapping(Element from, Element to, string notes, params string[] rules)
    {
        Connector mapping = Model.Link(from, to, "Association");
        mapping.Stereotype = "Mapping";
        mapping.Notes = notes;
        foreach (string rule in rules)
            ((ConnectorConstraint)mapping.Constraints.AddNew(rule, "harmonisation")).Update();
        ((ConnectorConstraint)mapping.Constraints.AddNew("not a rule", "Invariant")).Update();
        return mapping;
    }

    /// <summary>
    /// Adds one diagram object for each element; the diagram decides which classes get documented.
    /// </summary>
    static Diagram Showing(Package pack, string name, params Element[] elements)
    {
        Diagram diagram = (Diagram)pack.Diagrams.AddNew(name, "Logical");
        foreach (Element e in elements)
            ((DiagramObject)diagram.DiagramObjects.AddNew("", "")).ElementID = e.ElementID;
        return diagram;
    }

    /// <summary>
    /// Returns the text from the first occurrence of title up to the next &lt;/table&gt;. If the
    /// title is missing, start is -1, the second IndexOf throws, and the test fails.
    /// </summary>
    static string Table(string page, string title)
    {
        int start = page.IndexOf(title);
        return page.Substring(start, page.IndexOf("</table>", start) - start);
    }

    [Fact]
    public void DocumentsTheMappingsOfTheClassesShownInTheDiagrams()
    {
        Addin.Reset();
        Repository repo = new Repository();
        Package model = (Package)repo.Models.AddNew("Model", "");
        Package harmonisation = (Package)model.Packages.AddNew("Harmonisation", "");
        Package cim = (Package)harmonisation.Packages.AddNew("CIM", "");
        Package iec61850 = (Package)harmonisation.Packages.AddNew("IEC61850", "");
        Element sw = Model.Class(cim, "Switch", "");
        Element breaker = Model.Class(cim, "Breaker", "");
        Model.Link(breaker, sw, "Generalization");
        // The 61850 stereotype is shown in parentheses before the class name, as in (61850) XCBR.
        Element xswi = Model.Class(iec61850, "XSWI", "61850");
        Element xcbr = Model.Class(iec61850, "XCBR", "61850");
        Mapping(breaker, xcbr, "a circuit breaker", "Breaker.open=XCBR.Pos", "Breaker.name=XCBR.name");
        Mapping(sw, xswi, "any switch", "Switch.open=XSWI.Pos");
        // One diagram is in the harmonisation package and one in its CIM sub-package. Both images
        // are expected, so diagrams of nested packages are included.
        Diagram breakers = Showing(harmonisation, "Breakers", breaker, xcbr);
        Showing(cim, "Switches", sw, xswi);

        Addin.Click(repo, harmonisation, CimSyntaxGen.Main.HARMONISATIONDOC);
        string page = File.ReadAllText(Addin.SaveAs);
        Assert.Contains("<h1>Harmonisation </h1  >", page);
        Assert.Contains("Mappings of  CIM::Breaker", page);
        Assert.Contains("Mappings of  CIM::Switch", page);
        // IEC61850 classes appear only as mapping targets and get no section of their own.
        Assert.DoesNotContain("Mappings of  IEC61850", page);
        string breakerTable = Table(page, "Mappings of  CIM::Breaker");
        // Each rule is followed by a line break, and the mapping notes come in the next cell.
        Assert.Contains("(61850) XCBR\n </td>\n<td class=\"type\">\nBreaker.open=XCBR.Pos\n<br/>\nBreaker.name=XCBR.name\n<br/>\n </td>\n<td class=\"type\">\na circuit breaker", breakerTable);
        // the mapping Breaker inherits from Switch, its ends in their places
        Assert.Contains("Switch\n</td>\n<td class=\"type\">\n(61850) XSWI\n </td>\n<td class=\"type\">\nSwitch.open=XSWI.Pos", breakerTable);
        Assert.Contains("any switch", breakerTable);
        Assert.DoesNotContain("not a rule", page);
        Assert.True(File.Exists(Path.ChangeExtension(Addin.SaveAs, null) + "_images/Harmonisation_Breakers.png"));
        Assert.True(File.Exists(Path.ChangeExtension(Addin.SaveAs, null) + "_images/CIM_Switches.png"));

        File.Delete(Addin.SaveAs);
        // Run on the Breakers diagram alone, so only classes it shows get a table, and Switch,
        // shown only in the other diagram, is absent.
        Addin.Click(repo, breakers, CimSyntaxGen.Main.HARMONISATIONDOC);
        page = File.ReadAllText(Addin.SaveAs);
        Assert.Contains("Mappings of  CIM::Breaker", page);
        Assert.DoesNotContain("Mappings of  CIM::Switch", page);
    }
}

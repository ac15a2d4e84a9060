/*
 * Builds an in-memory repository holding a CIM package and a Profile package with a nested Sub
 * package, then runs two add-in commands on Profile. The first command must set GUIDBasedOn tags
 * from IsBasedOn dependencies and log each class, and the second must print those links from the
 * tags without changing them.
 */
using EA;
using Xunit;

public class IBOTests
{
    /// <summary>
    /// Returns the first GUIDBasedOn tag value, or null when the element has none, which the
    /// assertions read as "no tag set".
    /// </summary>
    static string Tag(Element e)
    {
        foreach (TaggedValue tv in e.TaggedValues)
            if (tv.Name == "GUIDBasedOn") return tv.Value;
        return null;
    }

    /// <summary>
    /// Adds the stereotype that marks a dependency as a based-on link; a dependency without it is
    /// expected to count as no link.
    /// </summary>
    static Connector IsBasedOn(Element from, Element to)
    {
        Connector dependency = Model.Link(from, to, "Dependency");
        dependency.Stereotype = "IsBasedOn";
        return dependency;
    }

    [Fact]
    public void DependenciesGiveTheTagsThenPrintingLeavesTheModelAlone()
    {
        Addin.Reset();
        Repository repo = new Repository();
        // Puts a class in a same-named Profile package under another model; the assertion at 49
        // expects the command to stay inside the clicked package.
        Model.Class((Package)((Package)repo.Models.AddNew("Other", "")).Packages.AddNew("Profile", ""), "Elsewhere", "");
        Package model = (Package)repo.Models.AddNew("Model", "");
        Package cim = (Package)model.Packages.AddNew("CIM", "");
        Element cimSwitch = Model.Class(cim, "Switch", "");
        Element cimTerminal = Model.Class(cim, "Terminal", "");
        Package profile = (Package)model.Packages.AddNew("Profile", "");
        Package sub = (Package)profile.Packages.AddNew("Sub", "");
        Element sw = Model.Class(profile, "Switch", "");
        IsBasedOn(sw, cimSwitch);
        Element terminal = Model.Class(sub, "Terminal", "");
        IsBasedOn(terminal, cimTerminal);
        // Whatever this adds, the assertions at 43 and 44 expect Terminal to end with exactly one
        // tag, pointing at the CIM Terminal.
        Model.Based(terminal, cimSwitch);
        Element free = Model.Class(profile, "Free", "");
        // A dependency with no stereotype, so Free gets no tag and is logged as "IsBasedOn
        // nothing".
        Model.Link(free, sw, "Dependency");

        // Terminal lives in Sub, so its tag shows the command also walks nested packages.
        string log = Addin.Click(repo, profile, CimSyntaxGen.Main.IBOFROMDEPENDENCY);
        Assert.Equal(cimSwitch.ElementGUID, Tag(sw));
        Assert.Equal(cimTerminal.ElementGUID, Tag(terminal));
        Assert.Equal(1, terminal.TaggedValues.Count);
        Assert.Null(Tag(free));
        Assert.Contains("Switch (" + sw.ElementGUID + ") IsBasedOn Switch (" + cimSwitch.ElementGUID + ")", log);
        Assert.Contains("Terminal (" + terminal.ElementGUID + ") IsBasedOn Terminal (" + cimTerminal.ElementGUID + ")", log);
        Assert.Contains("Free (" + free.ElementGUID + ") IsBasedOn nothing", log);
        Assert.DoesNotContain("Elsewhere", log);

        ((TaggedValue)terminal.TaggedValues.GetAt(0)).Value = cimSwitch.ElementGUID;
        // The tag now points at Switch while the dependency still targets Terminal, so the printed
        // Switch shows printing reads tags, and 55 and 56 check it wrote none.
        log = Addin.Click(repo, profile, CimSyntaxGen.Main.PRINTPACKAGEDATA);
        Assert.Contains("IBO elements of package Profile", log);
        Assert.Contains("Terminal (" + terminal.ElementGUID + ") IsBasedOn Switch (" + cimSwitch.ElementGUID + ")", log);
        Assert.Equal(cimSwitch.ElementGUID, Tag(terminal));
        Assert.Null(Tag(free));
    }
}

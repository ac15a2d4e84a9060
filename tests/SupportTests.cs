/*
 * Exercises the parameters file through XMLParser, the stereotype publish flags, and two list
 * helpers. Addin.Reset restores the parameters file first, and the static Main.IndStereos and
 * resulpermutation carry state between calls.
 */
using System.Collections;
using System.Collections.Generic;
using CimSyntaxGen;
using Xunit;

public class SupportTests
{
    [Fact]
    public void ParametersAreReadAndWrittenBackAddingMissingNames()
    {
        Addin.Reset();
        XMLParser xmlp = new XMLParser();
        Assert.Equal("Unchecked", xmlp.GetXmlValueConfig("ModeBatch"));
        Assert.Equal(".png", xmlp.GetXmlValueConfig("ImageExt"));
        // An unknown option yields an empty string, not null.
        Assert.Equal("", xmlp.GetXmlValueConfig("NoSuchOption"));

        xmlp.SetXmlValueProfData("Prefix", "sw");
        xmlp.SetXmlValueProfData("NewName", "new value");
        // A fresh parser sees both values, so setting writes to the file and adds the absent
        // NewName entry.
        XMLParser again = new XMLParser();
        Assert.Equal("sw", again.GetXmlValueProfData("Prefix"));
        Assert.Equal("new value", again.GetXmlValueProfData("NewName"));

        xmlp.AddXmlLog("info", "a line");
        Assert.Contains("a line", System.IO.File.ReadAllText(Addin.Parameters));
    }

    [Fact]
    public void PublicationFollowsTheCheckOfEachStereotype()
    {
        Addin.Reset();
        // Inserts two ProfStereo entries right after the opening ProfStereos tag.
        System.IO.File.WriteAllText(Addin.Parameters, System.IO.File.ReadAllText(Addin.Parameters).Replace("<ProfStereos>",
            "<ProfStereos><ProfStereo name=\"Hidden\" namespace=\"http://example.org/hidden#\" publish=\"Unchecked\"/>" +
            "<ProfStereo name=\"Shown\" namespace=\"http://example.org/shown#\" publish=\"Checked\"/>"));
        // Emptied so entries from earlier runs cannot leak into this check.
        Main.IndStereos = new Dictionary<string, Dictionary<string, bool>>();
        RDFLAutilitaires.InitIndStereos(new[] { "Hidden", "Shown", "Unlisted" }, new XMLParser());

        // 3 means publishable: a checked, unlisted or empty stereotype gives it, while any
        // unchecked name, even inside a comma list, gives 0.
        Assert.Equal(3, RDFLAutilitaires.getPublishable("Shown"));
        Assert.Equal(3, RDFLAutilitaires.getPublishable("Unlisted"));
        Assert.Equal(3, RDFLAutilitaires.getPublishable(""));
        Assert.Equal(0, RDFLAutilitaires.getPublishable("Hidden"));
        Assert.Equal(0, RDFLAutilitaires.getPublishable("Shown,Hidden"));
    }

    [Fact]
    public void ComparisonsAndPermutations()
    {
        List<string> stereos = new List<string> { "ab", "b", "abc", "a" };
        // Equal lengths "b" and "a" come out as "a","b", so ties are not left in input order.
        stereos.Sort(RDFutilitaires.CompareStringsByLength);
        Assert.Equal(new[] { "a", "b", "ab", "abc" }, stereos);

        // Three items give 3! = 6 permutations, ordered by their input positions.
        RDFutilitaires.setper(new ArrayList("x,y,z".Split(',')));
        List<string> permutations = new List<string>();
        foreach (ArrayList p in RDFutilitaires.resulpermutation) permutations.Add(string.Join(",", (string[])p.ToArray(typeof(string))));
        Assert.Equal(new[] { "x,y,z", "x,z,y", "y,x,z", "y,z,x", "z,x,y", "z,y,x" }, permutations);

        // The count of 1 after six shows each call replaces the previous result.
        RDFutilitaires.setper(new ArrayList { "only" });
        Assert.Single(RDFutilitaires.resulpermutation);
        // Containment ignores order: "b,a" is found in "c,b,a", but "a" lacks "b".
        Assert.True(RDFLAutilitaires.StereoExContainsStereo("c,b,a", "b,a"));
        Assert.False(RDFLAutilitaires.StereoExContainsStereo("a", "a,b"));
    }
}

/*
 * Runs the codelist documentation command on a package holding a Version class and two
 * enumerations. It then checks the HTML file written to the user directory for the heading, one
 * table per enumeration, and codes in sorted order.
 */
using System.IO;
using EA;
using Xunit;

public class HtmlEsmpCodeListDocumentationTests
{
    [Fact]
    public void WritesOneTableByEnumerationOrderedByCode()
    {
        Addin.Reset();
        Repository repo = new Repository();
        Package model = (Package)repo.Models.AddNew("Model", "");
        Package codes = (Package)model.Packages.AddNew("Codelists", "");
        Element version = Model.Class(codes, "Version", "");
        // The Version and ReleaseDate defaults fill the page's main heading.
        Model.Attribute(version, "Version", "").Default = "v71";
        Model.Attribute(version, "ReleaseDate", "").Default = "2026-12-01";
        Element business = Model.Class(codes, "BusinessTypeList", "enumeration");
        // Codes are given out of order so the test can check that rows are sorted by code.
        Model.Attribute(business, "Consumption", "").Default = "A02";
        Model.Attribute(business, "Production", "").Default = "A01";
        Model.Attribute(business, "Losses", "").Default = "A10";
        Element role = Model.Class(codes, "RoleTypeList", "enumeration");
        Model.Attribute(role, "Producer", "").Default = "B2";
        Model.Attribute(role, "Consumer", "").Default = "B1";
        // Without the enumeration stereotype, this class is left out of the page.
        Model.Class(codes, "NotAList", "");

        Addin.Click(repo, codes, CimSyntaxGen.Main.CODELISTDOC);
        string page = File.ReadAllText(Addin.UserDir + "/entso-e-codelist.html");
        Assert.Contains("<h1> NORBEREL codelist          v71      Release Date:  2026-12-01</h1>", page);
        // The List suffix is dropped from the heading, so BusinessTypeList appears as
        // BusinessType.
        Assert.Contains("<h2 class=\"enumerated\">BusinessType enumeration</h2>", page);
        Assert.Contains("<h2 class=\"enumerated\">RoleType enumeration</h2>", page);
        Assert.DoesNotContain("NotAList", page);
        int a01 = page.IndexOf(">A01<"), a02 = page.IndexOf(">A02<"), a10 = page.IndexOf(">A10<");
        // Rows follow code order A01, A02, A10, not the attribute order Consumption, Production,
        // Losses.
        Assert.True(0 < a01 && a01 < a02 && a02 < a10);
        Assert.True(page.IndexOf(">B1<") < page.IndexOf(">B2<"));
        // The literal's name goes in the comment cell next to its code.
        Assert.Contains("<p class=\"comment\">Production </p>", page);
    }
}

/*
 * Builds the add-in's menu for the host and runs the chosen command: each click stores the
 * repository in the shared statics that other helpers read, opens the report log in the user
 * folder, hands control to the matching documentation or IBO class, and logs any exception in
 * place of passing it on. The log is closed again at the end of every click.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EA;

namespace CimSyntaxGen
{
    /// <summary>
    /// the add-in class that EA calls: its menu and the commands it starts
    /// </summary>
    public class Main
    {
        /// <summary>
        /// A leading "-" marks this entry as a submenu header in EA's menu convention, and "&amp;"
        /// in each name marks its access key.
        /// </summary>
        public const string MENU = "-&CimSyntaxGen";
        public const string HTMLDOC = "&Html Documentation";
        public const string NORBERELDOC = "Html &NORBEREL Documentation";
        public const string HARMONISATIONDOC = "Html &Harmonisation Documentation";
        public const string ESMPDOC = "Html &ESMP Documentation";
        public const string IECDOC = "Html &IEC Documentation";
        public const string CODELISTDOC = "Html &Codelist Documentation";
        public const string PROFILEFROMXSD = "&Profile from XSD";
        public const string IBOFROMDEPENDENCY = "IBO tags from &Dependencies";
        public const string PRINTPACKAGEDATA = "Print Package IBO &Data";

        /// <summary>
        /// Helpers such as RDFutilitaires read this repository; it stays null until the first menu
        /// click sets it.
        /// </summary>
        public static Repository Repo;
        public static StreamWriter reportlog;
        public static int erreurs = 0;
        public static string typerdfexport = "";
        public static Dictionary<string, Dictionary<string, bool>> IndStereos = new Dictionary<string, Dictionary<string, bool>>();
        public static List<string> selectedstereotypes = new List<string>();
        public static Dictionary<string, TextWriter> dicTwbyStereotype = new Dictionary<string, TextWriter>();
        public static Dictionary<string, Element> dicCIMElemByName = new Dictionary<string, Element>();
        public static Dictionary<string, Element> dicCIMElemByGUID = new Dictionary<string, Element>();
        public static Dictionary<long, Element> dicCIMElemByID = new Dictionary<long, Element>();

        /// <summary>
        /// Only returns a fixed string; no state is set here.
        /// </summary>
        public string EA_Connect(Repository repository)
        {
            return "a string";
        }

        /// <summary>
        /// The host first asks with an empty menuName and gets the submenu header, then asks with
        /// that header and gets the nine items; any other name gets "".
        /// </summary>
        public object EA_GetMenuItems(Repository repository, string location, string menuName)
        {
            switch (menuName)
            {
                case "":
                    return MENU;
                case MENU:
                    return new string[] { HTMLDOC, NORBERELDOC, HARMONISATIONDOC, ESMPDOC, IECDOC, CODELISTDOC, PROFILEFROMXSD, IBOFROMDEPENDENCY, PRINTPACKAGEDATA };
            }
            return "";
        }

        public void EA_MenuClick(Repository repository, string location, string menuName, string itemName)
        {
            Repo = repository;
            // Connexion's constructor reads this static, so it must be set before any command
            // builds connectors.
            CIMSchemaGenerator.Repos = repository;
            IndStereos = new Dictionary<string, Dictionary<string, bool>>();
            string userdir = FileManager.GetUserDirPath();
            // Does nothing when the folder already exists, and makes sure the log below can be
            // opened.
            Directory.CreateDirectory(userdir);
            // Append mode makes the log grow across clicks; the tests delete it first to read a
            // single run.
            reportlog = new StreamWriter(userdir + "\\CimSyntaxGenReport.log", true);
            try
            {
                switch (itemName)
                {
                    case HTMLDOC:
                        new HtmlDocumentation(repository).prodDoc(repository);
                        break;
                    case NORBERELDOC:
                        new HtmlNORBERELDocumentation(repository).prodDoc(repository);
                        break;
                    case HARMONISATIONDOC:
                        new HtmlHarmonisationDocumentation(repository).prodDoc(repository);
                        break;
                    case ESMPDOC:
                    case IECDOC:
                        // ESMP and IEC share one class, with true selecting IEC; its file is
                        // closed even if prodDoc throws.
                        HtmlEsmpDocumentation esmp = new HtmlEsmpDocumentation(repository, itemName == IECDOC);
                        try { esmp.prodDoc(repository); }
                        finally { esmp.docfile.Close(); }
                        break;
                    case CODELISTDOC:
                        new HtmlEsmpCodeListDocumentation(repository, userdir).prodDoc(repository);
                        break;
                    case PROFILEFROMXSD:
                        // These three commands do all their work in their constructors.
                        new GenerprofilesFromXSD(repository, userdir);
                        break;
                    case IBOFROMDEPENDENCY:
                        new GetIBOFromDependency(repository);
                        break;
                    case PRINTPACKAGEDATA:
                        new PrintPackageData(repository);
                        break;
                }
            }
            catch (Exception e)
            {
                // Only the message is kept, and the host never sees the exception.
                reportlog.WriteLine("Error in " + itemName + ": " + e.Message);
            }
            finally
            {
                // The static writer is closed on every path, so nothing may write to it after the
                // click returns.
                reportlog.Close();
            }
        }
    }

    public static class FileManager
    {
        /// <summary>
        /// the user folder of the add-in
        /// </summary>
        public static string GetUserDirPath()
        {
            // The tests point APPDATA at a temporary folder, which moves this path there.
            return Environment.GetEnvironmentVariable("APPDATA") + Constants.CIMSYNTAXGEN_USER_PATH;
        }
    }
}

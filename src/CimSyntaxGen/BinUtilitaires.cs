/*
 * Turns a profile package of the EA repository into RDFS text in RDF/XML form. GenerEntete writes
 * the opening rdf:RDF tag and fills the static namespaces map, and GenerHeader writes the ontology
 * description. The serialize, traitpackage, traitclass, traitAttribute, traitConnector and
 * traitEnummember methods then write one rdf:Description per package, class, datatype,
 * enumeration, literal, attribute and association role. There are two paths: one writes everything
 * to a single TextWriter, and the other routes each line through twWriteLine to the writers of
 * Main.dicTwbyStereotype, filtered by the stereotypes getExportable returns. GenerEntete must run
 * before the trait methods, because they index namespaces by the profile prefix. The caller must
 * set the instance lists NoDoublons, LocalDatatypeNames and LocalDatatypeIDs and the static
 * LocalClassNames before serialize; dejatraite and datatypedone keep connectors and datatypes from
 * being written twice.
 */
namespace CimSyntaxGen
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using System.IO;

    using EA;
    using Attribute = EA.Attribute;

    /// <summary>
    /// Mixes static helpers (repository walks, lookup dictionaries, stereotype tests, escaping)
    /// with per-export instance state; one instance should serve one export run, because
    /// dejatraite, datatypedone, nomsRoles and the Local lists only grow and nothing here clears
    /// them.
    /// </summary>
    internal class RDFLAutilitaires
    {
        public static volatile bool ongoing = true;

        /// <summary>
        /// Element cache by id, filled once by buildDicsElem; when two elements share an id the
        /// first one seen is kept.
        /// </summary>
        public static Dictionary<long, Element> dicelembyid = new Dictionary<long, Element>();
        /// <summary>
        /// Element cache by name; unnamed elements are left out, and when names repeat only the
        /// first element met in the recursive walk is kept.
        /// </summary>
        public static Dictionary<string, Element> dicelembyname = new Dictionary<string, Element>();
        /// <summary>
        /// Static instance whose Get...Stereotype methods supply the stereotype names that
        /// traitclass, traitAttribute and buildLocalDatatypeNames compare StereotypeEx against.
        /// </summary>
        public static ConstantDefinition CD = new ConstantDefinition();
        public static Dictionary<long, Element> dicdatabyid = new Dictionary<long, Element>();
        public static Dictionary<string, Element> dicdatabyname = new Dictionary<string, Element>();
        public static Dictionary<long, Package> dicpackbyid = new Dictionary<long, Package>();
        /// <summary>
        /// Package cache by PackageID filled by buildDicsrepo; DirectPackageContainmentPath indexes
        /// it directly, so a package outside the indexed model raises KeyNotFoundException.
        /// </summary>
        public static Dictionary<long, Package> dicrepobyid = new Dictionary<long, Package>();
        /// <summary>
        /// For unnamed "XOR" constraint elements, maps each number parsed from MiscData[3] to the
        /// ids of every such constraint that lists it; one number can collect several constraint
        /// ids.
        /// </summary>
        public static Dictionary<long, List<long>> dicconstbycon = new Dictionary<long, List<long>>();

        public static Repository repository;
        // le flux sur lequel on ecrit 
        public static StreamWriter reportlog = null;
        /// <summary>
        /// ConnectorIDs already written by traitConnector; traitclass checks it before each
        /// connector so that an association reached from both end classes is written only once.
        /// </summary>
        public List<long> dejatraite = new List<long>();
        /// <summary>
        /// ElementIDs of classes, datatypes and enumerations already written, plus attribute
        /// classifiers already handled; it also stops traitclass and traitAttribute from recursing
        /// forever when datatypes refer to each other.
        /// </summary>
        public List<long> datatypedone = new List<long>();
        /// <summary>
        /// The single-space value getURI returns when Xmlbase is not checked; traitConnector treats
        /// it, like "#", as "no namespace of its own" when it picks the reference namespace.
        /// </summary>
        public String NS_J0 = " ";
        private XMLProfileParameters profparameters;
        public static Dictionary<string, Dictionary<string, bool>> newindstereos;
        /// <summary>
        /// Role names already recorded per element; Nomrole is a struct, so Contains compares
        /// elemid and rolename by value and a repeated pair is not added twice.
        /// </summary>
        public List<Nomrole> nomsRoles = new List<Nomrole>();
        /// <summary>
        /// key is the prefix, value is the namespace uri that corresponds
        /// </summary>
        public static Dictionary<string, string> namespaces = new Dictionary<string, string>();
        internal static bool DEBUG = false;

        private static List<Element> elements = new List<Element>();

        // une liste utilisée pour sauvegarder le nom des classes pour éviter le renvoi de la même class
        // par certains algos complexes

        // utilisée dans traitConnector
        public static List<String> LocalClassNames;
        // utilisée dans serialize
        public List<String> NoDoublons;
        /// <summary>
        /// Starts as the datatype names from buildLocalDatatypeNames, kept in step with
        /// LocalDatatypeIDs by index; traitclass then appends the name of every class it writes
        /// without adding an id, so that pairing only holds for the first entries.
        /// </summary>
        public List<String> LocalDatatypeNames;
        /// <summary>
        /// ElementIDs of the datatypes that belong to the profile; a datatype whose name is listed
        /// in LocalDatatypeNames but whose id is absent here is treated as a same-named type from
        /// elsewhere and skipped.
        /// </summary>
        public List<long> LocalDatatypeIDs;


        private string datatypepackagename;
        private Repository repo;
        /// <summary>
        /// Built during type initialization from Main.Repo, so Main.Repo must already be set the
        /// first time any static member of this class is touched; the static methods and the
        /// dictionary path read configuration through it.
        /// </summary>
        private static XMLParser XMLP = new XMLParser(Main.Repo);

        /// <summary>
        /// a role name attached to the element that holds it
        /// </summary>
        public struct Nomrole
        {
            public long elemid;
            public string rolename;
        }

        /// <summary>
        /// Gets or sets the name of the datatype package.
        /// </summary>
        public string DatatypePackageName
        {
            get { return datatypepackagename; }
            set { datatypepackagename = value; }
        }


        /// <summary>
        /// constructor
        /// </summary>
        public RDFLAutilitaires(XMLProfileParameters profparams,Repository repo)
        {
            this.profparameters = profparams;
            profparameters.majIndicateurs();
            // Kept for getURI, which builds its XMLParser from this repository, while most other
            // methods read Main.Repo.
            this.repo = repo;
        }


        /// <summary>
        /// Returns the name unchanged, so a category URI is the namespace followed directly by the
        /// package name, e.g. namespace "N#" and package "Core" give "N#Core".
        /// </summary>
        private static String GetCategoryName(String packageName)
        {
            return packageName;
        }


        /// <summary>
        /// Fills the element caches only while dicelembyid is empty, so a second call does nothing
        /// even for another package; clear the dictionaries to rebuild them. It walks every element
        /// of the package tree with the "all" filter.
        /// </summary>
        public static void buildDicsElem(Package package)
        {


            if (dicelembyid.Count == 0)
            {
                List<Element> allelements = new List<Element>();
                getAllElements(package, allelements, "all");
                foreach (Element e in allelements)
                {

                    // Ids repeat when an element is reached twice; the first entry is kept.
                    if (!dicelembyid.ContainsKey(e.ElementID))
                    {
                        dicelembyid.Add(e.ElementID, e);
                    }
                    // Only named elements go into the name cache; unnamed ones are only checked
                    // for XOR constraints.
                    if (e.Name != "")
                    {
                        if (!dicelembyname.ContainsKey(e.Name))
                        {
                            dicelembyname.Add(e.Name, e);
                        }
                    }
                    else
                    {
                        // XOR ?
                        if ((e.Type == ("Constraint")) && (e.Notes == ("XOR")))
                        {
                            // MiscData[3] is split on both '=' and ';', so for a value like
                            // "x=12;y=34;" the pieces are "x", "12", "y", "34" and "", and only 12
                            // and 34 are kept.
                            char[] sep = { '=', ';' };

                            string[] sa = e.MiscData[3].Split(sep);
                            List<string> datas = new List<string> { };
                            List<long> datains = new List<long> { };

                            for (short axor = 0; axor < sa.Length; axor++)
                            {
                                // isnumeric returns true for an empty string, which is why empty
                                // pieces are excluded first; a digit run larger than the range of
                                // ulong makes Convert.ToUInt64 throw OverflowException, which
                                // nothing here catches.
                                if ((sa[axor] != "") && isnumeric(sa[axor]))
                                {
                                    datains.Add((long)Convert.ToUInt64(sa[axor]));
                                }
                            }
                            foreach (long cor in datains)
                            {
                                // The first constraint that lists a number creates its list, and
                                // later constraints listing the same number are appended to it.
                                if (!dicconstbycon.ContainsKey(cor))
                                {
                                    dicconstbycon.Add(cor, new List<long> { });
                                    dicconstbycon[cor].Add(e.ElementID);
                                }
                                else
                                {
                                    dicconstbycon[cor].Add(e.ElementID);
                                }
                            }
                        }

                    }
                }

            }
        }
        /// <summary>
        /// Accepts any object and does nothing, so a call that binds to this overload fills no
        /// cache.
        /// </summary>
        public static void buildDicsElem(Object opackage)
        {
        }

        /// <summary>
        /// builds the dictionary of all the packages of the first model of the repository
        /// </summary>
        /// <param name="repo"></param>
        public static void buildDicsrepo(Repository repo)
        {
            // Runs only while the cache is empty and indexes only the first model of the
            // repository (Models.GetAt(0)); packages of other models stay absent from dicrepobyid.
            if (dicrepobyid.Count == 0)
            {
                Package package = (Package)repo.Models.GetAt(0);
                
                List<Package> mPac = new List<Package>();
                // getAllPackages returns the root followed by every nested package; ContainsKey
                // drops any package met twice.
                getAllPackages(package, mPac);
                foreach (Package p in mPac)
                {
                    if (!dicrepobyid.ContainsKey(p.PackageID))
                    {
                        dicrepobyid.Add(p.PackageID, p);
                    }
                }


            }
        }


        public String GenerEntete(Repository repo, Package package, Package toppack,string kind)
        {
            string resultat = "";

            try
            {
                // Resets the shared map so that prefixes from an earlier run do not leak into this
                // header; every later namespaces lookup depends on what is added below.
                namespaces = new Dictionary<string, string>();
                Package TC57package = null;
                foreach (Package p in toppack.Packages)
                {
                    if (p.Name == "TC57CIMProfiles")
                    {
                        TC57package = p;
                        break;
                    }

                }
                if (TC57package == null)
                    throw new Exception(" directory TC57CIMProfiles not found");
                Package Configpackage = null;
                foreach (Package p in TC57package.Packages)
                {
                    if (p.Name == "InfConfiguration")
                    {
                        Configpackage = p;

                        break;
                    }
                }
                if (Configpackage == null)
                    throw new Exception(" impossible to access to Configuration_Resource \n\t inConfiguration package not found");

                Element confRes = null;
                foreach (Element e in Configpackage.Elements)
                {
                    if (e.Name == "Configuration_Resource")
                    {
                        confRes = e;
                        break;
                    }
                }
                if (confRes == null)

                    throw new Exception("Configuration_Resource class not found in InfConfiguration package ");




                String prefix = "";
                foreach (TaggedValue tv in confRes.TaggedValues)
                {

                    // The key is the tag's value, not the part of its name after "nsprefix:";
                    // every prefix first gets an empty URI that the nsuri tags fill in below.
                    if (tv.Name.Contains("nsprefix:"))
                    {
                        prefix = tv.Value;
                        if (!namespaces.ContainsKey(prefix))
                        {
                            namespaces.Add(prefix, "");
                        }
                    }
                }
                String uri = "";

                foreach (TaggedValue tv in confRes.TaggedValues)
                {

                    // The text after "nsuri:" in the tag name must equal a prefix value registered
                    // above; e.g. a tag "nsprefix:x" with value "x" followed by a tag "nsuri:x"
                    // with value U leaves namespaces["x"] = U.
                    if (tv.Name.Contains("nsuri:"))
                    {
                        uri = tv.Value;
                        string stereo = tv.Name.Substring("nsuri:".Length);

                        if (!namespaces.ContainsKey(stereo))
                        {
                            // An nsuri tag with no matching prefix only raises a message; any
                            // prefix whose URI is never found stays in the map with an empty URI
                            // and is still written as xmlns.
                            MessageBox.Show("in Resource_Configuration \n the nsuri " + tv.Name + "has no  corresponding nsprefic");
                        }
                        else
                        {

                            namespaces[stereo] = uri;

                        }

                    }
                }


                string strhead = "";
                strhead += "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n";
                strhead += "<rdf:RDF\n";

                XMLParser xmlparam = new XMLParser(repo); // reads parameters contained in the parameters.xml file
                // With stereotype namespaces enabled, each stereotype in the '|' separated
                // ListStereoNamespace adds its own prefix and URI from
                // profparameters.urisbystereo.
                if (xmlparam.GetXmlValueConfig("StereotypeNameSpaces") == "Checked")
                {
                    string liststereons = xmlparam.GetXmlValueProfData("ListStereoNamespace");

                    string[] stereos = liststereons.Split('|');
                    // Fills Main.IndStereos on first use only; later calls keep the flags read the
                    // first time.
                    if (Main.IndStereos.Count == 0)
                    {
                        InitIndStereos(stereos, xmlparam);
                    }
                    foreach (string stereo in stereos)
                    {
                        // urisbystereo[stereo] holds the prefix at index 0 and the URI at index 1;
                        // a stereotype missing from it throws KeyNotFoundException, which ends the
                        // header through the catch.
                        prefix = profparameters.urisbystereo[stereo][0];
                        if (prefix == xmlparam.GetXmlValueProfData("Prefix"))
                        {
                            // The profile's own prefix is skipped here because it is written
                            // separately below from ProfileNamespace.
                            continue;
                        }
                        // A prefix already taken from Configuration_Resource keeps that URI, and
                        // the stereotype URI is ignored.
                        if (!namespaces.ContainsKey(prefix))
                        {
                            namespaces[prefix] = profparameters.urisbystereo[stereo][1];
                        }
                    }
                }

                // Writes one xmlns attribute per map entry; in shacl mode the profile prefix is
                // left out here because it is written below with the /Constraints suffix.
                foreach (string i in namespaces.Keys)
                {
                    if (i == xmlparam.GetXmlValueProfData("Prefix") && kind == "shacl")
                    { // the prefix of the profile  will be defined later in ProfileNamespace
                    }
                    else
                    {
                        strhead = strhead + "xmlns:" + i + "=\"" + namespaces[i] + "\"\n";
                    }
                }
                String profilname = package.Name.Replace("Profile", "") + "-EU_Ontology";
                prefix = xmlparam.GetXmlValueProfData("Prefix");
                // Trim('#') strips '#' from both ends; e.g. a namespace "N#" becomes "N", and
                // shacl mode then writes xmlns:prefix="N/Constraints#" and
                // xml:base="N/Constraints".
                String profilenamespace = xmlparam.GetXmlValueProfData("ProfileNamespace").Trim('#');
                if (kind == "shacl")
                {
                    strhead = strhead + "xmlns:" + prefix + "=\"" + profilenamespace + "/Constraints#\"\n";
                    strhead = strhead + "xml:base =\"" + profilenamespace + "/Constraints\"\n";
                }
                else
                {
                    strhead = strhead + "xmlns:" + prefix + "=\"" + profilenamespace + "#\"\n";
                    // Registers the profile prefix only in the non-shacl form, with a trailing
                    // '#', so that the trait methods' namespaces[prefix] lookups succeed
                    // afterwards; a prefix already present keeps its earlier URI.
                    if (!namespaces.ContainsKey(prefix)) namespaces[prefix] = profilenamespace + "#";
                    strhead = strhead + "xml:base =\"" + xmlparam.GetXmlValueProfData("DefaultRootModelURI").Trim('#') + "\"\n";
                }
                strhead += ">";
                strhead = strhead + "\n" + profparameters.copyrightnotice;
                resultat = strhead;

            }
            catch (Exception ex)
            {
                MessageBox.Show(" ISSUE in generation the Entete " + ex.Message);
            }
            return resultat;
        }

        /// <summary>
        /// Writes the rdf:Description of the ontology from the attributes of the class
        /// "&lt;name&gt;-EU_Ontology", where &lt;name&gt; is the package name with "Profile"
        /// removed. kind "shacl" moves the about IRI and several values under /Constraints. Any
        /// missing piece is raised as an exception, shown in a message box, and the text built so
        /// far is returned.
        /// </summary>
        public String GenerHeader(Package package, Package profilespackage,string kind)
        {
            string strheader = "";
            try
            {
                string versiri = "";
                Element ontology = null;
                // The package name must contain "Profile" so that removing it gives the ontology
                // class name, e.g. "CoreProfile" gives "Core-EU_Ontology".
                if (!package.Name.Contains("Profile"))
                {
                    throw new Exception(String.Format(" Profile PackageName {0} does not end with 'Profile'", package.Name));
                }
                String profilname = package.Name.Replace("Profile", "");
                String name_ontology = profilname + "-EU_Ontology";
                foreach (Element e in package.Elements)
                {
                    if (e.Name == name_ontology)
                    {
                        ontology = e;
                        break;
                    }
                }
                if (ontology == null)
                {
                    throw new Exception(String.Format(" class {0} not found in Profile PackageName ", name_ontology));
                }

                foreach (Attribute a in ontology.Attributes)
                {
                    if (a.Name == "versionIRI")
                    {
                        // Keeps the versionIRI default without its last path segment, e.g. "A/B/C"
                        // splits to A, B, C, the loop rebuilds "A/B/" and the Trim below leaves
                        // "A/B".
                        string[] sep1 = a.Default.Split('/');
                        for (int i = 0, j = sep1.Length; i < j - 1; i++)
                        {
                            versiri = versiri + sep1[i] + "/";
                        }
                    }
                    // The trim and the banner run for every attribute, and the banner is only
                    // written on the first pass; an ontology class with no attributes leaves
                    // versiri empty and fails the check below.
                    versiri = versiri.Trim('/');
                    if (strheader == "")
                    {
                        strheader = "\n<!--  ********** Header **************** -->\n";
                        strheader += "<!-- RDFS header -->\n";
                    }
                }
                if (versiri == "") throw new Exception("versionIRI attribute not found in versionIRI");
                if (kind == "shacl")
                {
                    strheader = strheader + "<rdf:Description rdf:about = \"" + versiri + "/Constraints#Ontology\">\n";
                }
                else
                {
                    strheader = strheader + "<rdf:Description rdf:about = \"" + versiri + "#Ontology\">\n";
                }
                string language = "en";
                foreach (Attribute a in ontology.Attributes)
                {
                    if (a.Name == "language")
                    {
                        // Only the first two characters of the language default are used, e.g.
                        // "en-GB" gives "en"; a default shorter than two characters throws
                        // ArgumentOutOfRangeException and the whole header is abandoned through
                        // the catch.
                        language = a.Default.Substring(0, 2);
                        break;
                    }
                }
                foreach (Attribute a in ontology.Attributes)
                {
                    string atype = a.Type;
                    string stereo = a.Stereotype;
                    string nomstereo = stereo + ":" + a.Name;
                    // dct:issued is overwritten on the attribute object with the current UTC time
                    // in yyyy-MM-ddTHH:mm:ssZ form on every run, whatever default it held.
                    if (nomstereo == "dct:issued") a.Default = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    // Attributes with no default are reported and skipped entirely, including for
                    // the rights and multi-valued handling below.
                    if ((a.Default == null) || (a.Default == ""))
                    {
                        MessageBox.Show(String.Format(" in ontology the attribute {0} has no initial value", a.Name));
                        continue;
                    }
                    if (nomstereo == "dct:rights")
                    {
                        if (profparameters.forXml)
                        {
                            strheader = strheader + "\t<" + nomstereo + " xml:lang =\"" + language + "\">";
                            strheader = strheader + ReplaceSpecialCharacters(generCopyright(false)) + "\n";

                            strheader = strheader + "\t</" + nomstereo + ">\n"; ;

                        }
                        else
                        {
                            strheader = strheader + "\t<" + nomstereo + " xml:lang =\"" + language + "\" rdf:parseType=\"Literal\">";
                            strheader = strheader + generCopyright(false) + "\n";
                            strheader = strheader + "\t</" + nomstereo + ">\n";
                        }
                    }

                    
                    // A multi-valued attribute (upper bound "n") has its default split on '|' and
                    // written as one line per value, e.g. "a|b" gives two lines with the same
                    // element name.
                    if (a.UpperBound == "n")
                    {
                        string[] valeurs = a.Default.Split('|');
                        for (int i = 0, j = valeurs.Length; i < j; i++)
                        {
                            if (kind == "shacl")
                            {
                                if (a.Name == "theme") // needs to be in shacl vocabulary#constrainst
                                {
                                    // In shacl mode, any theme value containing "vocabulary" is
                                    // replaced by the single word "constraints".
                                    if (valeurs[i].Contains("vocabulary")) valeurs[i] = "constraints";
                                }
                            }
                            string att = generOntologyLine(nomstereo, atype, valeurs[i], language);
                            strheader = strheader + att;
                        }
                    }
                    else
                    {
                        // A single-valued "rights" attribute was already written above, so it is
                        // skipped here.
                        if (a.Name == "rights")
                        {
                            continue;
                        }
                        string att;
                        {
                            if (kind != "shacl")
                            {
                                att = generOntologyLine(nomstereo, atype, a.Default, language);
                                strheader = strheader + att;
                            }
                            else
                            {
                                switch (a.Name)
                                {
                                    // Inserts "/Constraints" before the last path segment, e.g.
                                    // "A/B/v1" has its last '/' before "v1", so it becomes "A/B" +
                                    // "/Constraints" + "/v1"; a value without '/' makes
                                    // LastIndexOf return -1 and Substring throws, which abandons
                                    // the header.
                                    case "versionIRI": // versionIRI, profilenamespace is replaced by shacl profile namespace
                                        string prevalue = a.Default;
                                        int posbarre = prevalue.LastIndexOf('/');
                                        string lastsegment = prevalue.Substring(posbarre);
                                        string tri = prevalue.Substring(0, posbarre);
                                        string valeur = tri + "/Constraints" + lastsegment;
                                        att = generOntologyLine(nomstereo, atype, valeur, language);
                                        strheader += att; ;

                                        break;
                                    case "title":
                                        string valti = a.Default.Replace("Vocabulary", "Constraints");
                                        att = generOntologyLine(nomstereo, atype, valti, language);
                                        strheader += att; ;
                                        break;
                                    case "description":
                                        string valds = a.Default.Replace("This vocabulary is describing", "The constraints for");
                                        att = generOntologyLine(nomstereo, atype, valds, language);
                                        strheader += att; ;
                                        break;
                                    case "theme":
                                        // Changes the attribute's default on the object itself
                                        // before writing it.
                                        if (a.Default.Contains("vocabulary")) a.Default = a.Default.Replace("vocabulary", "constraints");
                                        att = generOntologyLine(nomstereo, atype, a.Default, language);
                                        strheader += att; ;
                                        break;



                                    default:

                                        att = generOntologyLine(nomstereo, atype, a.Default, language);
                                        strheader += att; ;
                                        break;
                                }
                            }
                         }
                    }

                }
                // The rdf:type line and closing tag are always written when no exception occurred,
                // whatever attributes were found.
                strheader += "<rdf:type rdf:resource=\"http://www.w3.org/2002/07/owl#Ontology\"/>\n";
                strheader += "</rdf:Description >\n";
                strheader += "<!-- ******************************** -->\n";
            }
            catch (Exception e)
            {
                MessageBox.Show(" ISSUE in generation the Header " + e.Message);
            }
            return strheader;

        }
        /// <summary>
        /// Returns the default of the attribute atrname on the class
        /// "&lt;name&gt;-&lt;type&gt;_Ontology"; a missing class, a missing attribute or an empty
        /// default is shown in a message box and gives "". A null default is replaced by "" on the
        /// attribute object.
        /// </summary>
        public string getOntologyAttribute(Package package, string atrname, string type)
        {
            string strheader = "";
            try
            {
                Element ontology = null;
                if (!package.Name.Contains("Profile"))
                {
                    throw new Exception(String.Format(" Profile PackageName {0} does not end with 'Profile'", package.Name));
                }
                String profilname = package.Name.Replace("Profile", "");
                String name_ontology = profilname + "-" + type + "_Ontology";
                foreach (Element e in package.Elements)
                {
                    if (e.Name == name_ontology)
                    {
                        ontology = e;
                        break;
                    }
                }
                if (ontology == null)
                {
                    throw new Exception(String.Format(" class {0} not found in Profile PackageName ", name_ontology));
                }

                foreach (Attribute a in ontology.Attributes)
                {
                    if (a.Name == atrname)
                    {
                        if (a.Default == null) a.Default = "";
                        strheader = a.Default;
                        break;
                    }
                }
                if (strheader == "") throw new Exception("versionIRI attribute not found in versionIRI");
            }
            catch (Exception e)
            {
                MessageBox.Show(" ISSUE in generation the Header " + e.Message);
            }
            return strheader;

        }
        /// <summary>
        /// generates an Ontology line
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public string generOntologyLine(string name, string type, string value, string language)
        {
            string sortie = "";
            switch (type)
            {
                case "String":
                    sortie = "<" + name + " xml:lang =\"" + language + "\">" + value + "</" + name + ">\n";
                    break;
                case "StringIRI":
                    string balisevide = "";
                    // For the IRI-like and date types, '#' is trimmed from both ends of the value
                    // before it is written.
                    string vlan = value.Trim('#');
                    sortie = "<" + name + balisevide + ">" + vlan + "</" + name + ">\n";
                    break;
                case "IRI":
                    string val = value.Trim('#');
                    sortie = "<" + name + " rdf:resource=\"" + val + "\"/>\n";
                    break;
                case "StringFixedLanguage":
                    sortie = "<" + name + ">" + value + "</" + name + ">\n";
                    break;
                case "URL":
                    string vlu = value.Trim('#');
                    sortie = "<" + name + ">" + vlu + "</" + name + ">\n";
                    break;
                case "DateTime":
                    string balisecompl = " rdf:datatype=\"http://www.w3.org/2001/XMLSchema#dateTime\"";
                    string vdt = value.Trim('#');
                    sortie = "<" + name + balisecompl + ">" + vdt + "</" + name + ">\n";
                    break;
                case "Date":
                    string baliseencore = " rdf:datatype=\"http://www.w3.org/2001/XMLSchema#date\"";
                    string vdtv = value.Trim('#');
                    sortie = "<" + name + baliseencore + ">" + vdtv + "</" + name + ">\n";
                    break;
                default:
                    break;
            }

            return "\t" + sortie;
        }
       
        /// <summary>
        /// serialize a package
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="package"></param>
        /// <param name="tw"></param>
        /// <returns></returns>
        public bool serialize(Repository repo, Package package, TextWriter tw)
        {
            // there is no root class in the profiles containing packages so we cannot build it and do not use package directly 

            traitpackage(repo, package, tw);
            foreach (Element e in package.Elements)
            {
                // Advances the shared progress bar once per element, whether or not it is a class.
                RDFutilitaires.barreupdate(RDFutilitaires.Barre, "progress");
                if (e.Type == "Class")
                {
                    // if the class uses no name, it is a design artifact
                    // and there is no need to handle it 
                    if (e.Name != "")
                    {
                        if (NoDoublons.Contains(e.Name) == false)
                        {
                            NoDoublons.Add(e.Name);
                        }
                        else
                        {
                            MessageBox.Show(" WARNING  there are at least two classes of the same name {" + e.Name + "} in the profile ");
                            return false;
                        }

                        traitclass(e, tw);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// serialize a package
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="package"></param>
        /// <param name="tw"></param>
        /// <returns></returns>
        public bool traitpackage(Repository repo, Package p, TextWriter tw)
        {
            // can manage a structure that would contain in a resource file the syntaxe  by axis m and domain will then be defined there
            if ((getPublishable(p.StereotypeEx) == 0) ||
                (getPublishable(p.StereotypeEx) == 2)) // non exportable
            {
                return false;
            }

            ConstDefinition CD = new ConstDefinition();
            bool result = true;
            Package envelop = Main.Repo.GetTreeSelectedPackage(); // this package that has the Profile Stereotype
            XMLParser xmlp = new XMLParser(repo);

            string prefix = xmlp.GetXmlValueProfData("Prefix"); // the prefix for the profile  

            string profilenamespace = xmlp.GetXmlValueProfData("ProfileNamespace");
            string packnamespace;
            // In the "2019" mode the raw ProfileNamespace value prefixes the package name;
            // otherwise the namespace registered for the profile prefix is used, which GenerEntete
            // must have set.
            if (Main.typerdfexport == "2019")
            {
                packnamespace = profilenamespace;
            }
            else
                packnamespace = namespaces[prefix];
            // Package Header
            tw.WriteLine("\t <rdf:Description rdf:about=\"" + packnamespace + p.Name + "\">");

            tw.WriteLine("\t<rdfs:label xml:lang=\"en\">" + p.Name + "</rdfs:label>");
            tw.WriteLine("\t<rdf:type rdf:resource=\"" + CD.NS_CIMS + "ClassCategory\"/>");

            // Notes are written only when they exist and the package's stereotypes ask for full
            // descriptions; specialCharactersFilter escapes them and wraps them in rdfs:comment.
            if ((p.Notes == "") || (!profparameters.hasFullDesc(p.StereotypeEx)))
            {
            }
            else
            {
                tw.WriteLine(specialCharactersFilter(p.Notes));
            }
            tw.WriteLine("</rdf:Description>");

           
            return result;

        }
        /// <summary>
        /// Writes the same ClassCategory block to every writer in dictw without stereotype
        /// filtering, unlike the class-level methods, which route through Main.dicTwbyStereotype.
        /// </summary>
        public bool traitpackage(Package p,Dictionary<string, TextWriter> dictw)
        {
            // can manage a structure that would contain in a resource file the syntaxe  by axis m and domain will then be defined there
            if ((getPublishable(p.StereotypeEx) == 0) ||
                (getPublishable(p.StereotypeEx) == 2)) // non exportable
            {
                return false;
            }

            ConstDefinition CD = new ConstDefinition();
            bool result = true;
            // Package Header
            foreach (KeyValuePair<string, TextWriter> kvpair in dictw)
            {
                // A new XMLParser is created for each writer to read the profile prefix; the
                // namespace map must already hold that prefix.
                dictw[kvpair.Key].WriteLine("\t <rdf:Description rdf:about=\"" + namespaces[new XMLParser(repo).GetXmlValueProfData("Prefix")] + p.Name + "\">");

                dictw[kvpair.Key].WriteLine("\t<rdfs:label xml:lang=\"en\">" + p.Name + "</rdfs:label>");
                dictw[kvpair.Key].WriteLine("\t<rdf:type rdf:resource=\"" + CD.NS_CIMS + "ClassCategory\"/>");
				if ((p.Notes == "")||(!profparameters.hasFullDesc(p.StereotypeEx)))
                {
				}
				else
				{
				    // divulgation des descriptions 
				    // as notes must not contain chars like < > they have to be eliminated :remove <p> <p>
				    string packnote = RDFutilitaires.RemoveRc(p.Notes);
				    // RemoveRc is applied here, and again inside specialCharactersFilter when
				    // forXml is set; without forXml the note goes unescaped into an rdf:parseType
				    // Literal comment, so it must already be well-formed XML.
				    if (profparameters.forXml)
				    {
				        dictw[kvpair.Key].WriteLine(specialCharactersFilter(packnote));
				    }
				    else
				    {
				        dictw[kvpair.Key].WriteLine("\t<rdfs:comment rdf:parseType=\"Literal\">" + packnote + "</rdfs:comment>");
				    }
				}
                dictw[kvpair.Key].WriteLine("</rdf:Description>");
            }


            return result;

        }

        /// <summary>
        /// Repeated call to build class resource
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="tw"></param>
        /// <returns></returns>
        public bool traitclass(Element elem, TextWriter tw)
        {
            // header for the class
            // class Name
            // comment
            // conformance to package profile
            // N stereotypes except that the class is a subclass of stereotype
            // stereotype attributes 
            // subclasses
            if (Main.typerdfexport == "2020")
            {
                // In the "2020" mode, classes whose names contain "Version" or "Ontology" are not
                // written as classes.
                if (elem.Name.Contains("Version"))
                    return false;
                if (elem.Name.Contains("Ontology"))
                    return false;
            }
            if (Main.typerdfexport == "2019")
            {
                if (elem.Name.Contains("Ontology"))
                {
                    // In the "2019" mode, any class whose name contains "Ontology" is renamed to
                    // "Ontology" on the element object itself before it is written.
                    elem.Name = "Ontology";
                }
            }
            // Only stereotypes that allow RDFS output (getPublishable 1 or 3) pass.
            if ((getPublishable(elem.StereotypeEx) == 0) ||
                (getPublishable(elem.StereotypeEx) == 2)) // non exportable
            {
                return false;
            }

            ConstDefinition CD = new ConstDefinition();
            bool resultat = false;
            bool isdatatype = false;


            // Any other element type falls through and returns false without writing.
            if ((elem.Type == "Class") || (elem.MetaType == "Enumeration") || (elem.Type == "Enumeration"))
            {
                // if the class is a enumeration the stereotype must not the "Enumeration" stereotype but the Meta type is enumeration
                if ((elem.Stereotype != RDFLAutilitaires.CD.GetEnumStereotype()) && (elem.MetaType != "Enumeration") && (elem.Type != "Enumeration"))
                {
                    bool doit = true;

                    // A substring test on StereotypeEx marks the element as a datatype; only
                    // datatypes are subject to the dedupe rules below, while plain classes keep
                    // doit true.
                    if ((StereoExContainsStereo(elem.StereotypeEx, "Datatype")) || (StereoExContainsStereo(elem.StereotypeEx, RDFLAutilitaires.CD.GetPrimitiveStereotype())) ||
                        (StereoExContainsStereo(elem.StereotypeEx, RDFLAutilitaires.CD.GetCompoundStereotype())) || (StereoExContainsStereo(elem.StereotypeEx, RDFLAutilitaires.CD.GetDatatypeStereotype())))
                    {
                        isdatatype = true;
                        if (datatypedone.Contains(elem.ElementID))
                        {
                            doit = false;
                        }
                        else
                        {
                            // A datatype name already taken by a profile datatype but carried by
                            // another element id is treated as an outside duplicate and skipped.
                            if (LocalDatatypeNames.Contains(elem.Name))
                            {
                                if (!LocalDatatypeIDs.Contains(elem.ElementID))// non local datatype dans la liste 

                                    doit = false;
                            }

                       }
                    }
                    if (doit)
                    { 
                        // Recorded before the attributes are processed, so an attribute whose
                        // classifier leads back to this element finds it in datatypedone and does
                        // not recurse again.
                        datatypedone.Add(elem.ElementID);
                        LocalDatatypeNames.Add(elem.Name);

                        // The about IRI is getURI(elem) followed by the name, e.g. "#" and "Foo"
                        // give "#Foo".
                        tw.WriteLine("\t <rdf:Description rdf:about=\"" + getURI(elem) + elem.Name + "\">");
                        tw.WriteLine("\t<rdfs:label xml:lang=\"en\">" + elem.Name + "</rdfs:label>");
                       
                        // Only the first generalization found is written as rdfs:subClassOf.
                        Element pere = getElementSuperclass(elem);
                        if (pere != null)
                        {
                            tw.WriteLine("\t<rdfs:subClassOf rdf:resource=\"" + getURI(pere) + pere.Name + "\"/>");
                        }
                        if ((elem.Notes == "") || (!profparameters.hasFullDesc(elem.StereotypeEx)))
                        {
                        }
                        else
                        {
                            // divulgation des descriptions 
                            // as notes must not contain chars like < > they have to be eliminated :remove <p> <p>
                            tw.WriteLine(specialCharactersFilter(elem.Notes));
                        }
                        // Each comma-separated part of StereotypeEx becomes its own
                        // cims:stereotype literal.
                        if (elem.StereotypeEx != "")
                        {
                            string[] steros = elem.StereotypeEx.Split(',');
                            for (int ss = 0; ss < steros.Length; ss++)
                            {
                                tw.WriteLine("<cims:stereotype>" + steros[ss] + "</cims:stereotype>");
                            }

                        }

                        Package pack = Main.Repo.GetPackageByID(elem.PackageID);
                        XMLParser xmlp = new XMLParser(Main.Repo);
                        // belongsToCategory names the element's own package: in the "2019" mode
                        // under ProfileNamespace, otherwise under the namespace of the profile
                        // prefix.
                        if ((isdatatype) && (!LocalDatatypeIDs.Contains(elem.ElementID)))
                        {
                            if (Main.typerdfexport == "2019")
                            {
                                string profilenamespace = xmlp.GetXmlValueProfData("ProfileNamespace");
                                tw.WriteLine("\t<cims:belongsToCategory rdf:resource=\"" + profilenamespace + GetCategoryName(pack.Name) + "\"/>");
                            }
                            else
                            {
                                tw.WriteLine("\t<cims:belongsToCategory rdf:resource=\"" + namespaces[profparameters.Prefix] + GetCategoryName(pack.Name) + "\"/>");
                            }
                        }
                        else
                        {
                            if (Main.typerdfexport == "2019")
                            {
                                string profilenamespace = xmlp.GetXmlValueProfData("ProfileNamespace");
                                tw.WriteLine("\t<cims:belongsToCategory rdf:resource=\"" + profilenamespace + GetCategoryName(pack.Name) + "\"/>");
                            }
                            else
                            {
                                tw.WriteLine("\t<cims:belongsToCategory rdf:resource=\"" + namespaces[profparameters.Prefix] + GetCategoryName(pack.Name) + "\"/>");

                            }
                        }
                        // Abstract is the string "1" for abstract classes; only non-abstract,
                        // non-datatype classes get the "concrete" stereotype.
                        if ((elem.Abstract != "1") && (!isdatatype))
                        {
                            tw.WriteLine("\t<cims:stereotype rdf:resource=\"" + CD.NS_NONSTANDARD + "concrete\"/>");
                        }
                        tw.WriteLine("\t<rdf:type rdf:resource=\"" + CD.NS_RDFS + "Class\"/>");
                        tw.WriteLine("\t </rdf:Description>");

                        // insertion of the class attributes
                        foreach (Attribute att in elem.Attributes)
                        {
                            traitAttribute(elem, att, tw);
                        }

                        Collection conn = elem.Connectors;
                        foreach (Connector cn in conn)
                        {
                            // A connector is written at most once across all classes; an id of 0
                            // is not recorded, so such a connector is retried each time a class
                            // holding it is processed.
                            if ((!dejatraite.Contains(cn.ConnectorID)))
                            {
                                // can happen with ghost connector
                                if (cn.ConnectorID != 0)
                                    dejatraite.Add(cn.ConnectorID);
                                traitConnector(cn, tw);
                            }
                        }
                        resultat = true;
                        return resultat;
                    }

                }
                else
                {
                    // Enumeration branch: the same once-only and local-copy rules as for datatypes
                    // apply.
                    bool dosomething = true;
                    if (datatypedone.Contains(elem.ElementID))
                    {
                        dosomething = false;
                    }
                    else
                    {
                        if (LocalDatatypeNames.Contains(elem.Name))
                        {
                            if (!LocalDatatypeIDs.Contains(elem.ElementID))// non local datatype dans la liste 
                                dosomething = false;
                        }
                    }
                    if (dosomething)
                    { // case enumeration
                        datatypedone.Add(elem.ElementID);
                        LocalDatatypeNames.Add(elem.Name);
                        tw.WriteLine("\t <rdf:Description rdf:about=\"" + getURI(elem) + elem.Name + "\">");

                        tw.WriteLine("\t<rdfs:label xml:lang=\"en\">" + elem.Name + "</rdfs:label>");
                        if ((elem.Notes == "") || (!profparameters.hasFullDesc(elem.StereotypeEx)))
                        {
                        }
                        else
                        {
                            // divulgation des descriptions 
                            // as notes must not contain chars like < > they have to be eliminated :remove <p> <p>
                            tw.WriteLine(specialCharactersFilter(elem.Notes));
                           
                        }
                        Package pack = Main.Repo.GetPackageByID(elem.PackageID);
                        XMLParser xmlp = new XMLParser(Main.Repo);

                        if (!LocalDatatypeIDs.Contains(elem.ElementID))
                        {
                            if (Main.typerdfexport == "2019")
                            {
                                string profilenamespace = xmlp.GetXmlValueProfData("ProfileNamespace");
                                tw.WriteLine("\t<cims:belongsToCategory rdf:resource=\"" + profilenamespace + GetCategoryName(pack.Name) + "\"/>");
                            }
                            else
                            {
                                tw.WriteLine("\t<cims:belongsToCategory rdf:resource=\"" + namespaces[profparameters.Prefix] + GetCategoryName(pack.Name) + "\"/>");
                            }

                        }
                        else
                        {
                            if (Main.typerdfexport == "2019")
                            {
                                string profilenamespace = xmlp.GetXmlValueProfData("ProfileNamespace");
                                tw.WriteLine("\t<cims:belongsToCategory rdf:resource=\"" + profilenamespace + GetCategoryName(pack.Name) + "\"/>");
                            }
                            else
                            {
                                tw.WriteLine("\t<cims:belongsToCategory rdf:resource=\"" + namespaces[profparameters.Prefix] + GetCategoryName(pack.Name) + "\"/>");

                            }

                        }

                        // The enumeration marker is written first; stereotype parts spelled
                        // "enumeration" or "Enumeration" are then skipped so it is not repeated.
                        tw.WriteLine("\t<cims:stereotype rdf:resource=\"" + CD.NS_NONSTANDARD + "enumeration\"/>");
                        if (elem.StereotypeEx != "")
                        {
                            string[] steros = elem.StereotypeEx.Split(',');
                            for (int ss = 0; ss < steros.Length; ss++)
                            {
                                if ((steros[ss] != "enumeration") && (steros[ss] != "Enumeration"))
                                {
                                    tw.WriteLine("<cims:stereotype>" + steros[ss] + "</cims:stereotype>");
                                }

                            }
                                    
                        }
                    tw.WriteLine("\t<rdf:type rdf:resource=\"" + CD.NS_RDFS + "Class\"/>");
                        tw.WriteLine("\t </rdf:Description>");

                        // insertion of the class attributes
                        foreach (Attribute att in elem.Attributes)
                        {
                            // Every attribute of an enumeration is written as a literal rather
                            // than as a property.
                            traitEnummember(elem, att, tw);
                        }

                        resultat = true;
                        return resultat;

                    }
                }
            }

            return resultat;
        }

        /// <summary>
        /// True when any comma part of the stereotype text is empty, is an export stereotype, or is
        /// a namespace or CIM stereotype that is not an export stereotype; an empty StereotypeEx
        /// splits to one empty part and so is exportable.
        /// </summary>
        private bool isExportable(string ss)
        {
            bool result = false;

            String[] stereotypetable = ss.Split(',');
            for (int j = 0; j < stereotypetable.Length; j++)
            {
                bool ab = (stereotypetable[j] == "");
                bool bb = (profparameters.ListStereoNamespaceExport.Contains(stereotypetable[j]));
                bool cb = (profparameters.ListStereoNamespace.Contains(stereotypetable[j]));
                bool db = (profparameters.ListCimstereos.Contains(stereotypetable[j]));
                bool eb = (profparameters.ListStereoNamespaceExport.Contains(stereotypetable[j]));
                bool fb = ((cb | db) && (!(eb)));

                if ((ab) | (bb) || (fb))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Attributes production
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="attribute"></param>
        /// <param name="tw"></param>
        /// <returns></returns>
        public bool traitAttribute(Element elem, Attribute attribute, TextWriter tw)
        {
            //header name description
            // multiplicity, default , is fixed, datatype or class , canonical unit, namespace
            if ((getPublishable(attribute.StereotypeEx) == 0) ||
                (getPublishable(attribute.StereotypeEx) == 2)) // non exportable
            {
                return false;
            }

            int id = attribute.ClassifierID;

            bool result = false;

            ConstDefinition CD = new ConstDefinition();
            tw.WriteLine("\t <rdf:Description rdf:about=\"" + getURI(elem, attribute) + elem.Name + "." + attribute.Name + "\">");
            tw.WriteLine("\t<cims:stereotype rdf:resource=\"" + CD.NS_NONSTANDARD + "attribute\"/>");
            tw.WriteLine("\t<rdfs:label xml:lang=\"en\">" + attribute.Name + "</rdfs:label>");
            tw.WriteLine("\t<rdfs:domain rdf:resource=\"" + getURI(elem) + elem.Name + "\"/>");

            // A non-zero ClassifierID names a model element: enumerations become rdfs:range and
            // anything else cims:dataType; with no classifier the attribute's Type text is used as
            // the datatype name.
            if (id != 0)
            {
                Element possibleenum = Main.Repo.GetElementByID(id);
                if (isEnumeration(possibleenum))
                {
                    tw.WriteLine("\t<rdfs:range rdf:resource=\"" + getURI(possibleenum) + possibleenum.Name + "\"/>");
                }
                else
                {
                    tw.WriteLine("\t<cims:dataType rdf:resource=\"" + getURI(possibleenum) + possibleenum.Name + "\"/>");
                }
            }
            else
            {
                tw.WriteLine("\t<cims:dataType rdf:resource=\"" + getURI(elem, attribute) + attribute.Type + "\"/>");
            }

            // The bounds become "lower..upper" with "*" mapped to "n", e.g. 0 and * give "0..n",
            // which RDFutilitaires.eten turns into the multiplicity suffix.
            string upperbound = attribute.UpperBound.Trim();
            if (upperbound == "*") upperbound = "n";

            string multi = (attribute.LowerBound + "..") + upperbound;
            tw.WriteLine("\t<cims:multiplicity rdf:resource=\"" + CD.NS_CIMS + "M:" + RDFutilitaires.eten(multi) + "\" />");

            if (attribute.Default != "")
            {

                // IsConst selects cims:isFixed, otherwise cims:isDefault; the XML Schema type is
                // the attribute type lowercased, e.g. "Float" gives #float, and UnitSymbol or
                // UnitMultiplier are written as #string.
                if (attribute.IsConst == true)
                {
                    // a type in EA may be filled with anything
                    string denumres = attribute.Type;
                    if (denumres == "UnitSymbol" || denumres == "UnitMultiplier") denumres = "string";
                    denumres = denumres.ToLower();
                    tw.WriteLine("\t<cims:isFixed rdf:datatype=\"http://www.w3.org/2001/XMLSchema#" + denumres + "\">" + attribute.Default + "</cims:isFixed>");
                }
                else
                {
                    string denumres = attribute.Type;
                    if (denumres == "UnitSymbol" || denumres == "UnitMultiplier") denumres = "string";
                    denumres = denumres.ToLower();
                    tw.WriteLine("\t<cims:isDefault rdf:datatype=\"http://www.w3.org/2001/XMLSchema#" + denumres + "\">" + attribute.Default + "</cims:isDefault>");
                }
            }

         


            if (attribute.StereotypeEx != "")
            {
                string[] steros = attribute.StereotypeEx.Split(',');
                foreach (string steroid in steros)
                {
                    tw.WriteLine("\t<cims:stereotype>" + steroid + "</cims:stereotype>");
                }
            }
            if ((attribute.Notes == "") || !profparameters.hasFullDesc(attribute.StereotypeEx))
            {
            }
            else
            {
                tw.WriteLine(specialCharactersFilter(attribute.Notes));
            }

            tw.WriteLine("\t<rdf:type rdf:resource=\"" + CD.NS_RDF + "Property\"/>");
            tw.WriteLine("\t </rdf:Description>");

            // The classifier is written after the attribute's own Description is closed; it is
            // marked done even when traitclass writes nothing (for instance a blocked stereotype),
            // so it is not tried again.
            if ((id != 0) && (!datatypedone.Contains(attribute.ClassifierID)))
            {
                traitclass(Main.Repo.GetElementByID(id), tw);
                datatypedone.Add(id);
            }
            result = true;
            return result;

        }

        /// <summary>
        /// definie l'ensemble des stereotypes/namespaces qui seront exportées 
        /// pour un élément, désigné par la tagged value dont la requete est :
        /// valeur de la tagvalue plus valeur des tagvalues de ses ascensants
        /// 
        /// </summary>
        /// <param name="ss"></param>
        /// <returns></returns>
        private List<string> oldgetExportable(string ss)
        {
            var exports = new List<string> { };

            if (ss=="")
            {
                foreach (var expstereo in profparameters.ListStereoNamespaceExport)
                {
                    exports.Add(expstereo);
                }
                exports.Add("all");
                if (!exports.Contains("")) exports.Add("");
                return exports;
            }

            String[] stereotypetable = ss.Split(',');
            for (int j = 0; j < stereotypetable.Length; j++)
            {
                if (profparameters.ListStereoNamespaceExport.Contains(stereotypetable[j]))
                {
                    exports.Add(stereotypetable[j]);
                    if (!exports.Contains("all"))
                        exports.Add("all");
                }
                if (!profparameters.ListStereoNamespaceExport.Contains(stereotypetable[j]) &&
                 (profparameters.ListCimstereos.Contains(stereotypetable[j]) || profparameters.ListStereoNamespace.Contains(stereotypetable[j])))
                {
                    foreach (var expstereo in profparameters.ListStereoNamespaceExport)
                    {
                        exports.Add(expstereo);
                    }
                    if (!exports.Contains("all")) exports.Add("all");
                    exports.Add("all");
                    if (!exports.Contains("")) exports.Add("");

                }
            }
            return exports;
        }
        /// <summary>
        /// Like the one-argument form but limited to the stereotypes in parentss; an empty text
        /// returns the parentss list object itself.
        /// </summary>
        private List<string> oldgetExportable(string ss,List<string> parentss)
        {
            var exports = new List<string> { };

            if (ss == "")
            {
                foreach (var expstereo in profparameters.ListStereoNamespaceExport)
                {
                    exports.Add(expstereo);
                }
                exports.Add("all");
                if (!exports.Contains("")) exports.Add("");
                exports = parentss;
                return exports;
            }

            String[] stereotypetable = ss.Split(',');
            for (int j = 0; j < stereotypetable.Length; j++)
            {
                if (profparameters.ListStereoNamespaceExport.Contains(stereotypetable[j]))
                {
                    if (parentss.Contains(stereotypetable[j]))
                    {
                        exports.Add(stereotypetable[j]);
                    }
                    exports.Add("all");
                }
                if (!profparameters.ListStereoNamespaceExport.Contains(stereotypetable[j]) )
                {
                    foreach (var expstereo in profparameters.ListStereoNamespaceExport)
                    {

                        if (parentss.Contains(expstereo))
                        {
                            exports.Add(expstereo);

                        }
                    }
                    if (!exports.Contains("all")) exports.Add("all");
                    if (!exports.Contains("")) exports.Add("");

                }
            }
            return exports;
        }
        /// <summary>
        /// Lists the writer keys (selected stereotypes) an element goes to. An empty text gets a
        /// copy of Main.selectedstereotypes. Otherwise each selected part is added, and a CIM or
        /// namespace part that is not an export stereotype adds every selected stereotype; e.g.
        /// selected A and B with text "A,X" for such an X gives A, A, B. Repeats do no harm, as
        /// callers only use Contains, and parts unknown to every list add nothing.
        /// </summary>
        private List<string> getExportable(string ss)
        {
            var exports = new List<string> { };

            if (ss == "")
            {
                foreach (var expstereo in Main.selectedstereotypes)
                {
                    exports.Add(expstereo);
                }
                return exports;
            }

            String[] stereotypetable = ss.Split(',');
            for (int j = 0; j < stereotypetable.Length; j++)
            {
                if (Main.selectedstereotypes.Contains(stereotypetable[j]))
                {
                    exports.Add(stereotypetable[j]);
                }
                if (!profparameters.ListStereoNamespaceExport.Contains(stereotypetable[j]) &&
                 (profparameters.ListCimstereos.Contains(stereotypetable[j]) || profparameters.ListStereoNamespace.Contains(stereotypetable[j])))
                {
                    foreach (var expstereo in Main.selectedstereotypes)
                    {
                        exports.Add(expstereo);
                    }

                }
            }
            return exports;
        }
        /// <summary>
        /// Narrows a child's keys to its parent's: an empty text returns the parent's list object
        /// itself, so members without stereotypes follow their class. Otherwise only selected
        /// stereotypes also present in parentss are kept; e.g. parent A with child "B", where B is
        /// an export stereotype, gives an empty list, so the line reaches only the "all" writer.
        /// </summary>
        private List<string> getExportable(string ss, List<string> parentss)
        {
            var exports = new List<string> { };

            if (ss == "")
            {
                foreach (var expstereo in Main.selectedstereotypes)
                {
                    exports.Add(expstereo);
                }
                exports = parentss;
                return exports;
            }

            String[] stereotypetable = ss.Split(',');
            for (int j = 0; j < stereotypetable.Length; j++)
            {
                if (Main.selectedstereotypes.Contains(stereotypetable[j]))
                {
                    if (parentss.Contains(stereotypetable[j]))
                    {
                        exports.Add(stereotypetable[j]);
                    }
                }
                if (!profparameters.ListStereoNamespaceExport.Contains(stereotypetable[j]))
                {
                    foreach (var expstereo in Main.selectedstereotypes)
                    {

                        if (parentss.Contains(expstereo))
                        {
                            exports.Add(expstereo);

                        }
                    }


                }
            }
            return exports;
        }
        /// <summary>
        /// trait a connector producing output forder on the element one that player the profile
        /// </summary>
        /// <param name="con"></param>
        /// <param name="tw"></param>
        /// <returns></returns>
        public bool traitConnector(Connector con, TextWriter tw)
        {
            ConstDefinition CD = new ConstDefinition();
            string ref_espace_de_nommage = "";


            if ((con.Type == ("Association")) || (con.Type == ("Aggregation")))
            {
                // returns if the connector is not packagé in the profile
                // extra verification if the elements that details/ supplies  the connector are not part of the profile
                if ((LocalClassNames.Contains(Main.Repo.GetElementByID(con.ClientID).Name) == false) ||
                    (LocalClassNames.Contains(Main.Repo.GetElementByID(con.SupplierID).Name) == false))
                {
                    // at least one end of the association is not part of the profile
                    // should not have been selected 
                    string ss1 = "WARNING one  end  of an association between " +
                            Main.Repo.GetElementByID(con.ClientID).Name + " and " + Main.Repo.GetElementByID(con.SupplierID).Name;
                    ss1 = ss1 + "\n seems not to be part of the profile.  That is not correct";
                    MessageBox.Show(ss1);
                    return false;
                }

                Element clientElem = Main.Repo.GetElementByID(con.ClientID);
                Element supplierElem = Main.Repo.GetElementByID(con.SupplierID);

                // necessary calculation: get the namespaces of both end
                // the element part of a subset are in a hierachy of package each of them having its namespace to get 
                // The last ancestor of the union must give the reference namespace 
                // Done according to the following algorithm
                string csels = getURI(clientElem);
                string ssels = getURI(supplierElem);

                // The reference namespace defaults to "#"; the client's URI wins when it is
                // specific, otherwise the supplier's; e.g. client "#" and supplier "U" give "U".
                // Two different specific URIs throw an exception that is not caught here and
                // reaches the caller of traitclass.
                ref_espace_de_nommage = "#";
                if (csels != "#" && csels != NS_J0)
                {
                    if (ssels != "#" && ssels != NS_J0 && csels != ssels)
                    {
                        throw new Exception("traitconnector 2 identical endassociation stereotypes");
                    }

                    ref_espace_de_nommage = csels;

                }
                else
                {
                    if (ssels != "#" && ssels != NS_J0)
                    {
                        ref_espace_de_nommage = ssels;
                    }
                }

                if ((getPublishable(clientElem.StereotypeEx) == 0) ||
                    (getPublishable(clientElem.StereotypeEx) == 2) ||
                    (getPublishable(supplierElem.StereotypeEx) == 0) ||
                    (getPublishable(supplierElem.StereotypeEx) == 2) ||
                    (getPublishable(con.StereotypeEx) == 0) ||
                    (getPublishable(con.StereotypeEx) == 2)) // non exportable
                {
                    return false;
                }

                // destend is the client end and origend the supplier end; this naming drives which
                // class is domain and which is range below.
                ConnectorEnd destend = con.ClientEnd;
                ConnectorEnd origend = con.SupplierEnd;

                bool isaggregate1 = false;
                bool isaggregate2 = false;
                // NorberelExpStereo is read from the profile data for the StereotypeEx substring
                // tests below; an empty value is contained in every string.
                string listevardemenagement = new XMLParser(Main.Repo).GetXmlValueProfData("NorberelExpStereo");
                bool associationUsed = true;

                // only aggregation management  with no hierachy (max 1 aggregation)
                if (destend.Aggregation == 1) // shared aggregation
                {
                    isaggregate1 = true;
                }

                if (origend.Aggregation == 1) // shared aggregation
                {
                    isaggregate2 = true;
                }

                // generate link to element
                Nomrole noma = new Nomrole();
                // Supplier-end role, e.g. client Foo, supplier Bar and role "Bars" give about
                // "#Foo.Bars", domain "#Foo" and range "#Bar", assuming both URIs are "#".
                if (origend.Role != "")
                {
                    noma.elemid = supplierElem.ElementID;
                    noma.rolename = origend.Role;
                    if (nomsRoles.Contains(noma))
                    {

                    }
                    else
                    {
                        nomsRoles.Add(noma);
                    }
                    if ((!clientElem.StereotypeEx.Contains(listevardemenagement)) && (supplierElem.StereotypeEx.Contains(listevardemenagement)))
                    {
                        tw.WriteLine("\t <rdf:Description rdf:about=\"" + ref_espace_de_nommage + clientElem.Name + "." + origend.Role + "\">");
                    }
                    else
                    {
                        tw.WriteLine("\t <rdf:Description rdf:about=\"" + ref_espace_de_nommage + clientElem.Name + "." + origend.Role + "\">");
                    }
                    
                    tw.WriteLine("\t<rdfs:label xml:lang=\"en\">" + origend.Role + "</rdfs:label>");
                    // Role notes are written when either end class asks for full descriptions.
                    bool DoesFullDesc = profparameters.hasFullDesc(supplierElem.StereotypeEx) ||  profparameters.hasFullDesc(clientElem.StereotypeEx);
                    if ((origend.RoleNote != "") & DoesFullDesc)
                    {
                        tw.WriteLine(specialCharactersFilter(origend.RoleNote));
                    }
                    tw.WriteLine("\t<rdfs:domain rdf:resource=\"" + csels + clientElem.Name + "\"/>");
                    tw.WriteLine("\t<rdfs:range rdf:resource=\"" + ssels + supplierElem.Name + "\"/>");

                    // The inverse role points at the other role's IRI, e.g. "#Bar.<client-end
                    // role>".
                    if (destend.Role != "")
                    {
                        noma.elemid = clientElem.ElementID;
                        noma.rolename = destend.Role;
                        if (nomsRoles.Contains(noma))
                        {

                        }
                        else
                        {
                            nomsRoles.Add(noma);
                        }
                        if (!supplierElem.StereotypeEx.Contains(listevardemenagement) && (clientElem.StereotypeEx.Contains(listevardemenagement)))
                        {
                            tw.WriteLine("\t<cims:inverseRoleName rdf:resource=\"" + ref_espace_de_nommage + supplierElem.Name + "." + destend.Role + "\"/>");
                        }
                        else
                        {
                            tw.WriteLine("\t<cims:inverseRoleName rdf:resource=\"" + ref_espace_de_nommage + supplierElem.Name + "." + destend.Role + "\"/>");
                        }
                    }
                    if (origend.Cardinality != "")
                    {
                        // Cardinality is trimmed and '*' replaced by 'n', e.g. "0..*" gives
                        // "0..n", before RDFutilitaires.eten.
                        string multiplicite = origend.Cardinality.Trim();
                        multiplicite = multiplicite.Replace('*', 'n');
                        tw.WriteLine("\t<cims:multiplicity rdf:resource=\"" + CD.NS_CIMS + "M:" + RDFutilitaires.eten(multiplicite) + "\"/>");
                    }
                    if (isaggregate1)
                    {
                        tw.WriteLine("\t<cims:stereotype rdf:resource=\"" + CD.NS_NONSTANDARD + "ofAggregate\"/>");
                    }
                    // associationUsed is always true here, so AssociationUsed is always written:
                    // Yes when that end is navigable, No otherwise.
                    if (associationUsed)
                    {
                        string belongsToCategory = "No";
                        if (origend.IsNavigable) belongsToCategory = "Yes";
                        tw.WriteLine("\t<cims:AssociationUsed>" + belongsToCategory + "</cims:AssociationUsed>");
                    }
                    tw.WriteLine("\t<rdf:type rdf:resource=\"" + CD.NS_RDF + "Property\"/>");
                    if (con.Stereotype != "")
                    {
                        tw.WriteLine("<cims:stereotype>" + con.Stereotype + "</cims:stereotype>");
                    }
                    tw.WriteLine("\t </rdf:Description>");

                }
                // Client-end role: the mirror of the block above, with the supplier as domain and
                // the client as range.
                if (destend.Role != "")
                {
                    if (!supplierElem.StereotypeEx.Contains(listevardemenagement) && (clientElem.StereotypeEx.Contains(listevardemenagement)))
                    {
                        tw.WriteLine("\t <rdf:Description rdf:about=\"" + ref_espace_de_nommage + supplierElem.Name + "." + destend.Role + "\">");
                    }
                    else
                    {
                        tw.WriteLine("\t <rdf:Description rdf:about=\"" + ref_espace_de_nommage + supplierElem.Name + "." + destend.Role + "\">");
                    }
                    
                    tw.WriteLine("\t<rdfs:label xml:lang=\"en\">" + destend.Role + "</rdfs:label>");
                    bool DoesFullDesc = profparameters.hasFullDesc(supplierElem.StereotypeEx) || profparameters.hasFullDesc(clientElem.StereotypeEx);
                    if ((destend.RoleNote != "") & DoesFullDesc)
                    {
                        tw.WriteLine(specialCharactersFilter(destend.RoleNote));
                    }
                    tw.WriteLine("\t<rdfs:domain rdf:resource=\"" + ssels + supplierElem.Name + "\"/>");
                    tw.WriteLine("\t<rdfs:range rdf:resource=\"" + csels + clientElem.Name + "\"/>");

                    if (origend.Role != "")
                    {
                        if (!clientElem.StereotypeEx.Contains(listevardemenagement) && (supplierElem.StereotypeEx.Contains(listevardemenagement)))
                        {
                            tw.WriteLine("\t<cims:inverseRoleName rdf:resource=\"" + ref_espace_de_nommage + clientElem.Name + "." + origend.Role + "\"/>");
                        }
                        else
                        {
                            tw.WriteLine("\t<cims:inverseRoleName rdf:resource=\"" + ref_espace_de_nommage + clientElem.Name + "." + origend.Role + "\"/>");
                        }
                    }

                    if (destend.Cardinality != "")
                    {
                        string multiplicite = destend.Cardinality.Trim();
                        multiplicite = multiplicite.Replace('*', 'n');

                        tw.WriteLine("\t<cims:multiplicity rdf:resource=\"" + CD.NS_CIMS + "M:" + RDFutilitaires.eten(multiplicite) + "\"/>");
                    }
                    if (isaggregate2)
                    {
                        tw.WriteLine("\t<cims:stereotype rdf:resource=\"" + CD.NS_NONSTANDARD + "ofAggregate\"/>");
                    }
                    if (associationUsed)
                    {
                        string belongsToCategory = "No";
                        if (destend.IsNavigable) belongsToCategory = "Yes";

                        tw.WriteLine("\t<cims:AssociationUsed>" + belongsToCategory + "</cims:AssociationUsed>");
                    }
                    tw.WriteLine("\t<rdf:type rdf:resource=\"" + CD.NS_RDF + "Property\"/>");
                    if (con.Stereotype != "")
                    {
                        tw.WriteLine("<cims:stereotype>" + con.Stereotype + "</cims:stereotype>");
                    }
                    tw.WriteLine("\t </rdf:Description>");
                }
            }
            return true;
        }

        /// <summary>
        /// Handle enum member elements
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="member"></param>
        /// <param name="tw"></param>
        /// <returns></returns>
        public bool traitEnummember(Element elem, Attribute member, TextWriter tw)
        {
            //<rdf:Description rdf:about = "CIM:Type_AngleDegrees.rad">
            //<rdfs:label>rad</rdfs:label>
            //<rdfs:comment>radian</rdfs:comment>
            //<rdf:type rdf:resource = "CIM:Type_AngleDegrees"/>
            //</rdf:Description>
            //header name description label rdfcomment
            if ((getPublishable(elem.StereotypeEx) == 0) ||
                (getPublishable(elem.StereotypeEx) == 2)) // non exportable
            {
                return false;
            }

            ConstDefinition CD = new ConstDefinition();
            bool resultat = false;
            // do not  create an new Item to avoid doublons
            tw.WriteLine("\t <rdf:Description rdf:about=\"" + getURI(elem) + elem.Name + "." + member.Name + "\">");
            tw.WriteLine("\t<rdfs:label xml:lang=\"en\">" + member.Name + "</rdfs:label>");

            if ((member.Notes == "") || (!profparameters.hasFullDesc(elem.StereotypeEx)))
            {
            }
            else
            {
                // divulgation des descriptions 
                // as notes must not contain chars like < > they have to be eliminated :remove <p> <p>
                tw.WriteLine(specialCharactersFilter(member.Notes));
            }
            if (member.StereotypeEx != "")
            {
                string[] steros = member.StereotypeEx.Split(',');
                foreach (string steroid in steros)
                {
                    tw.WriteLine("\t<cims:stereotype>" + steroid + "</cims:stereotype>");
                }
            }
            tw.WriteLine("\t<rdf:type rdf:resource=\"" + getURI(elem) + elem.Name + "\"/>");
            tw.WriteLine("</rdf:Description>");
            resultat = true;
            return resultat;

        }

        /// <summary>
        /// collects recursively the elements of a package having the given stereotype, no stereotype, or all of them
        /// </summary>
        /// <param name="package"></param>
        /// <param name="resultList"></param>
        /// <param name="stereotype"></param>
        /// <returns></returns>
        public static List<Element> getAllElements(Package package, List<Element> resultList, string stereotype)
        {
            foreach (Element e in package.Elements)
            {
                RDFutilitaires.barreupdate(RDFutilitaires.Barre, "progress");
                if (e.Stereotype.Equals(stereotype) || (e.Stereotype == "") || (stereotype == "all"))
                {
                    resultList.Add(e);
                }
            }
            foreach (Package p in package.Packages)
            {
                if ((RDFutilitaires.Barre != null) && (!RDFutilitaires.Barre.go))
                {
                    break;
                }
                getAllElements(p, resultList, stereotype);
            }
            return resultList;
        }

        /// <summary>
        /// collects recursively the connectors of a package
        /// </summary>
        /// <param name="package"></param>
        /// <param name="resultList"></param>
        /// <returns></returns>
        public static List<Connector> getAllConnectors(Package package, List<Connector> resultList)
        {
            RDFutilitaires.barreupdate(RDFutilitaires.Barre, "progress");
            foreach (Connector con in package.Connectors)
            {
                resultList.Add(con);
            }
            foreach (Package p in package.Packages)
            {
                getAllConnectors(p, resultList);
            }
            return resultList;
        }

        /// <summary>
        /// collects recursively a package and its sub packages
        /// </summary>
        /// <param name="package"></param>
        /// <param name="resultList"></param>
        /// <returns></returns>
        public static List<Package> getAllPackages(Package package, List<Package> resultList)
        {
            RDFutilitaires.barreupdate(RDFutilitaires.Barre, "progress");
            if (!resultList.Contains(package))
            {
                resultList.Add(package);
            }
            foreach (Package p in package.Packages)
            {
                resultList.Add(p);
            }
            foreach (Package p in package.Packages)
            {
                getAllPackages(p, resultList);
            }
            return resultList;
        }

        /// <summary>
        /// collects recursively the elements having no stereotype or one of the given stereotypes
        /// </summary>
        /// <param name="package"></param>
        /// <param name="resultList"></param>
        /// <param name="stereolist"></param>
        /// <returns></returns>
        public static List<Element> getStereotypedElements(Package package, List<Element> resultList, List<string> stereolist)
        {
            foreach (Element e in package.Elements)
            {
                string stereo = e.Stereotype;
                if ((stereo == "") || stereolist.Contains(stereo))
                {
                    resultList.Add(e);
                }
            }
            foreach (Package p in package.Packages)
            {
                getStereotypedElements(p, resultList, stereolist);
            }
            return resultList;
        }

        /// <summary>
        /// same as getStereotypedElements but only for the elements directly in the package
        /// </summary>
        /// <param name="package"></param>
        /// <param name="stereolist"></param>
        /// <returns></returns>
        public static List<Element> getLocalStereotypedElements(Package package, List<string> stereolist)
        {
            List<Element> resultList = new List<Element>();
            foreach (Element e in package.Elements)
            {
                string stereo = e.Stereotype;
                if ((stereo == "") || stereolist.Contains(stereo))
                {
                    resultList.Add(e);
                }
            }
            return resultList;
        }

        /// <summary>
        /// List.Find returns null when no element has this id.
        /// </summary>
        public static Element getElementbyID(List<Element> ElList, long id)
        {
            Element found = ElList.Find(e => e.ElementID == id);
            return found;
        }

        /// <summary>
        /// returns the parent class of an element (through a generalization) or null
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static Element getElementSuperclass(Element elem)
        {
            Element pere = null;
            foreach (Connector con in elem.Connectors)
            {
                if (pere != null)
                {
                    break;
                }
                if (con.Type != "Generalization")
                {
                    continue;
                }
                // the element is the parent, not the child
                if (con.SupplierID == elem.ElementID)
                {
                    continue;
                }
                pere = Main.Repo.GetElementByID(con.SupplierID);
            }
            return pere;
        }

        /// <summary>
        /// Follows the element's parent GUID from RDFutilitaires.getEltParentGuid; a null lookup
        /// result falls back to the element itself.
        /// </summary>
        public static Element getElementBasedonElement(Element elem)
        {
            Element result = elem;
            string parentguid = RDFutilitaires.getEltParentGuid(elem);
            result = Main.Repo.GetElementByGuid(parentguid) ?? elem;
            return result;
        }

        /// <summary>
        /// Repeats the based-on lookup until it returns the same object as the previous step, e.g.
        /// A based on B and B based on itself end with B.
        /// </summary>
        public static Element getElementOriginBasedonElement(Element elem)
        {
            Element origin = elem;
            Element current = elem;
            while ((current = getElementBasedonElement(current)) != origin)
            {
                origin = current;
            }
            return origin;
        }

        /// <summary>
        /// asks for a destination file and moves the given file there
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns>the destination file name</returns>
        public static string SelectFileAndCopy(string FileName)
        {
            Stream myStream = null;
            string destination = "";
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "rdf files (*.rdf)|*.rdf|All files (*.*)|*.*";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if ((myStream = saveFileDialog.OpenFile()) != null)
                    {
                        using (myStream)
                        {
                            destination = saveFileDialog.FileName;
                            try
                            {
                                // The stream from OpenFile is closed before the delete so the
                                // destination is not held open while it is replaced.
                                myStream.Close();
                                File.Delete(destination);
                                File.Copy(FileName, destination);
                                File.Delete(FileName);
                                Console.WriteLine("{0} copied to {1}", FileName, destination);
                            }
                            catch
                            {
                                MessageBox.Show("copy is not allowed, which was not expected.");
                                destination = "";
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
            saveFileDialog.Dispose();
            return destination;
        }

        /// <summary>
        /// returns the containment path of the package of the element and the element it is based on
        /// </summary>
        /// <param name="el"></param>
        /// <returns>[0] the path, [1] the element</returns>
        public static ArrayList GetPackageBasedOnContainmentPath(Element el)
        {
            ArrayList resultat = new ArrayList();
            resultat.Add("");
            resultat.Add(null);
            try
            {
                if (el == null)
                {
                    MessageBox.Show("error GetPackageBasedOnContainmentPath el==null");
                    return resultat;
                }
                Element basedon = getElementBasedonElement(el);
                if (basedon == null) basedon = el;
                List<string> chemin = new List<string>();
                DirectPackageContainmentPath(dicrepobyid[basedon.PackageID], chemin);
                // The path is collected leaf first, e.g. Sub, Pack, Model, then reversed to give
                // "/Model/Pack/Sub".
                chemin.Reverse();
                StringBuilder bchemin = new StringBuilder();
                foreach (string name in chemin)
                {
                    bchemin.Append("/" + name);
                }
                resultat[0] = bchemin.ToString();
                resultat[1] = basedon;
            }
            catch
            {
                MessageBox.Show("Error  GetPackageBasedOnContainmentPath ");
            }
            return resultat;
        }

        /// <summary>
        /// Gives the same result as GetPackageBasedOnContainmentPath, to which it delegates.
        /// </summary>
        public static ArrayList GetPackageBasedOnOriginContainmentPath(Element el)
        {
            return GetPackageBasedOnContainmentPath(el);
        }

        /// <summary>
        /// Climbs parents through dicrepobyid and stops at a package whose ParentID is 0.
        /// </summary>
        private static void DirectPackageContainmentPath(Package pa, List<string> path)
        {
            path.Add(pa.Name);
            if (pa.ParentID != 0)
            {
                DirectPackageContainmentPath(dicrepobyid[pa.ParentID], path);
            }
        }

        /// <summary>
        /// True when every character is an ASCII digit; signs, separators and decimal points fail,
        /// and an empty string passes.
        /// </summary>
        public static bool isnumeric(string s)
        {
            List<char> chiffres = new List<char>("0123456789");
            bool result = true;
            foreach (char c in s)
            {
                if (!chiffres.Contains(c))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Recursively collects ids of active elements whose Stereotype is "Class" or empty,
        /// without duplicates; no generalization test is made here.
        /// </summary>
        public static void GetClassesWithoutAscendant(Package package, List<long> resultlist)
        {
            RDFutilitaires.barreupdate(RDFutilitaires.Barre, "progress");
            foreach (Element e in package.Elements)
            {
                if (((e.Stereotype == "Class") || (e.Stereotype == "")) && e.IsActive)
                {
                    if (!resultlist.Contains(e.ElementID))
                    {
                        resultlist.Add(e.ElementID);
                    }
                }
            }
            foreach (Package p in package.Packages)
            {
                GetClassesWithoutAscendant(p, resultlist);
            }
        }

        /// <summary>
        /// Collects ids of the package and all nested packages, with children added before the
        /// recursion into them; the Contains test keeps a child from being added again when its own
        /// call starts.
        /// </summary>
        public static List<long> getAllPackID(long pid, List<long> resultList)
        {
            Package pack = Main.Repo.GetPackageByID((int)pid);
            RDFutilitaires.barreupdate(RDFutilitaires.Barre, "progress");
            if (!resultList.Contains(pid))
            {
                resultList.Add(pid);
            }
            foreach (Package p in pack.Packages)
            {
                resultList.Add(p.PackageID);
            }
            foreach (Package p in pack.Packages)
            {
                getAllPackID(p.PackageID, resultList);
            }
            return resultList;
        }

        /// <summary>
        /// Appends the names of elements that RDFutilitaires.getTypedElements finds under type
        /// "Class"; null names are skipped and repeats are kept.
        /// </summary>
        public static void buildLocalClassNames(Package apackage, List<string> classnamelist)
        {
            List<Element> classes = new List<Element>();
            RDFutilitaires.getTypedElements(apackage, classes, "Class");
            foreach (Element e in classes)
            {
                if (e.Name != null)
                {
                    classnamelist.Add(e.Name);
                }
            }
        }

        /// <summary>
        /// Fills two parallel lists, the name at index i matching the id at index i, for elements
        /// whose stereotype is one of the datatype or enumeration stereotypes.
        /// </summary>
        public static void buildLocalDatatypeNames(Package apackage, List<string> datanamelist, List<long> dataidlist)
        {
            List<Element> datatypes = new List<Element>();
            RDFutilitaires.getStereotypedElements(apackage, datatypes, new List<string> { "Datatype", CD.GetDatatypeStereotype(), CD.GetPrimitiveStereotype(), CD.GetCompoundStereotype(), CD.GetEnumStereotype() });
            foreach (Element e in datatypes)
            {
                if (e.Name != null)
                {
                    datanamelist.Add(e.Name);
                    dataidlist.Add(e.ElementID);
                }
            }
        }

        /// <summary>
        /// returns the namespace uri of an element according to its stereotypes
        /// </summary>
        /// <param name="elt"></param>
        /// <returns></returns>
        public string getURI(Element elt)
        {
            XMLParser xmlp = new XMLParser(repo);
            string uri = "";
            string stereotypes = elt.StereotypeEx;
            string liststereons = xmlp.GetXmlValueProfData("ListStereoNamespace");
            if (xmlp.GetXmlValueConfig("StereotypeNameSpaces") == "Checked")
            {
                string trouve = "";
                // e.g. a list "A|B,C" and element stereotypes "B,C,D": "A" is not contained, and
                // both components of "B,C" are, so "B,C" is found and must be a key of
                // Main.IndStereos and urisbystereo.
                string[] stereos = liststereons.Split('|');
                for (int i = 0; i < stereos.Length; i++)
                {
                    if (stereos[i].Contains(","))
                    {
                        trouve = stereos[i];
                        string[] composants = stereos[i].Split(',');
                        for (int j = 0; j < composants.Length; j++)
                        {
                            if (!StereoExContainsStereo(stereotypes, composants[j]))
                            {
                                trouve = "";
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (StereoExContainsStereo(stereotypes, stereos[i]))
                        {
                            trouve = stereos[i];
                            break;
                        }
                    }
                }
                if (trouve != "")
                {
                    // The found entry must exist in Main.IndStereos (filled by InitIndStereos),
                    // otherwise KeyNotFoundException is thrown.
                    if (Main.IndStereos[trouve]["RDFS"])
                    {
                        string[] uris = profparameters.urisbystereo[trouve];
                        if (xmlp.GetXmlValueConfig("Xmlbase") == "Checked")
                        {
                            if (uris[0] != profparameters.Prefix)
                            {
                                uri = uris[1];
                            }
                            else
                            {
                                uri = "#";
                            }
                        }
                    }
                    else
                    {
                        if (xmlp.GetXmlValueConfig("Xmlbase") == "Checked") uri = "#"; else uri = NS_J0;
                    }
                }
                else
                {
                    if (xmlp.GetXmlValueConfig("Xmlbase") == "Checked") uri = "#"; else uri = NS_J0;
                }
            }
            else
            {
                if (xmlp.GetXmlValueConfig("Xmlbase") == "Checked") uri = "#"; else uri = NS_J0;
            }
            return uri;
        }

        /// <summary>
        /// returns the namespace uri of an attribute according to its stereotypes and those of its class
        /// </summary>
        /// <param name="elt"></param>
        /// <param name="atr"></param>
        /// <returns></returns>
        private string getURI(Element elt, Attribute atr)
        {
            string uri = "";
            XMLParser xmlp = new XMLParser(repo);
            string elemstereotypes = elt.StereotypeEx;
            string attstereotypes = atr.StereotypeEx;
            string liststereons = xmlp.GetXmlValueProfData("ListStereoNamespace");
            if (xmlp.GetXmlValueConfig("StereotypeNameSpaces") == "Checked")
            {
                string trouve = "";
                string[] stereos = liststereons.Split('|');
                for (int i = 0; i < stereos.Length; i++)
                {
                    if (stereos[i].Contains(","))
                    {
                        trouve = stereos[i];
                        string[] composants = stereos[i].Split(',');
                        for (int j = 0; j < composants.Length; j++)
                        {
                            if (!StereoExContainsStereo(elemstereotypes, composants[j]) && !StereoExContainsStereo(attstereotypes, composants[j]))
                            {
                                trouve = "";
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (StereoExContainsStereo(elemstereotypes, stereos[i]) || StereoExContainsStereo(attstereotypes, stereos[i]))
                        {
                            trouve = stereos[i];
                            break;
                        }
                    }
                }
                if (trouve != "")
                {
                    if (Main.IndStereos[trouve]["RDFS"])
                    {
                        string[] uris = profparameters.urisbystereo[trouve];
                        if (xmlp.GetXmlValueConfig("Xmlbase") == "Checked")
                        {
                            if (uris[0] != profparameters.Prefix)
                            {
                                uri = uris[1];
                            }
                            else
                            {
                                uri = "#";
                            }
                        }
                    }
                    else
                    {
                        if (xmlp.GetXmlValueConfig("Xmlbase") == "Checked") uri = "#"; else uri = NS_J0;
                    }
                }
                else
                {
                    if (xmlp.GetXmlValueConfig("Xmlbase") == "Checked") uri = "#"; else uri = NS_J0;
                }
            }
            else
            {
                if (xmlp.GetXmlValueConfig("Xmlbase") == "Checked") uri = "#"; else uri = NS_J0;
            }
            return uri;
        }

        /// <summary>
        /// Packages never get a stereotype namespace: "#" with Xmlbase checked, NS_J0 otherwise.
        /// </summary>
        public string getURI(Package pack)
        {
            string uri = "";
            XMLParser xmlp = new XMLParser(repo);
            if (xmlp.GetXmlValueConfig("Xmlbase") == "Checked")
            {
                uri = "#";
            }
            else
            {
                uri = NS_J0;
            }
            return uri;
        }

        /// <summary>
        /// initialises for each stereotype the HtmlDoc and RDFS publication indicators
        /// </summary>
        /// <param name="stereos"></param>
        /// <param name="xmlp"></param>
        public static void InitIndStereos(string[] stereos, XMLParser xmlp)
        {
            foreach (string stereo in stereos)
            {
                ArrayList profstereo = xmlp.GetXmlProfstereo(stereo);
                Dictionary<string, bool> indicateurs = new Dictionary<string, bool>();
                if ((string)profstereo[2] == "Unchecked")
                {
                    indicateurs.Add("HtmlDoc", false);
                }
                else
                {
                    indicateurs.Add("HtmlDoc", true);
                }
                if ((string)profstereo[2] == "Unchecked")
                {
                    indicateurs.Add("RDFS", false);
                }
                else
                {
                    indicateurs.Add("RDFS", true);
                }
                if (!Main.IndStereos.ContainsKey(stereo))
                {
                    Main.IndStereos.Add(stereo, indicateurs);
                }
            }
        }

        /// <summary>
        /// 0 nothing published, 1 RDFS only, 2 html only, 3 both
        /// </summary>
        /// <param name="stereos"></param>
        /// <returns></returns>
        public static int getPublishable(string stereos)
        {
            int rdfs = 1;
            int html = 2;
            string[] stereotable = stereos.Split(',');
            foreach (string stereo in stereotable)
            {
                if (Main.IndStereos.ContainsKey(stereo))
                {
                    if (!Main.IndStereos[stereo]["RDFS"]) rdfs = 0;
                    if (!Main.IndStereos[stereo]["HtmlDoc"]) html = 0;
                }
            }
            return rdfs + html;
        }

        /// <summary>
        /// sorts a comma separated list of stereotypes
        /// </summary>
        /// <param name="stereos"></param>
        /// <returns></returns>
        public static string RedressStereo(string stereos)
        {
            string result = "";
            List<string> stereolist = new List<string>(stereos.Split(','));
            stereolist.Sort();
            StringBuilder sb = new StringBuilder();
            foreach (string stereo in stereolist)
            {
                sb.Append("," + stereo);
            }
            result = sb.ToString().Trim(',');
            return result;
        }

        /// <summary>
        /// A single stereotype matches as a substring, so "Ab" also matches "A". A combined one
        /// matches only when stereoex also holds a comma and the sorted combination appears as a
        /// contiguous run in the sorted stereoex, e.g. "B,A" in "C,A,B" gives "A,B" within "A,B,C",
        /// which is true.
        /// </summary>
        public static bool StereoExContainsStereo(string stereoex, string stereo)
        {
            bool result = false;
            if (!stereo.Contains(","))
            {
                if (stereoex.Contains(stereo))
                {
                    result = true;
                }
            }
            else
            {
                if (!stereoex.Contains(","))
                {
                    result = false;
                }
                else
                {
                    stereo = RedressStereo(stereo);
                    stereoex = RedressStereo(stereoex);
                    if (stereoex.Contains(stereo))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True when any stereotype of the list is a substring of stereoex.
        /// </summary>
        public static bool StereoExContainsStereo(string stereoex, List<string> stereos)
        {
            bool result = false;
            foreach (string stereo in stereos)
            {
                if (stereoex.Contains(stereo))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// serialize a package into the writers by stereotype
        /// </summary>
        /// <param name="package"></param>
        /// <param name="dicTwbyStereotype"></param>
        /// <returns></returns>
        public bool serialize(Package package, Dictionary<string, TextWriter> dicTwbyStereotype)
        {
            traitpackage(package, dicTwbyStereotype);
            foreach (Element e in package.Elements)
            {
                RDFutilitaires.barreupdate(RDFutilitaires.Barre, "progress");
                if (e.Type == "Class")
                {
                    if (e.Name != "")
                    {
                        if (NoDoublons.Contains(e.Name) == false)
                        {
                            NoDoublons.Add(e.Name);
                        }
                        else
                        {
                            MessageBox.Show(" WARNING  there are at least two classes of the same name {" + e.Name + "} in the profile ");
                            return false;
                        }
                        traitclass(e, dicTwbyStereotype);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes to every writer of Main.dicTwbyStereotype whatever its key; the belongsToCategory
        /// lines use this form, so they reach every writer.
        /// </summary>
        private void twWriteLine(string ss)
        {
            foreach (KeyValuePair<string, TextWriter> kvpair in Main.dicTwbyStereotype)
            {
                kvpair.Value.WriteLine(ss);
            }
        }

        /// <summary>
        /// The "all" writer always gets the line; the others only when exportable is true.
        /// </summary>
        private void twWriteLine(string ss, bool exportable)
        {
            foreach (KeyValuePair<string, TextWriter> kvpair in Main.dicTwbyStereotype)
            {
                if ((kvpair.Key.ToString() == "all") | exportable)
                {
                    kvpair.Value.WriteLine(ss);
                }
            }
        }

        /// <summary>
        /// The "all" writer always gets the line; any other writer gets it when its key is in the
        /// list, e.g. keys all, A and B with list [A] write to all and A.
        /// </summary>
        private void twWriteLine(string ss, List<string> exportable)
        {
            foreach (KeyValuePair<string, TextWriter> kvpair in Main.dicTwbyStereotype)
            {
                if ((kvpair.Key.ToString() == "all") || exportable.Contains(kvpair.Key.ToString()))
                {
                    kvpair.Value.WriteLine(ss);
                }
            }
        }

        /// <summary>
        /// Repeated call to build class resource in the writers by stereotype
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="dictw"></param>
        /// <returns></returns>
        public bool traitclass(Element elem, Dictionary<string, TextWriter> dictw)
        {
            if (Main.typerdfexport == "2020")
            {
                if (elem.Name.Contains("Version"))
                    return false;
                if (elem.Name.Contains("Ontology"))
                    return false;
            }
            if (elem.Name.Contains("Version"))
            {
                return false;
            }
            if ((getPublishable(elem.StereotypeEx) == 0) ||
                (getPublishable(elem.StereotypeEx) == 2)) // non exportable
            {
                return false;
            }
            try
            {
                List<string> elemExports = getExportable(elem.StereotypeEx);
                ConstDefinition CD = new ConstDefinition();
                bool resultat = false;
                bool isdatatype = false;

                // Unlike the single-writer version, MetaType is not checked, so only Type or the
                // enumeration stereotype selects the enumeration branch.
                if ((elem.Type == "Class") || (elem.Type == "Enumeration"))
                {
                    if ((elem.Stereotype != RDFLAutilitaires.CD.GetEnumStereotype()) && (elem.Type != "Enumeration"))
                    {
                        bool doit = true;

                        if ((StereoExContainsStereo(elem.StereotypeEx, "Datatype")) || (StereoExContainsStereo(elem.StereotypeEx, RDFLAutilitaires.CD.GetPrimitiveStereotype())) ||
                            (StereoExContainsStereo(elem.StereotypeEx, RDFLAutilitaires.CD.GetCompoundStereotype())) || (StereoExContainsStereo(elem.StereotypeEx, RDFLAutilitaires.CD.GetDatatypeStereotype())))
                        {
                            isdatatype = true;
                            if (datatypedone.Contains(elem.ElementID))
                            {
                                doit = false;
                            }
                            else
                            {
                                if (LocalDatatypeNames.Contains(elem.Name) && !LocalDatatypeIDs.Contains(elem.ElementID))// non local datatype dans la liste 
                                    doit = false;
                            }
                        }
                        if (doit)
                        {
                            // The guards keep repeated ids and names out of the shared lists when
                            // this path meets an element again.
                            if (!datatypedone.Contains(elem.ElementID))
                                datatypedone.Add(elem.ElementID);
                            if (!LocalDatatypeNames.Contains(elem.Name))
                                LocalDatatypeNames.Add(elem.Name);

                            twWriteLine("\t <rdf:Description rdf:about=\"" + getURI(elem) + elem.Name + "\">", elemExports);
                            twWriteLine("\t<rdfs:label xml:lang=\"en\">" + elem.Name + "</rdfs:label>", elemExports);

                            Element pere = getElementSuperclass(elem);
                            if (pere != null)
                            {
                                twWriteLine("\t<rdfs:subClassOf rdf:resource=\"" + getURI(pere) + pere.Name + "\"/>", elemExports);
                            }
                            if ((elem.Notes != "") && profparameters.hasFullDesc(elem.StereotypeEx))
                            {
                                twWriteLine(specialCharactersFilter(elem.Notes), elemExports);
                            }
                            if (elem.StereotypeEx != "")
                            {
                                string[] steros = elem.StereotypeEx.Split(',');
                                for (int ss = 0; ss < steros.Length; ss++)
                                {
                                    twWriteLine("<cims:stereotype>" + steros[ss] + "</cims:stereotype>", elemExports);
                                }
                            }

                            Package pack = Main.Repo.GetPackageByID(elem.PackageID);
                            XMLParser xmlp = new XMLParser(Main.Repo);
                            if ((isdatatype) && (!LocalDatatypeIDs.Contains(elem.ElementID)))
                            {
                                if (Main.typerdfexport == "2019")
                                {
                                    string profilenamespace = xmlp.GetXmlValueProfData("ProfileNamespace");
                                    twWriteLine("\t<cims:belongsToCategory rdf:resource=\"" + profilenamespace + GetCategoryName(pack.Name) + "\"/>");
                                }
                                else
                                {
                                    twWriteLine("\t<cims:belongsToCategory rdf:resource=\"" + namespaces[profparameters.Prefix] + GetCategoryName(pack.Name) + "\"/>");
                                }
                            }
                            else
                            {
                                // Profile datatypes and plain classes always use the namespace of
                                // the profile prefix here, whatever the export mode.
                                twWriteLine("\t<cims:belongsToCategory rdf:resource=\"" + namespaces[profparameters.Prefix] + GetCategoryName(pack.Name) + "\"/>");
                            }
                            if ((elem.Abstract != "1") && (!isdatatype))
                            {
                                twWriteLine("\t<cims:stereotype rdf:resource=\"" + CD.NS_NONSTANDARD + "concrete\"/>", elemExports);
                            }
                            twWriteLine("\t<rdf:type rdf:resource=\"" + CD.NS_RDFS + "Class\"/>", elemExports);
                            twWriteLine("\t </rdf:Description>", elemExports);

                            // insertion of the class attributes
                            foreach (Attribute att in elem.Attributes)
                            {
                                // Attributes narrow the class's writer keys with their own
                                // stereotypes inside traitAttribute.
                                traitAttribute(elem, att, dictw);
                            }

                            Collection conn = elem.Connectors;
                            foreach (Connector cn in conn)
                            {
                                if (!dejatraite.Contains(cn.ConnectorID))
                                {
                                    // can happen with ghost connector
                                    if (cn.ConnectorID != 0)
                                        dejatraite.Add(cn.ConnectorID);
                                    traitConnector(cn, dictw);
                                }
                            }
                            resultat = true;
                            return resultat;
                        }
                    }
                    else
                    {
                        bool dosomething = true;
                        if (datatypedone.Contains(elem.ElementID))
                        {
                            dosomething = false;
                        }
                        else
                        {
                            if (LocalDatatypeNames.Contains(elem.Name) && !LocalDatatypeIDs.Contains(elem.ElementID))// non local datatype dans la liste 
                                dosomething = false;
                        }
                        if (dosomething)
                        { // case enumeration
                            datatypedone.Add(elem.ElementID);
                            LocalDatatypeNames.Add(elem.Name);
                            twWriteLine("\t <rdf:Description rdf:about=\"" + getURI(elem) + elem.Name + "\">", elemExports);
                            twWriteLine("\t<rdfs:label xml:lang=\"en\">" + elem.Name + "</rdfs:label>", elemExports);
                            if ((elem.Notes != "") && profparameters.hasFullDesc(elem.StereotypeEx))
                            {
                                twWriteLine(specialCharactersFilter(elem.Notes), elemExports);
                            }
                            Package pack = Main.Repo.GetPackageByID(elem.PackageID);
                            if (!LocalDatatypeIDs.Contains(elem.ElementID))
                            {
                                if (Main.typerdfexport == "2019")
                                {
                                    // Reads ProfileNamespace through the shared static parser
                                    // rather than a new one.
                                    string profilenamespace = XMLP.GetXmlValueProfData("ProfileNamespace");
                                    twWriteLine("\t<cims:belongsToCategory rdf:resource=\"" + profilenamespace + GetCategoryName(pack.Name) + "\"/>");
                                }
                                else
                                {
                                    twWriteLine("\t<cims:belongsToCategory rdf:resource=\"" + namespaces[profparameters.Prefix] + GetCategoryName(pack.Name) + "\"/>");
                                }
                            }
                            else
                            {
                                if (Main.typerdfexport == "2019")
                                {
                                    string profilenamespace = XMLP.GetXmlValueProfData("ProfileNamespace");
                                    twWriteLine("\t<cims:belongsToCategory rdf:resource=\"" + profilenamespace + GetCategoryName(pack.Name) + "\"/>");
                                }
                                else
                                {
                                    twWriteLine("\t<cims:belongsToCategory rdf:resource=\"" + namespaces[profparameters.Prefix] + GetCategoryName(pack.Name) + "\"/>");
                                }
                            }
                            twWriteLine("\t<cims:stereotype rdf:resource=\"" + CD.NS_NONSTANDARD + "enumeration\"/>", elemExports);
                            if (elem.StereotypeEx != "")
                            {
                                string[] steros = elem.StereotypeEx.Split(',');
                                for (int ss = 0; ss < steros.Length; ss++)
                                {
                                    if ((steros[ss] != "enumeration") && (steros[ss] != "Enumeration"))
                                    {
                                        twWriteLine("<cims:stereotype>" + steros[ss] + "</cims:stereotype>", elemExports);
                                    }
                                }
                            }
                            twWriteLine("\t<rdf:type rdf:resource=\"" + CD.NS_RDFS + "Class\"/>", elemExports);
                            twWriteLine("\t </rdf:Description>", elemExports);

                            foreach (Attribute att in elem.Attributes)
                            {
                                traitEnummember(elem, att, dictw);
                            }
                            resultat = true;
                            return resultat;
                        }
                    }
                }
                return resultat;
            }
            catch (Exception e)
            {
                Main.reportlog.WriteLine("Error in traitclass for " + elem.Name + " " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Attributes production in the writers by stereotype
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="attribute"></param>
        /// <param name="dictw"></param>
        /// <returns></returns>
        public bool traitAttribute(Element elem, Attribute attribute, Dictionary<string, TextWriter> dictw)
        {
            if ((getPublishable(attribute.StereotypeEx) == 0) ||
                (getPublishable(attribute.StereotypeEx) == 2)) // non exportable
            {
                return false;
            }

            int id = attribute.ClassifierID;

            var elemExports = getExportable(elem.StereotypeEx);
            var attrExports = getExportable(attribute.StereotypeEx, elemExports);

            bool result = false;

            ConstDefinition CD = new ConstDefinition();
            twWriteLine("\t <rdf:Description rdf:about=\"" + getURI(elem, attribute) + elem.Name + "." + attribute.Name + "\">", attrExports);
            twWriteLine("\t<cims:stereotype rdf:resource=\"" + CD.NS_NONSTANDARD + "attribute\"/>", attrExports);
            twWriteLine("\t<rdfs:label xml:lang=\"en\">" + attribute.Name + "</rdfs:label>", attrExports);
            twWriteLine("\t<rdfs:domain rdf:resource=\"" + getURI(elem) + elem.Name + "\"/>", attrExports);

            if (id != 0)
            {
                Element possibleenum = Main.Repo.GetElementByID(id);
                // Only the enumeration stereotype on the classifier selects rdfs:range here; a
                // classifier that is an enumeration by Type alone is written as cims:dataType.
                if (StereoExContainsStereo(possibleenum.StereotypeEx, RDFLAutilitaires.CD.GetEnumStereotype()))
                {
                    twWriteLine("\t<rdfs:range rdf:resource=\"" + getURI(possibleenum) + possibleenum.Name + "\"/>", attrExports);
                }
                else
                {
                    twWriteLine("\t<cims:dataType rdf:resource=\"" + getURI(possibleenum) + possibleenum.Name + "\"/>", attrExports);
                }
            }
            else
            {
                twWriteLine("\t<cims:dataType rdf:resource=\"" + getURI(elem, attribute) + attribute.Type + "\"/>", attrExports);
            }

            string upperbound = attribute.UpperBound.Trim();
            if (upperbound == "*") upperbound = "n";

            string multi = (attribute.LowerBound + "..") + upperbound;
            twWriteLine("\t<cims:multiplicity rdf:resource=\"" + CD.NS_CIMS + "M:" + RDFutilitaires.eten(multi) + "\" />", attrExports);

            if (attribute.Default != "")
            {
                if (attribute.IsConst == true)
                {
                    // a type in EA may be filled with anything
                    string denumres = attribute.Type;
                    if (denumres == "UnitSymbol" || denumres == "UnitMultiplier") denumres = "string";
                    denumres = denumres.ToLower();
                    twWriteLine("\t<cims:isFixed rdf:datatype=\"http://www.w3.org/2001/XMLSchema#" + denumres + "\">" + attribute.Default + "</cims:isFixed>", attrExports);
                }
                else
                {
                    string denumres = attribute.Type;
                    if (denumres == "UnitSymbol" || denumres == "UnitMultiplier") denumres = "string";
                    denumres = denumres.ToLower();
                    twWriteLine("\t<cims:isDefault rdf:datatype=\"http://www.w3.org/2001/XMLSchema#" + denumres + "\">" + attribute.Default + "</cims:isDefault>", attrExports);
                }
            }

            if (attribute.StereotypeEx != "")
            {
                string[] steros = attribute.StereotypeEx.Split(',');
                foreach (string steroid in steros)
                {
                    twWriteLine("\t<cims:stereotype>" + steroid + "</cims:stereotype>", attrExports);
                }
            }
            // Notes are written when either the class or the attribute asks for full descriptions.
            if ((attribute.Notes != "") && (profparameters.hasFullDesc(elem.StereotypeEx) || profparameters.hasFullDesc(attribute.StereotypeEx)))
            {
                twWriteLine(specialCharactersFilter(attribute.Notes), attrExports);
            }

            twWriteLine("\t<rdf:type rdf:resource=\"" + CD.NS_RDF + "Property\"/>", attrExports);
            twWriteLine("\t </rdf:Description>", attrExports);

            // The classifier goes through the dictionary traitclass, and so is routed by its own
            // stereotypes.
            if ((id != 0) && (!datatypedone.Contains(attribute.ClassifierID)))
            {
                traitclass(Main.Repo.GetElementByID(id), dictw);
                datatypedone.Add(id);
            }
            result = true;
            return result;
        }

        /// <summary>
        /// trait a connector in the writers by stereotype
        /// </summary>
        /// <param name="con"></param>
        /// <param name="dictw"></param>
        /// <returns></returns>
        public bool traitConnector(Connector con, Dictionary<string, TextWriter> dictw)
        {
            ConstDefinition CD = new ConstDefinition();
            string ref_espace_de_nommage = "";
            var ElemAttrExports = new List<string> { };

            if ((con.Type == ("Association")) || (con.Type == ("Aggregation")))
            {
                if ((LocalClassNames.Contains(Main.Repo.GetElementByID(con.ClientID).Name) == false) ||
                    (LocalClassNames.Contains(Main.Repo.GetElementByID(con.SupplierID).Name) == false))
                {
                    // at least one end of the association is not part of the profile
                    string ss1 = "WARNING one  end  of an association between " +
                            Main.Repo.GetElementByID(con.ClientID).Name + " and " + Main.Repo.GetElementByID(con.SupplierID).Name;
                    ss1 = ss1 + "\n seems not to be part of the profile.  That is not correct";
                    MessageBox.Show(ss1);
                    return false;
                }

                Element clientElem = Main.Repo.GetElementByID(con.ClientID);
                Element supplierElem = Main.Repo.GetElementByID(con.SupplierID);

                string csels = getURI(clientElem);
                string ssels = getURI(supplierElem);

                ref_espace_de_nommage = "#";
                if (csels != "#" && csels != NS_J0)
                {
                    if (ssels != "#" && ssels != NS_J0 && csels != ssels)
                    {
                        throw new Exception("traitconnector 2 identical endassociation stereotypes");
                    }
                    ref_espace_de_nommage = csels;
                }
                else
                {
                    if (ssels != "#" && ssels != NS_J0)
                    {
                        ref_espace_de_nommage = ssels;
                    }
                }

                if ((getPublishable(clientElem.StereotypeEx) == 0) ||
                    (getPublishable(clientElem.StereotypeEx) == 2) ||
                    (getPublishable(supplierElem.StereotypeEx) == 0) ||
                    (getPublishable(supplierElem.StereotypeEx) == 2) ||
                    (getPublishable(con.StereotypeEx) == 0) ||
                    (getPublishable(con.StereotypeEx) == 2)) // non exportable
                {
                    return false;
                }

                // ElemAttrExports is the intersection of both ends' keys, e.g. client A and B with
                // supplier B give B only; an empty intersection sends the roles to "all" alone.
                var elemExports = getExportable(clientElem.StereotypeEx);
                var attrExports = getExportable(supplierElem.StereotypeEx);
                foreach (var es in elemExports)
                {
                    foreach (var ats in attrExports)
                    {
                        if (es == ats)
                        {
                            if (!ElemAttrExports.Contains(es)) ElemAttrExports.Add(es);
                        }
                    }
                }

                ConnectorEnd destend = con.ClientEnd;
                ConnectorEnd origend = con.SupplierEnd;

                bool isaggregate1 = false;
                bool isaggregate2 = false;
                string listevardemenagement = XMLP.GetXmlValueProfData("NorberelExpStereo");
                bool associationUsed = true;

                if (destend.Aggregation == 1) // shared aggregation
                {
                    isaggregate1 = true;
                }
                if (origend.Aggregation == 1) // shared aggregation
                {
                    isaggregate2 = true;
                }

                Nomrole noma = new Nomrole();
                if (origend.Role != "")
                {
                    noma.elemid = supplierElem.ElementID;
                    noma.rolename = origend.Role;
                    if (nomsRoles.Contains(noma))
                    {

                    }
                    else
                    {
                        nomsRoles.Add(noma);
                    }
                    if ((!clientElem.StereotypeEx.Contains(listevardemenagement)) && (supplierElem.StereotypeEx.Contains(listevardemenagement)))
                    {
                        twWriteLine("\t <rdf:Description rdf:about=\"" + ref_espace_de_nommage + clientElem.Name + "." + origend.Role + "\">", ElemAttrExports);
                    }
                    else
                    {
                        twWriteLine("\t <rdf:Description rdf:about=\"" + ref_espace_de_nommage + clientElem.Name + "." + origend.Role + "\">", ElemAttrExports);
                    }
                    twWriteLine("\t<rdfs:label xml:lang=\"en\">" + origend.Role + "</rdfs:label>", ElemAttrExports);
                    // The supplier-end role note here depends on the supplier's full-description
                    // flag only, and the client-end note below on the client's only.
                    if ((origend.RoleNote != "") && profparameters.hasFullDesc(supplierElem.StereotypeEx))
                    {
                        twWriteLine(specialCharactersFilter(origend.RoleNote), ElemAttrExports);
                    }
                    twWriteLine("\t<rdfs:domain rdf:resource=\"" + csels + clientElem.Name + "\"/>", ElemAttrExports);
                    twWriteLine("\t<rdfs:range rdf:resource=\"" + ssels + supplierElem.Name + "\"/>", ElemAttrExports);

                    if (destend.Role != "")
                    {
                        noma.elemid = clientElem.ElementID;
                        noma.rolename = destend.Role;
                        if (nomsRoles.Contains(noma))
                        {

                        }
                        else
                        {
                            nomsRoles.Add(noma);
                        }
                        if (!supplierElem.StereotypeEx.Contains(listevardemenagement) && (clientElem.StereotypeEx.Contains(listevardemenagement)))
                        {
                            twWriteLine("\t<cims:inverseRoleName rdf:resource=\"" + ref_espace_de_nommage + supplierElem.Name + "." + destend.Role + "\"/>", ElemAttrExports);
                        }
                        else
                        {
                            twWriteLine("\t<cims:inverseRoleName rdf:resource=\"" + ref_espace_de_nommage + supplierElem.Name + "." + destend.Role + "\"/>", ElemAttrExports);
                        }
                    }
                    if (origend.Cardinality != "")
                    {
                        string multiplicite = origend.Cardinality.Trim();
                        multiplicite = multiplicite.Replace('*', 'n');
                        twWriteLine("\t<cims:multiplicity rdf:resource=\"" + CD.NS_CIMS + "M:" + RDFutilitaires.eten(multiplicite) + "\"/>", ElemAttrExports);
                    }
                    if (isaggregate1)
                    {
                        twWriteLine("\t<cims:stereotype rdf:resource=\"" + CD.NS_NONSTANDARD + "ofAggregate\"/>", ElemAttrExports);
                    }
                    if (associationUsed)
                    {
                        string belongsToCategory = "No";
                        if (origend.IsNavigable) belongsToCategory = "Yes";
                        twWriteLine("\t<cims:AssociationUsed>" + belongsToCategory + "</cims:AssociationUsed>", ElemAttrExports);
                    }
                    twWriteLine("\t<rdf:type rdf:resource=\"" + CD.NS_RDF + "Property\"/>", ElemAttrExports);
                    if (con.Stereotype != "")
                    {
                        twWriteLine("<cims:stereotype>" + con.Stereotype + "</cims:stereotype>", ElemAttrExports);
                    }
                    twWriteLine("\t </rdf:Description>", ElemAttrExports);
                }
                if (destend.Role != "")
                {
                    if (!supplierElem.StereotypeEx.Contains(listevardemenagement) && (clientElem.StereotypeEx.Contains(listevardemenagement)))
                    {
                        twWriteLine("\t <rdf:Description rdf:about=\"" + ref_espace_de_nommage + supplierElem.Name + "." + destend.Role + "\">", ElemAttrExports);
                    }
                    else
                    {
                        twWriteLine("\t <rdf:Description rdf:about=\"" + ref_espace_de_nommage + supplierElem.Name + "." + destend.Role + "\">", ElemAttrExports);
                    }
                    twWriteLine("\t<rdfs:label xml:lang=\"en\">" + destend.Role + "</rdfs:label>", ElemAttrExports);
                    if ((destend.RoleNote != "") && profparameters.hasFullDesc(clientElem.StereotypeEx))
                    {
                        twWriteLine(specialCharactersFilter(destend.RoleNote), ElemAttrExports);
                    }
                    twWriteLine("\t<rdfs:domain rdf:resource=\"" + ssels + supplierElem.Name + "\"/>", ElemAttrExports);
                    twWriteLine("\t<rdfs:range rdf:resource=\"" + csels + clientElem.Name + "\"/>", ElemAttrExports);

                    if (origend.Role != "")
                    {
                        if (!clientElem.StereotypeEx.Contains(listevardemenagement) && (supplierElem.StereotypeEx.Contains(listevardemenagement)))
                        {
                            twWriteLine("\t<cims:inverseRoleName rdf:resource=\"" + ref_espace_de_nommage + clientElem.Name + "." + origend.Role + "\"/>", ElemAttrExports);
                        }
                        else
                        {
                            twWriteLine("\t<cims:inverseRoleName rdf:resource=\"" + ref_espace_de_nommage + clientElem.Name + "." + origend.Role + "\"/>", ElemAttrExports);
                        }
                    }
                    if (destend.Cardinality != "")
                    {
                        string multiplicite = destend.Cardinality.Trim();
                        multiplicite = multiplicite.Replace('*', 'n');
                        twWriteLine("\t<cims:multiplicity rdf:resource=\"" + CD.NS_CIMS + "M:" + RDFutilitaires.eten(multiplicite) + "\"/>", ElemAttrExports);
                    }
                    if (isaggregate2)
                    {
                        twWriteLine("\t<cims:stereotype rdf:resource=\"" + CD.NS_NONSTANDARD + "ofAggregate\"/>", ElemAttrExports);
                    }
                    if (associationUsed)
                    {
                        string belongsToCategory = "No";
                        if (destend.IsNavigable) belongsToCategory = "Yes";
                        twWriteLine("\t<cims:AssociationUsed>" + belongsToCategory + "</cims:AssociationUsed>", ElemAttrExports);
                    }
                    twWriteLine("\t<rdf:type rdf:resource=\"" + CD.NS_RDF + "Property\"/>", ElemAttrExports);
                    if (con.Stereotype != "")
                    {
                        twWriteLine("<cims:stereotype>" + con.Stereotype + "</cims:stereotype>", ElemAttrExports);
                    }
                    twWriteLine("\t </rdf:Description>", ElemAttrExports);
                }
            }
            return true;
        }

        /// <summary>
        /// Handle enum member elements in the writers by stereotype
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="member"></param>
        /// <param name="dictw"></param>
        /// <returns></returns>
        public bool traitEnummember(Element elem, Attribute member, Dictionary<string, TextWriter> dictw)
        {
            if ((getPublishable(elem.StereotypeEx) == 0) ||
                (getPublishable(elem.StereotypeEx) == 2)) // non exportable
            {
                return false;
            }

            var elemExports = getExportable(elem.StereotypeEx);
            var memberExports = getExportable(member.StereotypeEx, elemExports);

            ConstDefinition CD = new ConstDefinition();
            bool resultat = false;
            twWriteLine("\t <rdf:Description rdf:about=\"" + getURI(elem) + elem.Name + "." + member.Name + "\">", memberExports);
            twWriteLine("\t<rdfs:label xml:lang=\"en\">" + member.Name + "</rdfs:label>", memberExports);
            if ((member.Notes != "") && profparameters.hasFullDesc(elem.StereotypeEx))
            {
                twWriteLine(specialCharactersFilter(member.Notes), memberExports);
            }
            twWriteLine("\t<rdf:type rdf:resource=\"" + getURI(elem) + elem.Name + "\"/>", memberExports);
            twWriteLine("</rdf:Description>", memberExports);
            resultat = true;
            return resultat;
        }

        /// <summary>
        /// Adds a test log entry through the shared parser only when the ModeTest configuration
        /// value is the string "True".
        /// </summary>
        public static void wtest(String logtype, String texte)
        {
            if (XMLP.GetXmlValueConfig("ModeTest") == "True")
            {
                XMLP.AddXmlLog(logtype, texte);
            }

        }

        /// <summary>
        /// on ne sait jamais if they are of this stereotype
        /// </summary>
        /// <param name="el"></param>
        /// <returns></returns>
        public bool isEnumeration(Element el)
        {
            bool result = false;

            if ((el.StereotypeEx.Contains("enumeration")) || (el.StereotypeEx.Contains("Enumeration")) || (el.Type == "Enumeration") || (el.MetaType == "Enumeration"))
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Returns true for any input.
        /// </summary>
        public bool withFullDescription(string stereos)
        {
            bool result = true;
            return result;
        }

        /// <summary>
        /// generate the text of the copyright
        /// </summary>
        /// <returns></returns>
        public static string generCopyright(bool comment)
        {
            string sortie = "";
            try
            {
                string CCPublicationDate = XMLP.GetXmlValueProfData("CCPublicationDate");
                string CCStandardNumber = XMLP.GetXmlValueProfData("CCStandardNumber");
                string CCProfileName = XMLP.GetXmlValueProfData("CCProfileName");
                string urldename = CCStandardNumber + "-" + CCProfileName;

                string typedename = "RDFS";
                string CCDiffusionState = XMLP.GetXmlValueProfData("CCDiffusionState");
                string CCCodeComponentName = XMLP.GetXmlValueProfData("CCCodeComponentName");
                string CCVersionStateInfo = XMLP.GetXmlValueProfData("CCVersionStateInfo");

                if (comment)
                {
                    sortie += "<!-- \n <Copyright >\n\t<Notice>\n"; ;
                }
                else
                {
                    sortie += "\n\t\t\t<Copyright >\n\t\t\t\t <Notice>\n"; ;
                }
                sortie += "\t\t\t\tCOPYRIGHT (c) IEC " + DateTime.Now.Year.ToString() + "\n";
                sortie += "\t\t\t\tThis version of  " + typedename + " is part of the IEC " + urldename + "\n";

                sortie += "\t\t\t\t";
                sortie += " where full legal notices are provided.\n";
                sortie += "\tIn case of any differences between the here - below code and the IEC published content,";
                sortie += "the ";
                sortie += "here - below definition supersedes the IEC publication; " + "\n";
                sortie += "\tit may contain updates.";
                sortie += " See history files (if it exists).\n";
                sortie += "\tThe whole document shall be taken into account in order " +
                    " to have a full description of this code component.\n";
                sortie += "\t\t\t\tSee www.iec.ch/CCv1 for copyright details\n";
                sortie += "\t\t\t\t</Notice>\n";
                sortie += "\t\t\t\t<Notice>\n";

                string packinfo;

                if (CCDiffusionState == "Draft")
                {
                    string monheure = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    packinfo = typedename + " for " + urldename + " version=" + CCVersionStateInfo +
                     " released " + monheure + " as " + CCDiffusionState;
                    sortie += "\t\t\t\t" + packinfo + "\n";
                }
                else
                {
                    packinfo = typedename + " for " + urldename + " version=" + CCVersionStateInfo + " released "
                        + CCPublicationDate + " as " + CCDiffusionState;
                    sortie += "\t\t\t\t" + packinfo + "\n";
                }

                sortie += "\t\t\t\t</Notice>\n";

                // computation of the standard that depends on the pacakge diffusion since draft was removed from the old license

                string uriCCV1 = "www.iec.ch/CCv1 ";
                string standard = "";

                // The license kind is "Standard" when CCDiffusionState has the value tested here,
                // otherwise the state text itself, e.g. "Draft".
                if (XMLP.GetXmlValueProfData("CCDiffusionState") == "IEC")
                {
                    standard = "Standard";
                }
                else
                {
                    standard = XMLP.GetXmlValueProfData("CCDiffusionState");
                }
                sortie += "\t\t\t\t<License uri =\"" + uriCCV1 + "\" kind =\"" + standard + "\" > IEC License </License>\n";

                if (comment)
                {
                    sortie += "\t\t\t</Copyright>\n -->";
                }
                else
                {
                    sortie += "\t\t\t</Copyright>\n";
                }
                return sortie;
            }
            catch (Exception ecc)
            {
                throw new Exception("generCopy  " + ecc.Message);
            }
        }// fin generation copyright

        /// <summary>
        /// returns the direct subclasses of an element in the profile
        /// </summary>
        /// <param name="elem"></param>
        public static List<Element> getDescendantsInProfile(Element elem)
        {
            List<Element> descendants = new List<Element>();
            Package card = Main.Repo.GetTreeSelectedPackage();
            var packelem = Main.Repo.GetPackageByID(elem.PackageID);
            foreach (Connector conec in elem.Connectors)
            {
                if (conec.Type != "Generalization")
                {
                    continue;
                }
                // only the specialization
                if (conec.SupplierID != elem.ElementID)
                {
                    continue;
                }
                if (isInProfile(Main.Repo.GetElementByID(conec.ClientID),card)==false)
                {
                    continue;
                }
                Element clientelem = Main.Repo.GetElementByID(conec.ClientID);
                if (!descendants.Contains(clientelem))
                    descendants.Add(clientelem);
            }
            return descendants;
        }
        /// <summary>
        /// Depth first: each direct subclass is added, then its own subclasses, so every class
        /// precedes its descendants in the list.
        /// </summary>
        public static void getAllDescendantsInProfile(Element elem, List<Element> descendants)
        {
            List<Element> directdescendants = new List<Element>();
            directdescendants = getDescendantsInProfile(elem);
            if (directdescendants.Count == 0)
            {
                return;
            }
            else
            {
                foreach (Element d in directdescendants)
                {
                    if (!descendants.Contains(d)) descendants.Add(d);
                    getAllDescendantsInProfile(d, descendants);
                }
            }
        }

        /// <summary>
        /// Climbs from the element's package through ParentID and returns true when profpack is
        /// reached before a package with id 0.
        /// </summary>
        public static bool isInProfile(Element elem, Package profpack)
        {
            bool result = false;
            Package elempackage = Main.Repo.GetPackageByID(elem.PackageID);
            while (elempackage.PackageID != 0)
            {
                if (elempackage.PackageID == profpack.PackageID)
                {
                    break;
                }
                elempackage = Main.Repo.GetPackageByID(elempackage.ParentID);
            }
            if (elempackage.PackageID != 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Replace special characters e.g  < to &lt; and wraps the text in a rdfs:comment
        /// </summary>
        /// <param name="ss"></param>
        /// <returns></returns>
        public string specialCharactersFilter(string ss)
        {
            string resultat;
            string sortie = RDFutilitaires.RemoveRc(ss);
            string s1 = "";
            if (profparameters.forXml)
            {
                s1 = sortie;
                Dictionary<string, string> dd = new Dictionary<string, string>();
                dd.Add("&", "&amp;");
                dd.Add("<", "&lt;");
                dd.Add(">", "&gt;");
                dd.Add("\'", "&apos;");
                dd.Add("\"", "&quot;");
                
                // '&' must be replaced first so the entities made for the other characters are not
                // escaped again; this relies on the dictionary returning keys in the order they
                // were added.
                foreach (string st in dd.Keys)
                {
                    
                    s1 = s1.Replace(st,dd[st]);
                }
                s1 = "\t<rdfs:comment rdf:datatype=\"http://www.w3.org/2001/XMLSchema#string\">" + s1 + "</rdfs:comment>";
            }
            else
            {
                s1  = "\t<rdfs:comment rdf:parseType=\"Literal\">" + sortie + "</rdfs:comment>";
            }
            resultat = s1;
            return resultat;
        }
        /// <summary>
        /// The same escaping as specialCharactersFilter without the rdfs:comment wrapper; when
        /// forXml is off only RemoveRc is applied.
        /// </summary>
        public  string ReplaceSpecialCharacters(string ss)
        {
            string resultat;
            string sortie = RDFutilitaires.RemoveRc(ss);
            string s1 = sortie;
            if (profparameters.forXml)
            {
                s1 = sortie;
                Dictionary<string, string> dd = new Dictionary<string, string>();
                dd.Add("&", "&amp;");
                dd.Add("<", "&lt;");
                dd.Add(">", "&gt;");
                dd.Add("\'", "&apos;");
                dd.Add("\"", "&quot;");
 
                foreach (string st in dd.Keys)
                {
                    
                    s1 = s1.Replace(st,dd[st]);
                }
            }
            resultat = s1;
            return resultat;
        }

        /// <summary>
        /// comment transformator
        /// </summary>
        /// <param name="comment"></param>
        /// <param name="profparams"></param>
        /// <returns></returns>
        public static String transComment(string comment, XMLProfileParameters profparams)
        {
            string sortie = "";
            string s1 = comment;
            if (profparams.forXml)
            {
                Dictionary<string, string> dd = new Dictionary<string, string>();
                dd.Add("&", "&amp;");
                dd.Add("<", "&lt;");
                dd.Add(">", "&gt;");
                dd.Add("\'", "&apos;");
                dd.Add("\"", "&quot;");

                foreach (string st in dd.Keys)
                {
                   
                    s1 = s1.Replace(st,dd[st]);
                }
                sortie = "\t<rdfs:comment rdf:datatype=\"http://www.w3.org/2001/XMLSchema#string\">" + s1 + "</rdfs:comment>";
            }
            else
            {
                sortie = "\t<rdfs:comment rdf:parseType=\"Literal\">" + s1 + "</rdfs:comment>";
            }
            return sortie;

        }
        /// <summary>
        /// returns nature of data type e.g enumeration, compound, primitive, cimdatatype
        /// </summary>
        /// <param name="elt"></param>
        /// <returns></returns>
        public string getEltType(Element elt)
        {
            string sortie = "";

            string type = elt.Type;
            if (elt.Type == "Enumeration") return "enumeration";
            if (type == "Note") return "note";
            if (elt.MetaType == "Enumeration") return "enumeration";
            if (elt.StereotypeEx.Contains("Primitive")) return "primitive";
            if (elt.StereotypeEx.Contains("CIMDatatype")) return "CIMDatatype";
            if (elt.StereotypeEx.Contains("Compound")) return "compound";
            return sortie;
        }
        /// <summary>
        /// True only for an element whose StereotypeEx contains "CIMDatatype" and that has no
        /// attributes.
        /// </summary>
        public bool isFlat(Element datatype)
        {
            bool isflat = false;

            if (datatype.StereotypeEx.Contains("CIMDatatype"))
            {
                if (datatype.Attributes.Count == 0)
                    isflat = true;
            }
            return isflat;
        }

        /// <summary>
        /// returns if a element is used in a profile
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="el"></param>
        /// <param name="packenvelop"></param>
        /// <returns></returns>
        public bool IsInProfile(Repository repo, Element el, Package packenvelop)
        {
            bool result = false;
            try
            {
                long packid = packenvelop.PackageID;
                string debug = el.Name;
                debug = packenvelop.Name;
                long elempackid = el.PackageID;
                while ((elempackid != packid) && (elempackid != 0))
                {
                    debug = repo.GetPackageByID((int)elempackid).Name;
                    Package elpack = repo.GetPackageByID((int)elempackid);
                    elempackid = elpack.ParentID;
                }
                if (elempackid == packid)
                    result = true;
                var ssd = " IsInprofile " + repo.GetPackageByID(el.PackageID).Name + "::" + el.Name;
                ssd = ssd + " envelop:  " + packenvelop.Name + " resultat=" + result.ToString();
            }
            catch (Exception ec)
            {

                var ssd = " IsInprofile " + repo.GetPackageByID(el.PackageID).Name + "::" + el.Name;
                ssd = ssd + " envelop:  " + packenvelop.Name + " exception=" + ec.Message;
                throw new Exception(" IsInProfile " + ec.Message);
            }
            return result;
        }

        /// <summary>
        /// removes the leading control characters of a string
        /// </summary>
        /// <param name="ss"></param>
        /// <returns></returns>
        public static String cleanSS(string ss)
        {
            try
            {
                String sortie = ss;
                int i = 0;
                while (i < sortie.Length)
                {
                    Int32 intss = Convert.ToInt32(sortie[i]);
                    if (intss < 32)
                    {
                        i++;
                        continue;

                    }
                    else
                    {
                        sortie = sortie.Substring(i);
                        break;
                    }


                }

                return sortie;
            }
            catch (Exception ec)
            {
                throw new Exception(" cleanSS " + ec.Message);
            }
        }

       
    }
}

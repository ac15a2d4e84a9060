/*
 * Turns an XSD file, named by the static fichier path, into a profile package in an EA repository
 * by cloning the CIM classes the schema refers to. The constructor drives a whole run: it gets the
 * target package from CreateProfile, collects the CIM packages reached through IsBasedOn
 * dependencies, indexes their classes into Main's name, ID and GUID dictionaries, and then calls
 * GenerateProfile. GenerateProfile parses each complexType and simpleType into DocElement trees
 * held in DicDocEltFromXSDlByName, clones each matching CIM class with CreProfElem, and then adds
 * generalizations, associations and union links between the clones. It ends by renaming the
 * package, resolving attribute classifiers and drawing a diagram. Clones are found by name in the
 * static dicProfElemByName, so the element pass must finish before the link pass starts, and
 * failures are counted in Main.erreurs instead of stopping the run.
 */
using EA;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Schema;
using CimSyntaxGen.manageIBO;
using Attribute = EA.Attribute;

namespace CimSyntaxGen
{
    /// <summary>
    /// Holds the parse results, lookup tables and repository handles of one generation run. Many of
    /// the tables are static, so rootslist, EnvelopName and the ancestor caches carry over from one
    /// instance to the next within the same process.
    /// </summary>
    internal class GenerprofilesFromXSD
    {
        /// <summary>
        /// reportTime writes nothing while this writer is null, which is its value after
        /// construction.
        /// </summary>
        TextWriter reportlogtime = null;
        private bool withtimeanalysis = false;
        private string repertoire = @".";
        /// <summary>
        /// starttime and endtime are static, so a timing interval opened by one reportTime call can
        /// be closed by a call from another instance. The default DateTime value in starttime means
        /// that no interval is open.
        /// </summary>
        private static DateTime starttime = new DateTime();
        private static DateTime endtime = new DateTime();
        private static TimeSpan cumultime = new TimeSpan();
        /// <summary>
        /// Receives the GUID of the association that CreUnionLinks creates in its client-side
        /// branch. While it is non-empty, GenerateProfile and CreDiag fetch that connector from the
        /// repository again at several points.
        /// </summary>
        private string conguid = "";
        /// <summary>
        /// List subclass whose First method returns the first item through the cached field retour.
        /// </summary>
        public class MyList<T> : List<T>
        {
            /// <summary>
            /// Keeps the result of the last First call, so First on an empty list returns that
            /// earlier value, or default(T) if First has never found an item.
            /// </summary>
            T retour;

            public MyList() : base() { }

            /// <summary>
            /// returns the first element of a list
            /// </summary>
            public T First()
            {
                // The loop stops after copying the first item; an empty list skips it entirely.
                foreach (T t in this)
                {
                    retour = t;
                    break;
                }
                return retour;
            }
        }

        /// <summary>
        /// One named type read from the XSD, such as a top-level complexType, a simpleType or an
        /// inline anonymous type, together with its documentation, members, choice groups and
        /// sawsdl reference.
        /// </summary>
        public class DocElement
        {
            /// <summary>
            /// Starts null. traitdiv sets it to "complexType" or "simpleType", trEltRestriction to
            /// "datatype" and traitmember to "enveloppe". isTypeLikeParent then overwrites it with
            /// "class", "datatype", "enum", "compound" or "primitive" while the clone is made, and
            /// the link pass in GenerateProfile handles only "class".
            /// </summary>
            public string type;
            public string name;
            /// <summary>
            /// Base type of a restriction as written, prefix included, for example "xs:string".
            /// </summary>
            public string simpletype;
            /// <summary>
            /// Each xs:documentation text becomes one entry; CreProfElem joins the entries into the
            /// clone's notes.
            /// </summary>
            public List<string> notes;
            public List<DocMember> members;
            public List<DocChoiceElement> choicemembers;
            public List<string> ParentClasses;
            /// <summary>
            /// Set only for the placeholder union classes that CreUnionLinks builds; CreProfElem
            /// then forces the clone's Abstract flag to "1".
            /// </summary>
            public bool abstrait = false;
            /// <summary>
            /// Set for inline types. CreProfElem then clones them even when a matching CIM type
            /// could be reused, and adds the inline stereotype.
            /// </summary>
            public bool anonymous = false;
            public string package = "";
            public string comment = "";
            /// <summary>
            /// Pair returned by RDFutilitaires.GetCleanSwsdl. The code reads index 0 as a class
            /// name and index 1 as an association role name.
            /// </summary>
            public string[] sawsdl = { "", "" };

            public DocElement()
            {
                notes = new List<string>();
                members = new List<DocMember>();
                choicemembers = new List<DocChoiceElement>();
                ParentClasses = new List<string>();
            }

            /// <summary>
            /// Scans every member without stopping, so if two members have the same trimmed name
            /// the last one is returned; null means that no member has the name. The argument
            /// itself is compared untrimmed.
            /// </summary>
            public DocMember IsMember(string ss)
            {
                DocMember sd = null;
                foreach (var item in members)
                {
                    if (ss.Equals(item.name.Trim()))
                    {
                        sd = item;
                    }
                }
                return sd;
            }
        }


        /// <summary>
        /// one member is either one choice element or one element inside a class
        /// </summary>
        public class DocMember
        {
            /// <summary>
            /// Index 0 holds the namespace prefix and index 1 the local name. Inheritance members
            /// are the exception: traitextcont stores the base class name in index 0 there.
            /// </summary>
            public string[] _type = { "", "" }; // first elt is prefix, second is name after :
            public string name;
            /// <summary>
            /// Reading the property returns only the local name, so a value set as "cim:Float"
            /// reads back as "Float".
            /// </summary>
            public string type
            {
                get
                {
                    return _type[1];
                }
                set
                {
                    // A value without a colon clears the prefix. When there are several colons
                    // only the first two pieces are kept, so "a:b:c" stores "a" and "b".
                    if (value.Contains(":"))
                    {
                        string[] sa = value.Split(':');
                        _type[0] = sa[0];
                        _type[1] = sa[1];
                    }
                    else
                    {
                        _type[0] = "";
                        _type[1] = value;
                    }
                }
            }
            /// <summary>
            /// Raw minOccurs and maxOccurs text such as "0" or "unbounded". Both stay null when the
            /// attribute is absent, and CopyEnd concatenates them into a cardinality string.
            /// </summary>
            public string upperbound;
            public string lowerbound;
            /// <summary>
            /// Joined xs:documentation texts; CopyEnd puts this into the role note and CreAttribute
            /// into the attribute notes.
            /// </summary>
            public string comment;
            public string[] sawsdl = { "", "" };

            /// <summary>
            /// Keys are lower-cased facet tag names such as "xs:maxlength", each mapped to its
            /// value attribute, or the key "none" with an empty value for double, float and decimal
            /// bases. CreAttribute turns each entry into an OCL constraint through CreFacetConst.
            /// </summary>
            public Dictionary<string, string> facets = null;

            /// <summary>
            /// Bounds are left null here, whereas DocChoiceElement defaults its bounds to "0".
            /// </summary>
            public DocMember()
            {
                facets = new Dictionary<string, string>();
                name = "";
                comment = "";
                sawsdl[0] = sawsdl[1] = "";
            }
        }

        /// <summary>
        /// One xs:choice group with its alternatives, bounds and sawsdl reference; CreUnionLinks
        /// later turns it into a union class linked to the owner clone.
        /// </summary>
        public class DocChoiceElement
        {
            public string name;
            public List<DocMember> elements;
            public string upperbound;
            public string lowerbound;
            public string comment;

            public string[] sawsdl = { "", "" };

            public DocChoiceElement()
            {
                elements = new List<DocMember>();
                name = "";
                comment = "";
                sawsdl[0] = sawsdl[1] = "";
                // Because of these "0" defaults, a choice without minOccurs and maxOccurs gets the
                // cardinality "0..0" in CreUnionLinks.
                upperbound = lowerbound = "0";
            }
        }

        /// <summary>
        /// Supplies generated names for anonymous complex types found inside choices.
        /// </summary>
        public string anonymqualif
        {
            get
            {
                // The counter is incremented before the name is built, so each read gives a fresh
                // name: "a1" first, then "a2". traitAnonymousComptype reads it once per anonymous
                // type.
                _anonymqualif++;
                return "a" +_anonymqualif.ToString();
            }
            // Resets the counter from decimal text; "0" makes the next read return "a1".
            // Convert.ToInt32 throws FormatException for text that is not a number.
            set
            {
                string s = value;
                _anonymqualif = Convert.ToInt32(s);
            }
        }

        private int _anonymqualif = 0;
        /// <summary>
        /// BuildCIMMapfromprimitivetypes fills this map from XSD primitive names to CIM type names;
        /// CreAttribute uses it to type the copied attributes.
        /// </summary>
        public Dictionary<string, string> xmltocim = new Dictionary<string, string>();
        /// <summary>
        /// Static input path read by GenerateProfile, ReadDocument and changeNamePackage. It must
        /// point to the XSD before the constructor runs, because the constructor starts the
        /// generation.
        /// </summary>
        public static string fichier = FileManager.GetUserDirPath() + @"\essai.xsd";
        private MyList<EA.Element> malist = new MyList<EA.Element>();
        private List<EA.Package> allpackages = new List<EA.Package>();
        private static Dictionary<string, MyList<EA.Element>> dicElemByName; // C'est le dictionnaire qui stocke la liste des éléments EA  pour chaque nom d'élément rencontré
        /// <summary>
        /// Profile clones keyed by their profile name, recreated at the start of each
        /// GenerateProfile call. CreUnionLinks also adds the union classes it creates.
        /// </summary>
        private static Dictionary<string, EA.Element> dicProfElemByName;
        private static Dictionary<string, EA.Element> dicCIMElemByName;
        private static Dictionary<string, EA.Element> dicCIMElemByGUID;
        private static Dictionary<long, EA.Element> dicCIMElemByID;
        /// <summary>
        /// Static caches that IsTousRelated fills with the ancestors of an element ID and their
        /// IDs. They persist across runs, so the ancestors of an element are computed once per
        /// process.
        /// </summary>
        private static Dictionary<long, List<EA.Element>> dicancestorsbyelid = new Dictionary<long, List<Element>>();
        private static Dictionary<long, List<long>> dicancestoridsbyelid = new Dictionary<long, List<long>>();
        /// <summary>
        /// CIM names and IDs of the classes that CreProfElem reused instead of cloning;
        /// majIdentifiers uses them as its second classifier lookup.
        /// </summary>
        private static Dictionary<string, long> profidentifiers;
        private static EA.Project project;
        private static List<EA.Element> listelem = null;
        private static string repofile = "";
        /// <summary>
        /// Timestamp format used by reportTime.
        /// </summary>
        public static string datePatt = @"M/d/yyyy hh:mm:ss tt";
        private EA.Repository Repo;
        /// <summary>
        /// Static constants holder; the constructor replaces it with a new ConstantDefinition.
        /// </summary>
        public static ConstantDefinition CD = new ConstantDefinition();


        /// <summary>
        /// GUID of the target profile package, taken in the constructor.
        /// </summary>
        private string aPackageGuid;
        /// <summary>
        /// this is an embebbed class which manages all analysis and creation of elements from and XSD
        /// </summary>
        public static XMLParser XMLP;
        private List<EA.Package> ProfileIBOPackages;
        private List<long> ProfileIBOPackagesID;
        /// <summary>
        /// Maps a CIM element GUID to the ID of its profile clone, and a CIM connector GUID to the
        /// ID of its copied connector. For each GUID only the first entry is kept.
        /// </summary>
        private Dictionary<string, long> dicParentSonID;
        private Dictionary<long, EA.Package> dicPackPack;
        private List<long> Conids;

        /// <summary>
        /// Name of the first xs:element found in the schema. traitmember treats the members of the
        /// complexType with this name as root types rather than as class members.
        /// </summary>
        private static string EnvelopName = "";

        /// <summary>
        /// Target package that receives all clones and connectors. It is static because the
        /// constructor and CreUnionLinks both use it.
        /// </summary>
        private static EA.Package profilespack = null;
        /// <summary>
        /// Local type names referred to by envelope members; CreProfElem marks clones with these
        /// names as active. The list is static, so entries from earlier runs remain.
        /// </summary>
        private static List<string> rootslist = new List<string>();
        /// <summary>
        /// Parsed types keyed by name. Each insertion checks ContainsKey first, so the first
        /// definition of a name wins and later ones are dropped.
        /// </summary>
        private Dictionary<string, DocElement> DicDocEltFromXSDlByName;
        private static StreamWriter reportlog = null;

        private static List<long> Elementdejatraite;
        private static ConstantDefinition constantes = null;
        private Affiche affiche = new Affiche();

        /// <summary>
        /// Maps CIM and XSD spellings of a type to lower-case XSD primitive names; isTypeLikeParent
        /// uses it to compare compound attribute types with XSD member types.
        /// </summary>
        public static Dictionary<string, string> mapprimitives = new Dictionary<string, string>();


        /// <summary>
        /// Constructing the object performs the whole generation; nothing has to be called
        /// afterwards.
        /// </summary>
        public GenerprofilesFromXSD(EA.Repository repos, string directorypath)
        {
            XMLP = new XMLParser(repos);
            // The shared error counter is reset so that it counts this run only.
            Main.erreurs = 0;
            DicDocEltFromXSDlByName = new Dictionary<string, DocElement>();
            // The package selected in the tree is passed to CreateProfile, and its profpack
            // becomes the target of every clone.
            EA.Package modelpack = repos.GetTreeSelectedPackage();
            string erreur = "";


            //------- cration du package correspondant au profil -----------
            CreateProfile cp = new CreateProfile(repos, modelpack);
            EA.Package ProfPack = cp.profpack;
            profilespack = ProfPack;

            // The report log and the repository are handed to the utility classes before any of
            // their methods run.
            reportlog = Main.reportlog;
            ManageIBOUtilitaires.reportlog = reportlog;
            RDFutilitaires.reportlog = reportlog;
            Repo = repos;
            repofile = Repo.ConnectionString;
            ManageIBOUtilitaires.repo = Repo;
            Repo.RefreshModelView(0);
            aPackageGuid = profilespack.PackageGUID;
            constantes = new ConstantDefinition();

            Elementdejatraite = new List<long>();
            dicParentSonID = new Dictionary<string, long>();
            dicPackPack = new Dictionary<long, Package>();
            ProfileIBOPackages = new List<Package>();
            ProfileIBOPackagesID = new List<long>();
            Conids = new List<long>();
            CD = new ConstantDefinition();

            // allpackages receives every package under the model root found from the profile
            // package.
            EA.Package root = RDFutilitaires.GetModelPackage(ProfPack, Repo);

            RDFutilitaires.getAllPackages(root, allpackages);
            List<long> CIMpackageids = new List<long>();
            // The CIM package IDs come from the IsBasedOn dependencies of the profile package.
            getCIMPackageslist(ProfPack, CIMpackageids);


            // An empty list counts one error, and the target package is then left without
            // generated content.
            if (CIMpackageids.Count == 0)
            {
                Main.erreurs++;
                erreur =
            "Error the package " + ProfPack.Name + " does not seem to be IsBasedOn to the CIM";
            }else
            {
                // The CIM dictionaries must be filled first, because both passes of
                // GenerateProfile look up CIM classes by name and by GUID.
                buildCIMDics(CIMpackageids);
                GenerateProfile(ProfPack);

            }



        }





        /// <summary>
        /// Fills packageids through getPackagesOrigineIBO, then gathers into the returned list the
        /// package IDs under each of those packages. The caller's packageids list is modified.
        /// </summary>
        public List<long> getParentPackages(long packid, Dictionary<long, Package> dicpackbyid, List<long> packageids)
        {
            List<long> parentids = new List<long>();
            RDFutilitaires.getPackagesOrigineIBO(packid, dicpackbyid, packageids);
            foreach (long pid in packageids)
            {
                // getAllPackID appends to parentids, so the IDs found under every origin package
                // build up in one list.
                RDFutilitaires.getAllPackID(pid, parentids);
            }
            return parentids;
        }

        /// <summary>
        /// this methodes seeks in all package tree for IsBasedon links from cho
        /// </summary>
        private void getCIMPackageslist(EA.Package pack, List<long> parentpackageids)
        {
            ConstantDefinition cd = new ConstantDefinition();
            List<long> packid = new List<long>();
            // Only Dependency connectors with the IsBasedOn stereotype whose client is this
            // package are followed.
            foreach (Connector con in pack.Connectors)
            {
                if ((con.Type == "Dependency") && (con.StereotypeEx.Contains(cd.GetIsBasedOnStereotype())) &&
                    (con.ClientID == pack.Element.ElementID))
                {
                    // The supplier element's PackageID gives a package whose child packages are
                    // searched for the one named like the supplier element; that child's ID
                    // becomes the CIM package ID.
                    EA.Package packisbasedon = Repo.GetPackageByID(Repo.GetElementByID(con.SupplierID).PackageID);
                    string ISpackname = Repo.GetElementByID(con.SupplierID).Name;
                    long lid = 0;
                    foreach (EA.Package packisbas in packisbasedon.Packages)
                    {
                        if (packisbas.Name == ISpackname)
                        {
                            lid = packisbas.PackageID;
                            break;
                        }
                    }
                    // If no child has the name, lid stays 0 and one error is counted.
                    if (lid == 0)
                    {
                        Main.erreurs++;
                        string erreur = "Error while searching  CIM packages";
                    }
                    // When several dependencies lead to the same package, its ID is added only
                    // once.
                    if (!packid.Contains(lid))
                    {
                        packid.Add(lid);
                        string packname = Repo.GetPackageByID((int)lid).Name;
                    }
                }
            }

            //---- get all CIM packages below the retained packages ----
            //--- packids is actually the list of main packages (IEC TR) to use for creating the Profiles
            //---  we must get all pakcages belonging to the Packages (name begins with IEC TR)
            foreach (long pid in packid)
            {
                // Each retained package is expanded into its whole subtree. IDs already collected
                // are skipped, so a package in two overlapping trees is added once.
                List<EA.Package> allcimpackages = new List<Package>();
                ManageIBOUtilitaires.getAllPackages(Repo.GetPackageByID((int)pid), allcimpackages);
                foreach (EA.Package pac in allcimpackages)
                {
                    if (!parentpackageids.Contains(pac.PackageID))
                        parentpackageids.Add(pac.PackageID);
                }
            }
        }

        /// <summary>
        /// this function builds dictionnaries (by name, by ID and by GUID) of all elements 
        /// BEWARE sometimes a same name is repeated several times (in EA Data type appears many times in profiles of the WG13
        /// </summary>
        private void buildCIMDics(List<long> cimpackageids)
        {
            string erreur = "";
            // The three dictionaries belong to Main and are recreated on each call, so each run
            // indexes the CIM classes from scratch.
            Main.dicCIMElemByName = new Dictionary<string, Element>();
            Main.dicCIMElemByID = new Dictionary<long, Element>();
            Main.dicCIMElemByGUID = new Dictionary<string, Element>();
            listelem = new List<Element>();
            // idlist records the element IDs already collected, so a package reached twice does
            // not add its classes twice.
            List<long> idlist = new List<long>();
            EA.Package mainpackage = null;
            try
            {
                if (Main.dicCIMElemByName.Count > 0)
                    return;
                foreach (long l in cimpackageids)
                {
                    mainpackage = Repo.GetPackageByID((int)l);  // on part du package pour lequel un isbased son existe
                    string texte = mainpackage.Name + "::" + mainpackage.Packages.Count.ToString();
                    string text = " Packages retenus du CIM " + texte;
                    // Only elements of type "Class" are collected, searching recursively through
                    // subpackages.
                    getTypedElements(mainpackage, listelem, idlist, "Class");
                }

                foreach (EA.Element elt in listelem)
                {
                    string name = elt.Name;
                    // The first class with a given name is the only one indexed, and this holds
                    // for all three dictionaries: a later class of the same name is not indexed by
                    // ID or GUID either. For example, with two classes named "Float" in different
                    // packages, only the first one in listelem order can be found.
                    if ((elt.Name != "") && (!Main.dicCIMElemByName.ContainsKey(elt.Name)))
                    {
                        if (!Main.dicCIMElemByName.ContainsKey(elt.Name))
                            Main.dicCIMElemByName.Add(elt.Name, elt);
                        if (!Main.dicCIMElemByID.ContainsKey(elt.ElementID))
                            Main.dicCIMElemByID.Add(elt.ElementID, elt);
                        if (!Main.dicCIMElemByGUID.ContainsKey(elt.ElementGUID))
                            Main.dicCIMElemByGUID.Add(elt.ElementGUID, elt);
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception stops the indexing. Entries already added stay in place, and one
                // error is counted.
                Main.erreurs++;
                erreur = "Error problem in building CIM dictionaries " + exc.Message;
            }
        }

        /// <summary>
        /// This is the methode that performs a profile generation of the package from the XSD file
        /// </summary>
        public void GenerateProfile(EA.Package Pack)
        {
            // These per-run tables are reset here; rootslist, EnvelopName and the ancestor caches
            // are not.
            dicProfElemByName = new Dictionary<string, Element>();
            profidentifiers = new Dictionary<string, long>();
            reportTime("550");

            // Both maps are filled only on the first run, because each builder returns at once
            // when its map is not empty.
            BuildMapforprimitivetypes(mapprimitives);
            BuildCIMMapfromprimitivetypes(xmltocim);
            reportTime("552");
            string text = "";

            //-------- verifier qu'il n'y a pas de diagramme du même nom , si oui le supprimer -----
            EA.Collection Diags = Pack.Diagrams;
            // Looks for the first diagram named after the package. With diagrams [A, P, B] in a
            // package named P, indiag stops at 1 and that diagram is deleted before a new one is
            // drawn. With no match, indiag ends equal to Count and nothing is deleted.
            short indiag = 0;
            if (Diags.Count > 0)
            {
                foreach (EA.Diagram diag in Diags)
                {
                    if (diag.Name == Pack.Name)
                    {
                        break;
                    }
                    indiag++;
                }
                if (indiag < Diags.Count)
                {
                    Diags.Delete(indiag);
                    Pack.Diagrams.Refresh();

                }
            }





            WithIBODependency wib;

            try
            {
                XmlDocument xmldoc = new XmlDocument();
                XmlNamespaceManager nsmgr = new
                XmlNamespaceManager(xmldoc.NameTable);
                nsmgr.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
                // The XSD is loaded once as a DOM to read its root attributes, and read again
                // below as text for the type scan.
                xmldoc.Load(fichier);
                XmlNode xmlnode = xmldoc.DocumentElement;
                XmlNode nodeschema = xmlnode.SelectSingleNode("//xs:schema", nsmgr);
                XmlAttributeCollection Attributs = xmlnode.Attributes;
                // For an input file dir\profile.xsd, both stored paths become dir\profile-New.xsd.
                string xsdname = Path.GetFileNameWithoutExtension(fichier);
                string xsddirectoryfile = Path.GetDirectoryName(fichier);
                XMLP.SetXmlValueProfData("CurrentXSDFilePath", xsddirectoryfile + "\\" + xsdname + "-New.xsd");
                XMLP.SetXmlValueProfData("DefaultXSDFilePath", xsddirectoryfile + "\\" + xsdname + "-New.xsd");
                // The root element must have a targetNamespace attribute. Without it, the null
                // reference goes to the outer catch, which counts an error and rethrows.
                string targetspace = Attributs["targetNamespace"].Value;
                XMLP.SetXmlValueProfData("TargetNamespace", targetspace);
                // The namespace declaration whose value equals the target namespace gives the
                // prefix: xmlns:tns declared with that value stores "tns".
                for (int i = 0; i < Attributs.Count; i++)
                {
                    string name = Attributs[i].Name;
                    string value = Attributs[i].Value;
                    if ((value == targetspace) && (name.Contains(":")))
                    {
                        XMLP.SetXmlValueProfData("Prefix", name.Split(':')[1]); // c'est le prefix utilisé dans les fichiers pour utiliser la targetnamespace
                    }
                }
                // The envelope name saved in the profile data is the last '/'-separated part of
                // the target namespace with any trailing '#' removed, so "a/b/Model#" gives
                // "Model".
                string[] elt1 = targetspace.Split('/');
                int leng = elt1.Length;
                string root = elt1[leng - 1].TrimEnd(new char[] { '#' });
                XMLP.SetXmlValueProfData("EnvelopName", root);

                StreamReader reader = new StreamReader(fichier);
                XmlReader xreader = XmlReader.Create(reader);

                xreader.MoveToContent();

                // ReadOuterXml returns the whole root element as text, which the XmlTextReader
                // below then scans.
                text = xreader.ReadOuterXml();
                reader.Close();
                XmlTextReader xtreader = new XmlTextReader(new StringReader(text));

                string schema = xtreader.LocalName;
                // Tag names are compared exactly as written, so the schema must use the "xs"
                // prefix for these tests to match. The first xs:element in document order supplies
                // EnvelopName.
                xtreader.ReadToFollowing("xs:element");

                schema = xtreader.LocalName;
                EnvelopName = xtreader.GetAttribute("name");
                reportTime("621");

                // The scan moves forward one node at a time until it reaches a start or end tag
                // named xs:schema.
                xtreader.Read();
                while (!(((xtreader.NodeType == XmlNodeType.Element) || (xtreader.NodeType == XmlNodeType.EndElement))
                    && (xtreader.Name == "xs:schema")))
                {
                    // ReadOuterXml consumes a whole type and leaves the reader on the node after
                    // it, which is why no Read follows here. Types nested inside a consumed type
                    // are handled by traitdiv and traitAnonymous, not by this loop.
                    if ((xtreader.Name == "xs:complexType") || (xtreader.Name == "xs:simpleType"))
                    {
                        DocElement elt = new DocElement();
                        schema = xtreader.LocalName;
                        string dansdiv = xtreader.ReadOuterXml();
                        // traitdiv registers its result in DicDocEltFromXSDlByName itself.
                        elt = traitdiv(dansdiv, schema);
                    }
                    else xtreader.Read();
                }
                reportTime("639");

                /// construction des elements dans le package cible (par copie)
                foreach (DocElement v in DicDocEltFromXSDlByName.Values)
                {
                    try
                    {
                        reportTime(v.name);
                        Element el = null;
                        // Each parsed type must match a CIM class by its name after RemoveQual; if
                        // it does not, one error is counted and the type gets no clone.
                        if (Main.dicCIMElemByName.ContainsKey(ManageIBOUtilitaires.RemoveQual(v.name)))
                        {
                            el = Main.dicCIMElemByName[ManageIBOUtilitaires.RemoveQual(v.name)];


                        }
                        else
                        {
                            Main.erreurs++;
                            text = "Error the element of name " + v.name + "seems to be missing from DicCIMElementByName";
                            continue;
                        }
                        Package profpack = profilespack;


                        // A name already in dicProfElemByName is not cloned again.
                        if (el != null)
                            if (!dicProfElemByName.ContainsKey(v.name))
                            {
                                Element newel = null;
                                string name = el.Name;
                                {
                                    // CreProfElem returns null when isTypeLikeParent allows the
                                    // CIM type to be reused. That case is recorded in
                                    // profidentifiers instead of here.
                                    newel = CreProfElem(el, profpack, v);
                                    if (newel != null)
                                        name = newel.Name;
                                }
                                if ((newel != null))
                                {
                                    if (!dicProfElemByName.ContainsKey(newel.Name))
                                        dicProfElemByName.Add(newel.Name, newel);
                                    // When one CIM class has several clones, only the first
                                    // clone's ID is stored under its CIM GUID.
                                    if (!dicParentSonID.ContainsKey(el.ElementGUID))
                                    {
                                        text = "--- entry dicParentSonID for " + newel.Name + " guid=" + el.ElementGUID +
                                            "eltid=" + newel.ElementID;
                                        dicParentSonID.Add(el.ElementGUID, newel.ElementID);
                                    }
                                }
                            }
                        reportTime(" fin " + v.name);
                    }
                    catch (Exception)
                    {
                        Main.erreurs++;
                    }
                }

                /// traitement des heritages et des Associations element par element (entre le profil et le profil et le cim
                foreach (DocElement v in DicDocEltFromXSDlByName.Values)
                {
                    // The link pass requires every clone to exist already, because members are
                    // resolved through dicProfElemByName.
                    try
                    {
                        reportTime("liens " + v.name);
                        Element parent = null;
                        Element son = null;
                        // Only types that isTypeLikeParent marked "class" get links. Enums,
                        // datatypes, compounds and primitives are skipped, and so are types that
                        // found no CIM match, since they keep their parse type such as
                        // "complexType".
                        if (v.type != "class")  // pour le moment il n'y a pas de metadata sur les enum
                        {
                            continue;
                        }
                        // The CIM original of the clone is found by GUID through getParentGuid. A
                        // type missing from dicProfElemByName counts one error.
                        if (dicProfElemByName.ContainsKey(v.name))
                        {
                            son = dicProfElemByName[v.name];
                            parent = Main.dicCIMElemByGUID[ManageIBOUtilitaires.getParentGuid(son)];
                        }
                        else
                        {
                            Main.erreurs++;

                        }
                        Element ClientEl;
                        foreach (DocMember mem in v.members)
                        {
                            string mem_type = mem.type;
                            // The "inherit" member added by traitextcont produces the
                            // generalization to the clone of the base class.
                            if (mem_type == "inherit")
                            {
                                Connector con = creInherintlink(parent, son, mem, v);
                            }

                            // "_ref" members carry no class name. It is taken from the CIM
                            // association whose far-end role equals the sawsdl role; an empty
                            // result matches no clone.
                            if (mem_type == "_ref")
                            {
                                mem_type = getNomClassfromSawsdl(parent, mem.sawsdl);
                            }



                            // Only members whose type is a profile clone can become associations;
                            // members typed by primitives fail this lookup.
                            if (dicProfElemByName.ContainsKey(mem_type))
                            {
                                ClientEl = dicProfElemByName[mem_type];
                                // Clones with a datatype, enumeration, compound or primitive
                                // stereotype are handled as attributes, not as associations.
                                if (!ClientEl.StereotypeEx.Contains("Datatype") &&
                                   !ClientEl.StereotypeEx.Contains(CD.GetDatatypeStereotype()) &&
                                   !ClientEl.StereotypeEx.Contains(CD.GetEnumStereotype()) &&
                                   !ClientEl.StereotypeEx.Contains(CD.GetCompoundStereotype()) &&
                                   !ClientEl.StereotypeEx.Contains(CD.GetPrimitiveStereotype()))
                                {
                                    // The association search works on CIM originals, so the target
                                    // clone is mapped back to its original through its parent
                                    // GUID.
                                    Element ClientCleEl = Repo.GetElementByGuid(ManageIBOUtilitaires.getParentGuid(ClientEl));
                                    reportTime("779");
                                    // Returns each association or aggregation between an ancestor
                                    // of parent and an ancestor of the target, keyed by connector
                                    // ID, with the far-end role as the value.
                                    Dictionary<long, string> LstAssocID = IsTousRelated(parent, ClientCleEl, reportlog);
                                    reportTime("781");
                                    if (LstAssocID.Keys.Count != 0)
                                    { // car il y a deux lignes pour l'aggregation (dans les elements attributs et par le mot aggregate
                                        foreach (KeyValuePair<long, string> entry in LstAssocID)
                                        {
                                            // A connector is copied only when its far-end role
                                            // equals the member name after RemoveQual. A member
                                            // named "Terminals" therefore matches only the
                                            // association whose far role is "Terminals".
                                            if (ManageIBOUtilitaires.RemoveQual(mem.name) == entry.Value)
                                            {
                                                Connector creatcon = null;
                                                creatcon = creLink(parent, son, ClientEl, mem, entry);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Each xs:choice group becomes a union class linked to this clone.
                        foreach (DocChoiceElement ce in v.choicemembers)
                        {
                            CreUnionLinks(son, parent, ce);
                        }
                        reportTime("fin  liens " + v.name);
                        if (conguid != "")
                        {
                            Connector temp = Repo.GetConnectorByGuid(conguid);
                        }
                    }
                    catch (Exception)
                    {
                        Main.erreurs++;
                    }
                }

                if (conguid != "")
                {
                    Connector temp = Repo.GetConnectorByGuid(conguid);
                }
            }
            catch (Exception)
            {
                // The rethrow ends the run before renaming, classifier resolution and diagram
                // creation.
                Main.erreurs++;
                throw;
            }

            {
                // Renaming, classifier resolution and diagram creation run only when parsing and
                // both passes completed without an exception reaching the outer catch.
                changeNamePackage(Pack);
                // Runs after every clone exists, because attribute classifiers are matched to
                // clones by name.
                majIdentifiers();
                wib = new WithIBODependency(Repo);
                if (conguid != "")
                {
                    Connector temp = Repo.GetConnectorByGuid(conguid);
                }
                // Reused CIM types are not in dicProfElemByName, so they do not appear on the
                // diagram.
                EA.Diagram diag = CreDiag(Repo, profilespack, dicProfElemByName);   // creation du diagramme avec les elements tous petits
                                                                                    // dans l'ordre des Dictionnaires
                if (conguid != "")
                {
                    Connector temp = Repo.GetConnectorByGuid(conguid);
                }
                Repo.ReloadDiagram(diag.DiagramID);
                Repo.SaveAllDiagrams();
                Repo.RefreshModelView(0);
            }
        }

        /// <summary>
        /// Loads the XSD and walks all of its nodes depth first, starting from each child of the
        /// document.
        /// </summary>
        public void ReadDocument()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fichier);

            // traitement de chaque node racine 
            foreach (XmlNode node in doc.ChildNodes)
            {
                readRecursif(node);

            }
        }

        /// <summary>
        /// Visits this node, then each of its children recursively.
        /// </summary>
        private void readRecursif(XmlNode noeud)
        {
            if ((noeud.NodeType.ToString() == "Element") && (noeud.Name == "h1"))
            {
            }

            // traitement de chaque node fils (recursivement)
            foreach (XmlNode child in noeud.ChildNodes)
                readRecursif(child);
        }

        /// <summary>
        /// Builds a DocElement from the outer XML of one top-level complexType or simpleType and
        /// registers it. type is the local name, "complexType" or "simpleType".
        /// </summary>
        private DocElement traitdiv(string dansdiv, string type)
        {
            string erreur = "";
            DocElement elt = new DocElement();
            XmlTextReader reader = new
            XmlTextReader(new StringReader(dansdiv));
            reader.MoveToContent();
            // Until a name attribute is read, the name is the qualified tag itself, such as
            // "xs:complexType".
            elt.name = reader.Name;
            elt.type = type; /// complexeType or simple type
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    switch (reader.Name)
                    {
                        case "name":
                            elt.name = reader.Value;
                            break;
                        // GetCleanSwsdl splits the sawsdl reference into a class part and a role
                        // part.
                        case "sawsdl:modelReference":
                            elt.sawsdl = RDFutilitaires.GetCleanSwsdl(reader.Value);
                            break;
                        default:
                            break;
                    }
                }
            }
            // Moves back from the attributes to the element, so the loop below starts on the
            // type's start tag.
            reader.MoveToElement();
            string value = "";

            switch (type)
            {
                case "complexType":
                    // In a do-while, continue jumps to the loop test. Branches that have already
                    // moved the reader with ReadOuterXml therefore skip the Read at the bottom and
                    // do not miss the next node.
                    do
                    {
                        value = reader.Name;
                        switch (value)
                        {
                            case "xs:annotation":
                                // Consumes the annotation and leaves the reader on the next
                                // sibling; every xs:documentation child is added to notes.
                                string anncontent = reader.ReadOuterXml();
                                XmlTextReader readerbb =
                                new XmlTextReader(new StringReader(anncontent));
                                if (readerbb.ReadToDescendant("xs:documentation"))
                                {
                                    elt.notes.Add(readerbb.ReadElementString());
                                    while (readerbb.ReadToNextSibling("xs:documentation"))
                                    {
                                        elt.notes.Add(readerbb.ReadElementString());
                                    }

                                }
                                continue;
                            case "xs:sequence":
                                if ((reader.IsStartElement()))
                                {
                                    try
                                    {
                                        // An empty <xs:sequence/> has nothing to read and falls
                                        // through to the plain Read below.
                                        if (!(reader.IsEmptyElement))
                                        {
                                            // trEltSequence consumes the whole sequence with
                                            // ReadOuterXml.
                                            trEltSequence(reader, elt);
                                            continue;
                                        }
                                    }
                                    catch (XmlException exc)
                                    {
                                        // A malformed sequence counts one error, and the scan
                                        // continues with Read.
                                        Main.erreurs++;
                                        erreur = "Error trEltSequence " + exc.Message + " at line"
                                        + exc.LineNumber;
                                    }
                                }
                                break;
                            // simpleContent bodies are ignored, so a complexType built on simple
                            // content gets no members.
                            case "xs:simpleContent":
                                break;
                            case "xs:complexContent":
                                if ((reader.IsStartElement()))
                                {
                                    try
                                    {
                                        if (!(reader.IsEmptyElement))
                                        {
                                            // complexContent holds extensions, which mean
                                            // inheritance, and elements; trEltComplexContent
                                            // consumes the whole block.
                                            trEltComplexContent(reader, elt);
                                            continue;
                                        }
                                    }
                                    catch (XmlException exc)
                                    {
                                        Main.erreurs++;
                                        erreur = "Error trEltComplexContent" + exc.Message + " at line"
                                        + exc.LineNumber;
                                    }
                                }
                                break;
                            default:
                                break;
                        }


                        // The loop ends at the xs:complexType end tag or at the end of input. A
                        // self-closing <xs:complexType name="X"/> has no end tag and stops at the
                        // end of input.
                        reader.Read();
                    }
                    while (!((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == "xs:complexType")) && !reader.EOF);


                    break;
                // A simpleType holds annotations and a restriction; the restriction makes the
                // element a datatype or an enumeration.
                case "simpleType":
                    do
                    {
                        value = reader.Name;
                        switch (value)
                        {
                            case "xs:annotation":
                                string anncontent2 = reader.ReadOuterXml();
                                XmlTextReader readera =
                                new XmlTextReader(new StringReader(anncontent2));
                                if (readera.ReadToDescendant("xs:documentation"))
                                {
                                    elt.notes.Add(readera.ReadElementString());
                                    while (readera.ReadToNextSibling("xs:documentation"))
                                    {
                                        elt.notes.Add(readera.ReadElementString());
                                    }
                                }
                                continue;
                            case "xs:restriction":
                                // trEltRestriction consumes the restriction. If the reader then
                                // stands on the simpleType end tag, the type is registered and
                                // returned here, because the Read below would step past the end
                                // tag that the loop test waits for.
                                trEltRestriction(reader, elt);
                                if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name ==
                                "xs:simpleType"))
                                {
                                    if ((elt.type != "") && (!DicDocEltFromXSDlByName.ContainsKey(elt.name)))
                                        DicDocEltFromXSDlByName.Add(elt.name, elt);
                                    return elt;
                                }
                                break;
                            default:
                                break;
                        }
                        reader.Read();
                    }
                    while (!((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == "xs:simpleType")));
                    break;
                default:
                    break;
            }
            // Envelope types, marked by traitmember, are returned without being registered, so no
            // clone is made for the envelope.
            if (elt.type == "enveloppe")
                return elt;

            // A type is stored only when its type is not empty and its name is not already
            // registered.
            if ((elt.type != "") && (!DicDocEltFromXSDlByName.ContainsKey(elt.name)))
                DicDocEltFromXSDlByName.Add(elt.name, elt);
            return elt;


        }




        /// <summary>
        /// creates DocElement from a member line and adds it to the DocElement of parent.
        /// </summary>
        private void traitmember(string dansmember, DocElement elt)
        {
            // Parses one xs:element from a sequence into a DocMember of elt, or records a root
            // type when elt is the envelope.
            try
            {
                XmlDocument docmem = new XmlDocument();
                docmem.LoadXml(dansmember);
                XmlNode mem = docmem.DocumentElement;

                string type = "";
                // Members of the envelope type are not stored. Only the local name of their type
                // goes into rootslist: type="m:Meter" adds "Meter".
                if (elt.name == EnvelopName)
                {
                    foreach (XmlAttribute attr in mem.Attributes)
                    {
                        if (attr.Name == "type")
                        {
                            type = attr.Value;
                            string[] bb = type.Split(':');
                            if (bb.Length > 1)
                            {
                                type = bb[1];
                            }
                            else
                            {
                                type = bb[0];
                            }
                        }
                    }
                    if (!rootslist.Contains(type))
                        rootslist.Add(type);
                    // Marks the owner so that traitdiv does not register it.
                    elt.type = "enveloppe";
                    return;
                }
                /// membre qui n'est pas une envelope ()
                DocMember member = new DocMember();
                // The attributes read are name, sawsdl:modelReference, type, minOccurs and
                // maxOccurs; any other attribute is ignored.
                foreach (XmlAttribute attr in mem.Attributes)
                {
                    string name = attr.Name;
                    switch (name)
                    {
                        case "name":
                            member.name = attr.Value;
                            break;
                        case "sawsdl:modelReference":
                            string[] sav = RDFutilitaires.GetCleanSwsdl(attr.Value);
                            member.sawsdl = RDFutilitaires.GetCleanSwsdl(attr.Value);
                            break;
                        case "type":
                            // The setter removes the prefix, so type="cim:Float" reads back as
                            // "Float".
                            member.type = attr.Value;
                            break;
                        case "minOccurs":
                            member.lowerbound = attr.Value;
                            break;
                        case "maxOccurs":
                            member.upperbound = attr.Value;
                            break;
                        default:
                            break;
                    }
                }
                // member is a new object and DocMember does not override Equals, so it is added
                // here, before its children are read. Changes made to it below still show in
                // elt.members.
                if (!elt.members.Contains(member))
                    elt.members.Add(member);
                // A member without child nodes is complete at this point.
                if (!mem.HasChildNodes)
                {
                    return;
                }

                foreach (XmlNode child in mem.ChildNodes)
                {
                    switch (child.Name)
                    {
                        case "xs:annotation":

                            XmlDocument docments = new XmlDocument();
                            docments.LoadXml(child.OuterXml);
                            XmlElement root = docments.DocumentElement;
                            // Each xs:documentation under the annotation is joined with "\n\r", so
                            // the texts "A" and "B" give "A\n\rB".
                            XmlNodeList nodes = root.GetElementsByTagName("xs:documentation");

                            member.comment = "";
                            foreach (XmlNode Attrpacktype in nodes)
                            {
                                if (member.comment == "")
                                {
                                    member.comment = Attrpacktype.InnerText;
                                }
                                else
                                {
                                    member.comment = member.comment + "\n\r" + Attrpacktype.InnerText;
                                }
                            }
                            break;
                        case "xs:complexType":
                            // Inline types are considered only when the element has no type
                            // attribute.
                            if (member.type == "")
                            {
                                // An inline type whose first child is an xs:attribute named "ref"
                                // is a reference. The "_ref" placeholder is replaced during the
                                // link pass by a class name taken from the sawsdl role.
                                if (child.FirstChild.Name == "xs:attribute")
                                {
                                    
                                    foreach (XmlAttribute attr in child.FirstChild.Attributes)
                                    {
                                        if (attr.Name == "name")
                                        {
                                           if( attr.Value == "ref")
                                            {
                                                member.type = "_ref";   // fait exprés pour subsituer le vrai classname dans le sawsdl au moment de la recherche associations/attributes
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Any other inline complexType becomes an anonymous
                                    // DocElement, and the member takes that element's registered
                                    // name.
                                    DocElement temp = traitAnonymous(child, member, "complexType", elt.name);
                                    member.type = temp.name;
                                }
                            }
                            break;
                        case "xs:simpleType":
                            if (member.type == "")
                            {
                                // traitAnonymous sets member.type itself when it registers the
                                // inline simple type.
                                DocElement temp1 = traitAnonymous(child, member, "simpleType", elt.name);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            catch (Exception exc)
            {
                // Any failure counts one error. A member added before the failure stays in
                // elt.members.
                Main.erreurs++;
                string erreur = "Error  in traitmember for " + elt.name + " " + exc.Message;

                return;
            }

        }
        /// <summary>
        /// traitement des extensions dans les complexContent
        /// les class specialisées dont l'extension correspond à l'heritage 
        /// </summary>
        /// <param name="dansmember"></param>
        /// <param name="elt"></param>
        private void traitextcont(string dansmember, DocElement elt)
        {
            // Turns an xs:extension into a member named "inheritedfrom" of type "inherit" whose
            // _type[0] holds the base class name, then reads the extension's sequence into the
            // same DocElement.
            try
            {
                XmlDocument docmem = new XmlDocument();
                docmem.LoadXml(dansmember);
                XmlNode mem = docmem.DocumentElement;
                XmlNamespaceManager nsmgr = new
               XmlNamespaceManager(docmem.NameTable);
                nsmgr.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
                // A fragment that is not an xs:extension adds nothing.
                if (mem.Name != "xs:extension")
                    return;

                DocMember parentclass = new DocMember();
                // Without a base attribute the member is still added, but its type stays empty, so
                // the link pass creates no generalization for it.
                parentclass.name = "inheritedfrom";
                if (!elt.members.Contains(parentclass))
                    elt.members.Add(parentclass);


                /// on ajoute un DocMember  qui signifie heriter de ...
                /// on recupere le nom de la classe dont on est issu
                foreach (XmlAttribute attr in mem.Attributes)
                {
                    if (attr.Name == "base")
                    {
                        // type must be assigned first: the setter clears _type[0], so the base
                        // name has to be written afterwards. base="cim:Breaker" ends as _type
                        // ["Breaker", "inherit"].
                        parentclass.type = "inherit";
                        string parentn = attr.Value;
                        if (parentn.Contains(":"))
                        {
                            string[] sa = parentn.Split(':');
                            parentclass._type[0] = sa[1];

                        }
                        else
                        {
                            parentclass._type[0] = parentn;
                        }
                        break;
                    }
                }

                // An extension without children adds no members.
                if (!mem.HasChildNodes)
                    return;
                ///recherche des sawsdl dans la balise sequence
                XmlNode seq = mem.SelectSingleNode("xs:sequence", nsmgr);
                // If the extension has children but no xs:sequence, seq is null. The resulting
                // exception is not an XmlException, so it reaches the catch below and counts as
                // one error.
                trEltSequence(seq, elt);
                return;


            }


            catch (Exception exc)
            {

                Main.erreurs++;
                string erreur = "Error  in traitmember for " + elt.name + " " + exc.Message;
                return;

            }

        }

        /// <summary>
        /// traitemember correspond à la creation d'un profelement de type enum
        /// </summary>
        /// <param name="dansmember"></param>
        /// <param name="elt"></param>
        private void traitmemberenum(string dansmember, DocElement elt)
        {
            // Turns one xs:enumeration into a DocMember whose name is the value attribute and
            // whose type is "enumeration".
            try
            {
                XmlTextReader reader = new
                XmlTextReader(new StringReader(dansmember));
                reader.MoveToContent();
                DocMember member = new DocMember();
                member.type = "enumeration";
                while (reader.MoveToNextAttribute())
                {
                    switch (reader.Name)
                    {
                        case "value":
                            member.name = reader.Value;
                            break;
                    }
                }
                reader.MoveToElement();
                // Moves forward to this enumeration's annotation, if it has one. The fragment
                // holds only this enumeration, so no other literal's annotation can be reached.
                while (((reader.NodeType != XmlNodeType.Element) || (reader.Name != "xs:annotation")) && !reader.EOF)
                {
                    reader.Read();
                }
                if (reader.Name == "xs:annotation")
                {
                    string anncontent = reader.ReadOuterXml();
                    XmlTextReader readerbb =
                    new XmlTextReader(new StringReader(anncontent));
                    if (readerbb.ReadToDescendant("xs:documentation"))
                    {
                        // Documentation of a literal is added to the owning type's notes, not to
                        // the member.
                        elt.notes.Add(readerbb.ReadElementString());
                        while (readerbb.ReadToNextSibling("xs:documentation"))
                        {
                            elt.notes.Add(readerbb.ReadElementString());
                        }

                    }
                }
                // The literal is added whether or not it has an annotation.
                elt.members.Add(member);
            }
            catch (Exception exc)
            {
                Main.erreurs++;
                writelog("Error pb in traitmemberenum ..." + exc.Message);
            }

        }

        /// <summary>
        /// Creates a package under topack named after frompack, copying its notes, element
        /// properties, tagged values and constraints. If the source has no tag named by
        /// GetIBOTagValue, one holding frompack's GUID is added. Errors are counted, and newp is
        /// returned even if it is null or only partly filled.
        /// </summary>
        private EA.Package CreProfpack(EA.Package frompack, EA.Package topack)
        {
            Package newp = null;
            try
            {
                newp = (EA.Package)topack.Packages.AddNew(frompack.Name, "Package");
                // In the EA API an item created by AddNew is saved by Update, and Refresh makes
                // the collection show it; every copy helper below follows this pattern.
                newp.Update();
                topack.Packages.Refresh();
                //--------- on recopie toutes les info du package----------
                newp.Name = frompack.Name;

                newp.Notes = frompack.Notes;
                Element element = newp.Element;
                Element felt = frompack.Element;
                element.Stereotype = felt.Stereotype;
                element.Multiplicity = felt.Multiplicity;
                element.Tag = felt.Tag;

                element.Abstract = felt.Abstract;

                element.IsActive = felt.IsActive;

                element.Type = felt.Type;
                element.Subtype = felt.Subtype;
                element.Status = felt.Status;
                bool tgvIBO = false;
                foreach (TaggedValue tgv in felt.TaggedValues)
                {
                    if (tgv.Name == CD.GetIBOTagValue()) { tgvIBO = true; }
                    CopyTaggedValue(tgv, element);
                }
                // The IBO tag value is the GUID of the source element, which ties the copy to its
                // origin.
                if (!tgvIBO)
                {
                    //---- on cree ce tag pour faire remonter les references au package d'Isbasedon
                    TaggedValue ntgv = (TaggedValue)element.TaggedValues.AddNew(CD.GetIBOTagValue(), felt.ElementGUID);
                    ntgv.Update();
                    element.TaggedValues.Refresh();
                    element.Update();

                }
                foreach (Constraint constr in felt.Constraints)
                {
                    CopyConstraint(constr, element);
                }

                topack.Update();
                element.Update();

            }
            catch (Exception exc)
            {
                Main.erreurs++;
                writelog("Error in CreProfpack ... " + exc.Message);
            }
            return newp;
        }

        /// <summary>
        /// Copies the name, value and notes of a tagged value onto a new tag of toel.
        /// </summary>
        private void CopyTaggedValue(TaggedValue fromtag, Element toel)
        {
            TaggedValue newtgv = (TaggedValue)toel.TaggedValues.AddNew(fromtag.Name, fromtag.Value);
            newtgv.Update();
            toel.TaggedValues.Refresh();
            newtgv.Name = fromtag.Name;
            newtgv.Value = fromtag.Value;
            newtgv.Notes = fromtag.Notes;
            newtgv.Update();
        }

        /// <summary>
        /// Copies the name, type and notes of a constraint onto a new constraint of toel and
        /// returns that constraint.
        /// </summary>
        private Constraint CopyConstraint(Constraint fromconst, Element toel)
        {
            Constraint newconst = (Constraint)toel.Constraints.AddNew(fromconst.Name, fromconst.Type);
            newconst.Update();
            toel.Constraints.Refresh();
            newconst.Name = fromconst.Name;
            newconst.Type = fromconst.Type;
            newconst.Notes = fromconst.Notes;
            newconst.Update();
            return newconst;
        }


        /// <summary>
        /// Clones the CIM class fromel into topack under the XSD name, keeping only the attributes
        /// the XSD lists. Returns null when the CIM type itself can be used.
        /// </summary>
        private Element CreProfElem(Element fromel, Package topack, DocElement del)
        {
            string text = del.name;
            if (text == "EquipmentFault")
            {
                text = del.name;
            }
            // isTypeLikeParent also sets del.type, which the link pass depends on. A matching
            // enum, datatype, compound or primitive that is not inline is reused instead of
            // cloned.
            if (isTypeLikeParent(fromel, del) && (!del.anonymous))
            {
                // Only the first reuse of each CIM name records its element ID for majIdentifiers.
                if (!profidentifiers.ContainsKey(fromel.Name))
                {
                    profidentifiers.Add(fromel.Name, fromel.ElementID);
                }

                return null;
            }
            text = fromel.ObjectType.ToString();
            // The clone is created with the CIM name and type, then renamed to the XSD name. For
            // inline types that name carries the owner prefix, as in "Meter_Reading".
            Element newel = (Element)topack.Elements.AddNew(fromel.Name, fromel.Type);
            topack.Elements.Refresh();
            ////------- les info passées au element EA concernent la version simplifiee issue de l'XSD
            ////---------  et pas du cim d'origine ---------------

            newel.Name = del.name;

            newel.Stereotype = fromel.Stereotype;
            newel.StereotypeEx = fromel.StereotypeEx;
            // Inline clones keep the CIM stereotypes and get the inline stereotype appended after
            // a comma.
            if (del.anonymous)
            {
                newel.StereotypeEx = fromel.StereotypeEx + "," + CD.GetInlineStereotype();
            }

            // Each documentation entry is appended followed by "\n\r".
            foreach (string ss in del.notes)
            {
                newel.Notes = newel.Notes + ss + "\n\r";
            }
            newel.Multiplicity = fromel.Multiplicity;
            newel.Tag = fromel.Tag;

            newel.Abstract = fromel.Abstract;
            // Union placeholders are forced to abstract, overriding the copied flag.
            if (del.abstrait)   //cest a dire que c'est une union (il est interdit de creer de vraies instances de union
                newel.Abstract = "1";
            newel.IsActive = fromel.IsActive;  

            // Types named by envelope members are marked active whatever the CIM flag says.
            if (rootslist.Contains(newel.Name))  //specific for compatibility with WG14
                newel.IsActive = true;
            newel.Subtype = fromel.Subtype;
            newel.Status = fromel.Status;
            text = newel.IsActive.ToString();
            newel.Update();
            text = newel.Stereotype;
            if (fromel.Stereotype == "Enumeration" || fromel.Stereotype == "enumeration")
            {
                text = newel.Stereotype;
            }
            string erreur;
            erreur = "CreatEL from " +
            Repo.GetPackageByID(fromel.PackageID).Name + "::" + fromel.Name +
            "  " +
            Repo.GetPackageByID(newel.PackageID).Name + "::" + newel.Name;
            erreur = "fromel StereotypeEx " + fromel.StereotypeEx + " newel stereotypeEx  " + newel.StereotypeEx;

            erreur = "fromguid=" + fromel.ElementGUID + " toid=" + newel.ElementID;

            /// copie des attributs 
            bool valueexists = false;
            // Iterates AttributesEx, which in the EA API includes inherited attributes, so a
            // member declared on a CIM superclass is also copied onto the clone.
            foreach (Attribute fromat in fromel.AttributesEx)
            {
                DocMember dm = new DocMember();

                // valueexists records whether the CIM class or one of its ancestors has an
                // attribute named value. When none does, a datatype clone of a CIMDatatype class
                // is passed to CreAttributeValue after this loop.
                if (fromat.Name == "value") valueexists = true;

                // Only CIM attributes that the XSD lists as members are copied; an XSD member with
                // no CIM attribute of the same name produces nothing here.
                dm = del.IsMember(fromat.Name);
                if (dm != null)
                {
                    CreAttribute(fromat, newel, dm);
                }

            }
            //**** attention il faut rajouter l'attribut dont le nom est value dans le cas ou les element est un Datatype !!!!
            // car c'est un héritage fantome
            if (fromel.StereotypeEx.Contains("CIMDatatype") && (del.type =="datatype") && (!valueexists))
                CreAttributeValue(fromel, newel);

            //---- copie des TaggedValuesElements ---
            bool tgvIBO = false;
            // The clone gets copies of all CIM tagged values. If none of them has the name given
            // by GetIBOTagValue, a new tag with that name holding the CIM element's GUID is added.
            foreach (TaggedValue teltgv in fromel.TaggedValues)
            {
                if (teltgv.Name == CD.GetIBOTagValue()) { tgvIBO = true; }
                CopyTaggedValue(teltgv, newel);
            }
            if (!tgvIBO)
            {
                TaggedValue ntgv = (TaggedValue)newel.TaggedValues.AddNew(CD.GetIBOTagValue(), fromel.ElementGUID);
                ntgv.Update();
                newel.TaggedValues.Refresh();
                text = newel.Stereotype;
                newel.Update();
                text = newel.Stereotype;

            }



            //----------- copie des constraints d'Elements-----------------
            foreach (Constraint constr in fromel.Constraints)
            {
                // Constraints are copied unchanged.
                CopyConstraint(constr, newel);
            }


            return newel;
        }
        /// <summary>
        /// Copies a CIM attribute onto elt. Its type, notes and bounds come from the XSD member;
        /// its position, const flag, default, stereotype and precision come from the CIM attribute.
        /// </summary>
        private Attribute CreAttribute(Attribute fromat, Element elt, DocMember demb)
        {
            string erreur = elt.Name;
            if (demb.name == "value")
            {
                erreur = elt.Name;
            }
            Attribute newatt = (Attribute)elt.Attributes.AddNew(fromat.Name, fromat.Type);

            newatt.Update();
            elt.Attributes.Refresh();
            //-------les info passées au attributes concernent la version simplifiee
            //------deduite de l'xsd non du cim d'origine
            newatt.Name = fromat.Name;

            // XSD primitives are mapped back to CIM names, so member type "float" becomes "Float".
            // Other names, such as the name of a datatype clone, are kept.
            if (xmltocim.ContainsKey(demb.type))
            {

                newatt.Type = xmltocim[demb.type];
            }
            else
            {
                newatt.Type = demb.type;
            }
            newatt.Notes = demb.comment;
            // The bounds are the raw minOccurs and maxOccurs text, and are null when the XSD
            // leaves them out.
            newatt.LowerBound = demb.lowerbound;
            newatt.UpperBound = demb.upperbound;

            newatt.Pos = fromat.Pos;
            newatt.IsConst = fromat.IsConst;
            newatt.Default = fromat.Default;
            newatt.Stereotype = fromat.Stereotype;
            newatt.Precision = fromat.Precision;
            bool tgvIBO = false;
            newatt.Update();
            //------ copie des Taggedvalue sur les attributes ----------
            foreach (AttributeTag fromatgv in fromat.TaggedValues)
            {
                // A CIM IBO tag is copied as it is; when there is none, a new one holding the CIM
                // attribute's GUID is added.
                if (fromatgv.Name == CD.GetIBOTagValue()) { tgvIBO = true; }
                CopyAtTaggedValue(fromatgv, newatt);

            }
            if (!tgvIBO)
            {
                AttributeTag ntgv = (AttributeTag)(newatt.TaggedValues.AddNew(CD.GetIBOTagValue(), fromat.AttributeGUID));
                ntgv.Update();
                newatt.TaggedValues.Refresh();
                newatt.Update();

            }

            erreur = "";
            //---- copy des AttributesConstraint -----------
            foreach (AttributeConstraint fromconst in fromat.Constraints)
            {
                // For a float-typed CIM attribute, an existing INV constraint named "precision"
                // with notes "choice=simple" or "choice=double" sets erreur. That stops the block
                // below from adding a second precision constraint.
                if (fromat.Type == CD.GetFloatType())
                {
                    if (fromconst.Type == "INV")
                    {
                        if (fromconst.Name == "precision")
                        {
                            if (fromconst.Notes == "choice=simple")
                                erreur = "simple";

                            if (fromconst.Notes == "choice=double")
                                erreur = "double";
                        }
                    }
                }
                CopyAtConstraint(fromconst, newatt);
            }
            // When no precision constraint exists, the XSD type decides: a CIM float attribute
            // declared xs:double gets a "precision" constraint with notes "choice=double", and one
            // declared xs:float gets "choice=simple".
            if (fromat.Type == CD.GetFloatType())
            {
                //----- creer les facettes precision associées au float pour dire que cest un float pur ou un double -------
                if (erreur == "")
                {

                    if (demb.type == "float")
                    {
                        erreur = "float";
                        CrePrecisionConst(newatt, erreur);
                    }
                    if (demb.type == "double")
                    {
                        CrePrecisionConst(newatt, "double");
                    }

                }

            }
            // Each facet recorded by trEltRestriction becomes an OCL constraint.
            foreach (string s in demb.facets.Keys)
            {
                CreFacetConst(newatt, s, demb.facets[s]);
            }

            return newatt;
        }

        /// <summary>
        /// Copies the CIM datatype's own value attribute onto elt, with its CIM type and bounds
        /// unchanged. Returns null when fromel lacks the CIMDatatype stereotype or has no own
        /// attribute named value.
        /// </summary>
        private Attribute CreAttributeValue(Element fromel, Element elt)
        { //--------- fabrication de l'attribut value de Data types principalement----------
            Attribute val = null;
            Attribute newat = null;
            if (!fromel.StereotypeEx.Contains("CIMDatatype"))
                return val;
            // Only the class's own attributes are searched here, unlike the AttributesEx scan in
            // CreProfElem.
            foreach (Attribute attr in fromel.Attributes)
            {
                if (attr.Name == "value")
                {
                    val = attr;
                    break;
                }
            }
            if (val == null)
                return newat;

           
            newat = (Attribute)elt.Attributes.AddNew(val.Name, val.Type);

            newat.Update();
            elt.Attributes.Refresh();
            newat.Name = val.Name;

            newat.Type = val.Type;   // type de l'element dans information
            newat.Notes = val.Notes;
            newat.LowerBound = val.LowerBound;
            newat.UpperBound = val.UpperBound;
            newat.Pos = val.Pos;
            newat.IsConst = val.IsConst;
            newat.Default = val.Default;  
            newat.Type = val.Type;
            newat.Stereotype = val.Stereotype;
            newat.Precision = val.Precision;


            newat.Update();
            bool tgvIBO = false;
            //------ copie des Taggedvalue sur les attributes ----------
            foreach (AttributeTag tgv in val.TaggedValues)
            {
                if (tgv.Name == CD.GetIBOTagValue()) { tgvIBO = true; }
                CopyAtTaggedValue(tgv, newat);

            }
            // Tags are handled as in CreAttribute: copies of the CIM tags, plus an IBO tag with
            // the CIM attribute's GUID when none is present.
            if (!tgvIBO)
            {
                AttributeTag ntgv = (AttributeTag)(newat.TaggedValues.AddNew(CD.GetIBOTagValue(), val.AttributeGUID));
                ntgv.Update();
                newat.TaggedValues.Refresh();
                newat.Update();

            }


            //---- copy des AttributesConstraint -----------
            foreach (AttributeConstraint constr in val.Constraints)
            {
                CopyAtConstraint(constr, newat);
            }
            

            return newat;
        }

        /// <summary>
        /// Copies the name, value and notes of an attribute tagged value onto newat.
        /// </summary>
        private void CopyAtTaggedValue(AttributeTag fromatgv, Attribute newat)
        {

            AttributeTag newatgv = (AttributeTag)(newat.TaggedValues.AddNew(fromatgv.Name, fromatgv.Value));
            newatgv.Update();
            newat.TaggedValues.Refresh();
            newatgv.Name = fromatgv.Name;
            newatgv.Value = fromatgv.Value;
            newatgv.Notes = fromatgv.Notes;
            newatgv.Update();
        }

        /// <summary>
        /// Copies the name, type and notes of an attribute constraint and returns the copy.
        /// </summary>
        private AttributeConstraint CopyAtConstraint(AttributeConstraint fromatconst, Attribute newat)
        {
            AttributeConstraint newatconst = (AttributeConstraint)newat.Constraints.AddNew(fromatconst.Name, fromatconst.Type);
            newatconst.Update();
            newat.Constraints.Refresh();
            newatconst.Name = fromatconst.Name;
            newatconst.Type = fromatconst.Type;
            newatconst.Notes = fromatconst.Notes;
            newatconst.Update();
            return newatconst;
        }
        /// <summary>
        /// Copies the CIM connector with ID kvp.Key as a connector between the clones profel and
        /// proftoel. fromel is the CIM original of profel. The copy keeps the CIM orientation, and
        /// the member's role, multiplicity and comment are applied to the end at proftoel.
        /// </summary>
        private Connector creLink(Element fromel, Element profel, Element proftoel, DocMember del, KeyValuePair<long, string> kvp)
        {

            string text = del.name;
            string erreur = "";
            Connector newconnector = null;
            erreur = " -----  crelink   --- ";
            erreur = "del name=" + del.name + " del.type=" + del.type;
            erreur = " fromel=" + fromel.Name + "guid=" + fromel.ElementGUID + "id=" + fromel.ElementID;

            erreur = " toel=" + profel.Name + "guid=" + profel.ElementGUID + "id=" + profel.ElementID;
            erreur = " proftoel=" + proftoel.Name + "guid=" + proftoel.ElementGUID + "id=" + proftoel.ElementID;
            erreur = " kvp=" + kvp.Key.ToString() + "," + kvp.Value;
            try
            {
                // The CIM connector serves as the template; only its ends are rewired to the
                // profile clones.
                Connector referencecon = Repo.GetConnectorByID((int)kvp.Key); // je prends la definition dans le CIM ,l'autre element il faut le reconfigurer

                erreur = "createCon between " + Repo.GetPackageByID(profel.PackageID).Name + "::" + profel.Name +
                  " , " + Repo.GetPackageByID(proftoel.PackageID).Name + "::" + proftoel.Name;

                Connector NewCon = null;
                NewCon = (EA.Connector)profel.Connectors.AddNew("", referencecon.Type);

                bool inverse = false;
                // If the CIM connector's client is fromel, the copy keeps that orientation with
                // profel as client. Any other client swaps the ends and sets inverse, which means
                // the target is at the client end.
                if (referencecon.ClientID == fromel.ElementID) // pas changé dans le profil
                {
                    NewCon.ClientID = profel.ElementID;
                    NewCon.SupplierID = proftoel.ElementID;
                }
                else
                {
                    NewCon.SupplierID = profel.ElementID;
                    NewCon.ClientID = proftoel.ElementID;
                    inverse = true;
                }
                // Both ends are set before the first Update, so the connector is saved with both
                // element IDs.
                NewCon.Update();
                profel.Connectors.Refresh();




                // Copies the presentation and semantic properties of the CIM connector.
                NewCon.Alias = referencecon.Alias;
                NewCon.Direction = referencecon.Direction;
                NewCon.EventFlags = referencecon.EventFlags;
                NewCon.Name = referencecon.Name;
                NewCon.Notes = referencecon.Notes;
                NewCon.Color = referencecon.Color;
                NewCon.Stereotype = referencecon.Stereotype;
                NewCon.IsLeaf = referencecon.IsLeaf;
                NewCon.IsRoot = referencecon.IsRoot;
                NewCon.IsSpec = referencecon.IsSpec;
                NewCon.StyleEx = referencecon.StyleEx;
                NewCon.Subtype = referencecon.Subtype;
                NewCon.Type = referencecon.Type;
                NewCon.VirtualInheritance = referencecon.VirtualInheritance;
                NewCon.Width = referencecon.Width;
                NewCon.Update();



                //--------------des Connectortags references  -----------------
                foreach (ConnectorTag tgv in referencecon.TaggedValues)
                {
                    // Tags are copied before the IBO tag is added, so a copied IBO tag and the new
                    // one can exist side by side.
                    CopyConTgv(tgv, NewCon);
                }


                //----------ATTENTION creation d un tag IBO permettant dans les opération RDFIBO et genereIBOMetadata ----
                //------- de subsituer le connector metadata equivalent dans la copie il faut conserver ------
                //------ la source dans le tag ---------
                ConnectorTag newtgv = (ConnectorTag)(NewCon.TaggedValues.AddNew(CD.GetIBOTagValue(), referencecon.ConnectorGUID));
                // The new IBO tag holds the GUID of the CIM connector.
                newtgv.Update();
                NewCon.TaggedValues.Refresh();
                newtgv.Value = referencecon.ConnectorGUID;

                // If the CIM connector was already copied, for example through another member, the
                // first copy's ID is kept and one error is counted.
                if (!dicParentSonID.ContainsKey(referencecon.ConnectorGUID))
                {
                    dicParentSonID.Add(referencecon.ConnectorGUID, NewCon.ConnectorID);
                }
                else
                {
                    Main.erreurs++;
                    erreur = "Warning while creating a nen connector from " + referencecon.ConnectorGUID +
                      " it seems that a son has already been created, probably through inheritance";
                }


                //--------------des constraints du connector -----------------
                foreach (ConnectorConstraint fromconst in referencecon.Constraints)
                {
                    // Connector constraints are copied unchanged.
                    CopyConConst(fromconst, NewCon);

                }


                //------------les extremites des liens ------------------
                if (inverse)
                {
                    // The member's data goes to the target end, which is the client end when
                    // inverse is set and the supplier end otherwise; the other end is copied as it
                    // is.
                    CopyEnd(referencecon.ClientEnd, NewCon.ClientEnd, del);
                    CopyEnd(referencecon.SupplierEnd, NewCon.SupplierEnd, null);
                }
                else
                {
                    CopyEnd(referencecon.ClientEnd, NewCon.ClientEnd, null);
                    CopyEnd(referencecon.SupplierEnd, NewCon.SupplierEnd, del);
                }


                // The end that carries the member's role is the target, and the opposite end loses
                // its role and cardinality. With NavigationEnabled checked in the configuration,
                // the target end becomes navigable; otherwise the opposite end gets aggregation 1.
                if (del.name == NewCon.ClientEnd.Role)
                {
                    NewCon.SupplierEnd.Role = "";

                    if (XMLP.GetXmlValueConfig("NavigationEnabled") == "Checked")
                    {
                        NewCon.ClientEnd.Navigable = "Navigable";
                        NewCon.ClientEnd.Update();
                    }
                    else
                    {
                        NewCon.SupplierEnd.Aggregation = 1;
                    }
                    NewCon.SupplierEnd.Cardinality = "";
                    NewCon.SupplierEnd.Update();
                }

                else
                {

                    // The same handling, mirrored, for the case where the supplier end carries the
                    // role.
                    if (del.name == NewCon.SupplierEnd.Role)
                    {
                        NewCon.ClientEnd.Role = "";
                        if (XMLP.GetXmlValueConfig("NavigationEnabled") == "Checked")
                        {
                            NewCon.SupplierEnd.Navigable = "Navigable";
                            NewCon.SupplierEnd.Update();
                        }
                        else
                        {
                            NewCon.ClientEnd.Aggregation = 1;
                        }
                        NewCon.ClientEnd.Cardinality = "";
                        NewCon.ClientEnd.Update();
                    }
                }








            }
            catch (Exception)
            {
                Main.erreurs++;
            }
            return newconnector;
        }
        /// <summary>
        /// Creates a generalization from clone profel to the clone named by the extension base.
        /// This happens only when that clone's CIM original is the direct CIM supertype of fromel
        /// or one of that supertype's ancestors.
        /// </summary>
        private Connector creInherintlink(Element fromel, Element profel, DocMember demb, DocElement del)
        {

            string text = del.name;
            string erreur = "";
            Connector newconnector = null;
            erreur = " -----  crelink   --- ";
            erreur = "demb name=" + demb.name + " demb.type=" + demb._type[0] + "," + demb._type[1];
            erreur = " fromel=" + fromel.Name + "guid=" + fromel.ElementGUID + "id=" + fromel.ElementID;


            Element cimparentel = null;
            Element profparentel = null;
            bool parentfound = false;
            try
            {
                // Only generalizations in which fromel is the child are considered.
                foreach (Connector con in fromel.Connectors)
                {
                    if (con.Type == "Generalization")
                    {
                        if (fromel.ElementID == con.ClientID)
                        {
                            cimparentel = Repo.GetElementByID(con.SupplierID);
                            // The base class clone must exist under that name; if it does not, one
                            // error is counted for this supertype.
                            if (dicProfElemByName.ContainsKey(demb._type[0]))
                            {
                                text = RDFutilitaires.getParentGuid(dicProfElemByName[demb._type[0]]);

                                erreur = Repo.GetPackageByID(cimparentel.PackageID) + "::" + cimparentel.Name;

                                Dictionary<long, EA.Element> lp = new Dictionary<long, Element>();
                                // lp collects the CIM ancestors of the supertype. The supertype
                                // itself is added if it is missing, so a base equal to the direct
                                // parent also matches.
                                RDFutilitaires.getInheritanceEltById(Repo, cimparentel, lp);
                                if (!lp.ContainsKey(cimparentel.ElementID))
                                    lp.Add(cimparentel.ElementID, cimparentel);
                                profparentel = dicProfElemByName[demb._type[0]];   // cet element dans le profile est soit derivé soit identique
                                //a Data ou a CIM ou au parent dans le profil de l'element parent du DocElement en cours

                                string profparentguid = RDFutilitaires.getParentGuid(profparentel);
                                // Example: CIM Breaker specialises Switch, which specialises
                                // Equipment. An XSD Breaker that extends Equipment finds
                                // Equipment's GUID in lp, so the Breaker clone is linked to the
                                // Equipment clone.
                                foreach (EA.Element ele in lp.Values)
                                {
                                    if (ele.ElementGUID == profparentguid)
                                    {
                                        parentfound = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                Main.erreurs++;
                                erreur = "Error while creating inheritage for class " + del.name;
                            }

                        }
                    }
                    if (parentfound)
                        break;
                }
                // Without a match, no connector is created.
                if (!parentfound)
                    return newconnector;
                //-------------------- creation du genralisation entre les elements du profiles cible----------
                Connector generalizationcon = null;
                // The new generalization gets no IBO tag and no copied properties.
                generalizationcon = (Connector)profel.Connectors.AddNew("", "Generalization");
                generalizationcon.ClientID = profel.ElementID;
                generalizationcon.SupplierID = profparentel.ElementID;
                generalizationcon.Update();
                profel.Connectors.Refresh();
            }
            catch (Exception)
            {
                Main.erreurs++;
            }
            return newconnector;
        }

        /// <summary>
        /// Copies the name, type and notes of a connector constraint and returns the copy.
        /// </summary>
        private ConnectorConstraint CopyConConst(ConnectorConstraint fromconst, Connector newcon)
        {
            ConnectorConstraint newconconst = (ConnectorConstraint)newcon.Constraints.AddNew(fromconst.Name, fromconst.Type);
            newconconst.Update();
            newcon.Constraints.Refresh();
            newconconst.Name = fromconst.Name;
            newconconst.Type = fromconst.Type;
            newconconst.Notes = fromconst.Notes;
            newconconst.Update();
            return newconconst;
        }

        /// <summary>
        /// Copies every property of a connector end. For the target end it then replaces the
        /// cardinality, role and role note with the XSD member's values.
        /// </summary>
        private void CopyEnd(ConnectorEnd fromend, ConnectorEnd toend, DocMember demb)
        {
            toend.Aggregation = fromend.Aggregation;
            toend.Navigable = fromend.Navigable;
            toend.Alias = fromend.Alias;
            toend.AllowDuplicates = fromend.AllowDuplicates;
            toend.Cardinality = fromend.Cardinality;
            if (demb != null)
            {
                // minOccurs 1 with maxOccurs "unbounded" gives "1..*", and 0 with 1 gives "0..1".
                // A missing minOccurs is null and adds no text, so maxOccurs 5 alone gives "..5".
                if ((demb.upperbound == "*") || (demb.upperbound == "unbounded"))
                {
                    toend.Cardinality = demb.lowerbound + "..*";
                }
                else
                {
                    toend.Cardinality = demb.lowerbound + ".." + demb.upperbound;
                }

            }

            toend.Constraint = fromend.Constraint;
            toend.Containment = fromend.Containment;
            toend.Derived = fromend.Derived;
            toend.DerivedUnion = fromend.DerivedUnion;
            toend.IsChangeable = fromend.IsChangeable;
            toend.IsNavigable = fromend.IsNavigable;
            toend.Navigable = fromend.Navigable;
            toend.Ordering = fromend.Ordering;
            toend.OwnedByClassifier = fromend.OwnedByClassifier;
            toend.Qualifier = fromend.Qualifier;
            toend.Role = fromend.Role;
            toend.RoleNote = fromend.RoleNote;
            toend.RoleType = fromend.RoleType;
            toend.Stereotype = fromend.Stereotype;
            toend.Visibility = fromend.Visibility;
            foreach (RoleTag TR in fromend.TaggedValues)
            {
                // Role tags are copied before the role is overwritten.
                CopyRolTag(TR, toend);
            }
            if (demb != null)
            {
                // The role and its note come from the XSD member, so a role named differently in
                // the XSD replaces the CIM role.
                toend.Role = demb.name;
                toend.RoleNote = demb.comment;
                // Reference members get Reference containment and the ByRef stereotype, which is
                // appended after a comma when the end already has other stereotypes.
                if (demb.type == "_ref")
                {
                    toend.Containment = "Reference";
                    if (toend.StereotypeEx != "")
                    {
                        toend.StereotypeEx = toend.StereotypeEx + ",ByRef";
                    }
                    else
                    {
                        toend.Stereotype = "ByRef";
                    }

                }
            }
            // A single Update saves all the changes made to the end.
            toend.Update();
        }
        /// <summary>
        /// Copies the tag, value and base class of a role tag onto a new tag of conend.
        /// </summary>
        private void CopyRolTag(RoleTag rtag, ConnectorEnd conend)
        {
            RoleTag ntgv = (RoleTag)conend.TaggedValues.AddNew(rtag.Tag, rtag.Value);
            ntgv.Update();
            conend.TaggedValues.Refresh();
            conend.Update();
            ntgv.BaseClass = rtag.BaseClass;
            ntgv.Tag = rtag.Tag;
            ntgv.Value = rtag.Value;
        }


        /// <summary>
        /// Copies the name and notes of a connector tag; the value is passed to AddNew.
        /// </summary>
        private ConnectorTag CopyConTgv(ConnectorTag fromcontgv, Connector newcon)
        {
            ConnectorTag newcontgv = (ConnectorTag)(newcon.TaggedValues.AddNew(fromcontgv.Name, fromcontgv.Value));
            newcontgv.Update();
            newcon.TaggedValues.Refresh();
            newcontgv.Name = fromcontgv.Name;
            newcontgv.Notes = fromcontgv.Notes;
            return newcontgv;
        }


        /// <summary>
        /// Appends to resultList every named element of the given type found in package and its
        /// subpackages, skipping IDs already in resultidlist, and returns resultList. Errors are
        /// counted and shown through writelog.
        /// </summary>
        public List<Element> getTypedElements(Package package, List<Element> resultList, List<long> resultidlist, string type)
        {
            try
            {
                foreach (Element el in package.Elements)
                {
                    // Unnamed elements are skipped whatever their type.
                    if (el.Name == "")
                        continue;
                    if (el.Type == type)
                    {
                        if ((!resultidlist.Contains(el.ElementID))
                            && (!resultList.Contains(el)))
                        {
                            resultList.Add(el);
                            resultidlist.Add(el.ElementID);
                        }

                        string text = "======   GetTypedList element=" + el.Name;
                    }


                }
                foreach (Package pack in package.Packages)
                {
                    // The recursion shares both lists, so duplicates are excluded across the whole
                    // tree.
                    getTypedElements(pack, resultList, resultidlist, type);
                }
            }
            catch (Exception exc)
            {
                Main.erreurs++;
                writelog("Error pb in getTypedElement ... " + exc.Message);
            }
            return resultList;
        }
        /// <summary>
        /// Places on diag every element of the diagram's package that has none of the given
        /// stereotypes, then lays the diagram out automatically.
        /// </summary>
        private void DiagPopulate(EA.Repository repo, EA.Diagram diag,
          List<string> stereos)
        {
            EA.Package package = repo.GetPackageByID(diag.PackageID);
            // ShowPackageContents is set and saved before any objects are added.
            diag.ShowPackageContents = true;
            diag.Update();
            repo.ReloadDiagram(diag.DiagramID);
            repo.OpenDiagram(diag.DiagramID);
            repo.ActivateDiagram(diag.DiagramID);
            EA.DiagramObject dObj;
            int i = 0;
            foreach (EA.Element element in package.Elements)
            {
                bool p = true;

                foreach (string s in stereos)
                {
                    // Having any one of the listed stereotypes excludes the element.
                    if (element.StereotypeEx.Contains(s))
                    {
                        p = false;
                        break;
                    }
                }
                if (p)
                {
                    string g = "l=" + (200 + i).ToString() + "r=" + (300 + i).ToString();
                    g = g + "t=" + (200 + i).ToString() + "b=" + (300 + i).ToString();
                    // Every object starts in the same rectangle; the LayoutDiagramEx call below
                    // arranges them.
                    dObj = (EA.DiagramObject)diag.DiagramObjects.AddNew("l=200;r=300;t=200;b=300;", "");
                    i += 300;
                    dObj.ElementID = element.ElementID;
                    dObj.Update();
                    diag.DiagramObjects.Refresh();
                    string text = " positions par defaut du diagramme pour " + element.Name;

                }
            }

            short HORIDIR_LEFT_RIGHT = 4;
            int mw = 20;
            int mh = 20;
            bool recurse = true;
            int GRAPH_VERTICAL = 1409351680;
            project = repo.GetProjectInterface();
            // LayoutDiagramEx rearranges the diagram with the values defined just above; its
            // result and the diagram's last error are read back afterwards.
            bool bool1 = project.LayoutDiagramEx(
                                      diag.DiagramGUID,
                                      GRAPH_VERTICAL,
                                      HORIDIR_LEFT_RIGHT,
                                      mw, mh, recurse);
            bool1 = diag.Update();
            string text1 = diag.GetLastError();
            repo.RefreshOpenDiagrams(false);

        }


        /// <summary>
        /// Creates a class diagram named after the package, holding every clone in dicprofelems in
        /// dictionary order, then lays it out. Reused CIM types are not in the dictionary, so they
        /// are not shown.
        /// </summary>
        private EA.Diagram CreDiag(EA.Repository repo, EA.Package profilepack,
          Dictionary<string, EA.Element> dicprofelems)
        {
            EA.Diagram diag = (EA.Diagram)profilepack.Diagrams.AddNew(profilepack.Name, "Class");
            diag.Update();
            profilepack.Diagrams.Refresh();






            // Diagrams are saved and reloaded before any objects are added.
            repo.SaveAllDiagrams();
            diag.Name = profilepack.Name;
            repo.ReloadDiagram(diag.DiagramID);
            repo.RefreshOpenDiagrams(false);
            repo.SaveAllDiagrams();
            diag.ShowPackageContents = true;





            EA.DiagramObject dObj;
            int i = 0;
            // Each object starts in the same rectangle and is tied to its element by ElementID;
            // the layout call below then spreads the objects out.
            foreach (EA.Element element in dicprofelems.Values)
            {
                string g = "l=" + (200 + i).ToString() + "r=" + (300 + i).ToString();
                g = g + "t=" + (200 + i).ToString() + "b=" + (300 + i).ToString();
                dObj = (EA.DiagramObject)diag.DiagramObjects.AddNew("l=200;r=300;t=200;b=300;", "");

                i += 300;
                dObj.ElementID = element.ElementID;
                if (conguid != "")
                {
                    Connector temp = Repo.GetConnectorByGuid(conguid);
                }
                dObj.Update();
                if (conguid != "")
                {
                    Connector temp = Repo.GetConnectorByGuid(conguid);
                }
                dObj.Update();
                diag.DiagramObjects.Refresh();



                string text = " positions par defaut du diagramme pour " + element.Name;
                if (conguid != "")
                {
                    Connector temp = Repo.GetConnectorByGuid(conguid);
                }

            }
            if (conguid != "")
            {
                Connector temp = Repo.GetConnectorByGuid(conguid);
            }


            short HORIDIR_LEFT_RIGHT = 4;
            int mw = 20;
            int mh = 20;
            bool recurse = true;
            int GRAPH_HIERARCHICALTREE_LEFT_RIGHT = 1409417216;
            project = repo.GetProjectInterface();
            // The hierarchical layout runs once, after all objects have been added.
            bool bool1 = project.LayoutDiagramEx(
                                      diag.DiagramGUID,
                                      GRAPH_HIERARCHICALTREE_LEFT_RIGHT,
                                      HORIDIR_LEFT_RIGHT,
                                      mw, mh, recurse);
            diag.Update();
            if (conguid != "")
            {
                Connector temp = Repo.GetConnectorByGuid(conguid);
            }

            string text1 = diag.GetLastError();


            profilepack.Update();
            return diag;
        }

        /// <summary>
        /// determines if element fromel (CIM)can be a prent of {del} therefore it checks 
        /// - if it is an enum
        /// - if it is a datatype coherent with the elesments of del.
        /// - if it is a compound coherent with the elements of del
        /// </summary>
        /// <param name="fromel"></param>
        /// <param name="del"></param>
        /// <returns></returns>
        public static bool isTypeLikeParent(EA.Element fromel, DocElement del)
        {
            // Decides whether the CIM class fromel can stand in for del unchanged, and records the
            // CIM kind in del.type.
            bool response = false;
            try
            {
                string type = "class";

                ///----- il faut voir si l'élément parent est un enum, un datatype ou un compound ou une class
                del.type = "class";
                // Later tests override earlier ones, so a class with several of these stereotypes
                // is classified by the last match in the order datatype, enum, compound,
                // primitive.
                if (fromel.StereotypeEx.Contains(CD.GetDatatypeStereotype()))
                {
                    type = "datatype";
                    del.type = "datatype";
                }
                if (fromel.StereotypeEx.Contains(CD.GetEnumStereotype()))
                {
                    type = "enum";
                    del.type = "enum";
                }
                if (fromel.StereotypeEx.Contains(CD.GetCompoundStereotype()))
                {
                    type = "compound";
                    del.type = "compound";
                }
                if (fromel.StereotypeEx.Contains(CD.GetPrimitiveStereotype()))
                {
                    type = "primitive";
                    del.type = "primitive";
                }

                // il faut que les docmembers gardent une trace de la forme
                // et que l'element docelement garde la trace du type
                switch (type)
                {
                    // Returns true when every CIM literal is among the XSD literals: CIM {A, B}
                    // against XSD {A, B, C} gives true, against XSD {A} gives false. Extra XSD
                    // literals do not prevent reuse.
                    case "enum":
                        List<string> valuesvar = new List<string>();
                        foreach (DocMember mem in del.members)
                        {

                            valuesvar.Add(mem.name);
                        }
                        //------------ ici on a donc un enum -----
                        foreach (EA.Attribute fromat in fromel.Attributes)
                        {
                            if (!valuesvar.Contains(fromat.Name))
                            {
                                response = false;
                                return response;
                            }
                        }
                        response = true;
                        break;
                    // A datatype is reused only when the XSD type has the same name and no
                    // members, so no facets, and isCIMDatatype confirms an own value attribute.
                    case "datatype":
                        if ((del.name == fromel.Name) && (del.members.Count == 0))
                        {
                            response = isCIMDatatype(fromel);
                        }
                        break;
                    // Classes are always cloned.
                    case "class":
                        response = false;
                        break;

                    // Every CIM attribute must appear among the XSD members with the same type
                    // after mapping. For example, an attribute typed with CD.GetBooleanType() maps
                    // to "boolean" and matches a member typed xs:boolean. XSD members that CIM
                    // lacks do not prevent reuse.
                    case "compound":
                        Dictionary<string, string> compv = new Dictionary<string, string>();
                        foreach (DocMember mem in del.members)
                        {
                            // Two XSD members with the same name make Add throw; the catch counts
                            // an error and false is returned.
                            compv.Add(mem.name, mem.type);
                        }
                        foreach (EA.Attribute attr in fromel.Attributes)
                        {
                            if (!compv.ContainsKey(attr.Name))
                            {
                                response = false;
                                return response;
                            }
                            string typeprim = "";
                            if (mapprimitives.ContainsKey(attr.Type))
                            {
                                typeprim = mapprimitives[attr.Type];
                            }
                            else
                            {
                                typeprim = attr.Type;
                            }
                            if (compv[attr.Name] != typeprim)
                            {
                                response = false;
                                return response;
                            }
                        }
                        response = true;
                        break;
                    // Primitives are always reused.
                    case "primitive":
                        return true;



                    default:
                        return false;
                }
            }
            catch (Exception exc)
            {
                // An error leaves response false, so the class is cloned.
                Main.erreurs++;
                string erreur = "Error in isTypeLikeParent ... " + exc.Message;
            }





            return response;
        }


        /// <summary>
        /// if the element has the Datatype stereotype and an attribute named value
        /// then it means it is officially an existing CIMDatatype
        /// </summary>
        /// <param name="el"></param>
        /// <returns></returns>
        public static bool isCIMDatatype(EA.Element el)
        {
            // True for a class that has the datatype stereotype and an own attribute named value.
            bool response = false;
            try
            {
                if (!el.StereotypeEx.Contains(CD.GetDatatypeStereotype()))
                    return response;

                List<string> listatt = new List<string>();
                foreach (Attribute at in el.Attributes)
                {
                    listatt.Add(at.Name);
                }
                if (!listatt.Contains("value"))
                {
                    response = false;
                    return response;
                }

                response = true;
            }
            catch (Exception)
            {
                Main.erreurs++;
            }
            return response;

        }


        /// <summary>
        /// Filled once; later calls return at once because the map is not empty.
        /// </summary>
        private static void BuildMapforprimitivetypes(
          Dictionary<string, string> map)
        {
            if (map.Count > 0)
                return;
            // The keys are CIM spellings from CD and XSD spellings; the values are XSD primitive
            // names.
            map.Add(CD.GetIntegerType(), "integer");
            map.Add("integer", "integer");
            map.Add("float", "float");
            map.Add(CD.GetBooleanType(), "boolean");
            map.Add("boolean", "boolean");
            map.Add(CD.GetStringType(), "string");
            map.Add("string", "string");
            map.Add("double", "double");
            map.Add("Double", "double");
            map.Add("Time", "time");
            map.Add("time", "time");
            map.Add("Date", "date");
            map.Add("date", "date");
            map.Add("DateTime", "dateTime");
            map.Add("dateTime", "dateTime");
            map.Add("Decimal", "decimal");
            map.Add("decimal", "decimal");
            map.Add("Duration", "duration");
            map.Add("duration", "duration");
            map.Add("normalizedString", "normalizedString");
            map.Add("token", "token");
            map.Add("NMTOKEN", "NMTOKEN");
            map.Add("Name", "Name");
            map.Add("NCName", "NCName");
            map.Add("anyURI", "anyURI");
        }



        /// <summary>
        /// Sets the ClassifierID of each attribute of each non-enumeration clone from its type
        /// name. The lookup tries a clone of that name first, then a reused CIM class from
        /// profidentifiers, then any CIM class by name; an unresolved type counts one error.
        /// </summary>
        private void majIdentifiers()
        {
            List<string> noms = new List<string>();

            foreach (string s in dicProfElemByName.Keys)
            {
                noms.Add(s);
            }
            foreach (KeyValuePair<string, EA.Element> entry in dicProfElemByName)
            {

                string text = entry.Value.Name;
                // Enumeration literals have no classifier to set. Note that this test reads
                // Stereotype, not StereotypeEx.
                if ((entry.Value.Stereotype.Contains(CD.GetEnumStereotype())) ||
                  (entry.Value.Stereotype.Contains("enumeration")))
                {
                    continue;
                }
                foreach (Attribute att in entry.Value.Attributes)
                {
                    // Example: an attribute typed "Reading" points to the Reading clone when one
                    // exists, and otherwise to the reused or plain CIM class Reading.
                    if (dicProfElemByName.ContainsKey(att.Type))
                    {
                        att.ClassifierID = dicProfElemByName[att.Type].ElementID;
                        att.Update();
                    }
                    else
                    {
                        if (profidentifiers.ContainsKey(att.Type))
                        {
                            att.ClassifierID = (int)profidentifiers[att.Type];
                            att.Update();
                        }
                        else
                        {
                            if (Main.dicCIMElemByName.ContainsKey(att.Type))
                            {
                                att.ClassifierID = Main.dicCIMElemByName[att.Type].ElementID;
                                att.Update();
                            }
                            else
                            {
                                Main.erreurs++;
                                string erreur = "Error pas de lien de classifier pour " + entry.Key + "." + att.Name + " de type " + att.Type;


                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns each association or aggregation from an ancestor of fromel to an ancestor of
        /// toel, keyed by connector ID, with the role at the far end as the value. IsTousRelated
        /// does the same using cached ancestors.
        /// </summary>
        public static Dictionary<long, string> IsAllRelated(EA.Element fromel,
          EA.Element toel, System.IO.TextWriter reportlog)
        {
            string text = "-------------------------------------";
            text = " Isrelated fromel=" + fromel.Name + " , toel=" + toel.Name;
            Dictionary<long, String> relatedConnectorsrole = new Dictionary<long, String>();
            string role = "";
            List<EA.Element> fromancestors = new List<EA.Element>();
            List<EA.Element> toancestors = new List<EA.Element>();
            // The ancestor lists come from getAllParents and are recomputed on every call.
            ManageIBOUtilitaires.getAllParents(fromel, fromancestors);
            ManageIBOUtilitaires.getAllParents(toel, toancestors);
            // The IDs are deduplicated so that each far-end check is a simple lookup.
            List<long> toancestorsids = new List<long>();
            foreach (EA.Element toanc in toancestors)
            {
                if (!toancestorsids.Contains(toanc.ElementID))
                    toancestorsids.Add(toanc.ElementID);
            }
            text = fromel.Name + "," + fromel.ElementID;
            foreach (EA.Element elt in fromancestors)
            {
                text = elt.Name + "," + elt.ElementID;
                foreach (EA.Connector con in elt.Connectors)
                {
                    // Only associations and aggregations count; generalizations and dependencies
                    // are skipped.
                    if ((con.Type == "Association") ||
                    (con.Type == "Aggregation"))
                    {
                        EA.Element el = ManageIBOUtilitaires.getTheotherend
                        (elt, con);
                        text = el.Name;
                        foreach (long toanc in toancestorsids)
                        {
                            if (el.ElementID == toanc)
                            {
                                // The role kept is the one on the far element's end: the client
                                // role when the far element is the client, otherwise the supplier
                                // role.
                                if (con.ClientID == el.ElementID) //le end n'est pas a regarder car il est aggregate
                                {
                                    role = con.ClientEnd.Role;
                                }
                                else
                                {
                                    role = con.SupplierEnd.Role;
                                }

                                // A connector reached from two ancestors is stored once.
                                if (!relatedConnectorsrole.ContainsKey(con.ConnectorID))
                                {
                                    relatedConnectorsrole.Add(con.ConnectorID, role);
                                    text = " pour con.ConnectorID" +
                                    " role retenu=" + role +
                                    " entre " + elt.Name + " et " + el.Name;
                                }
                                // Once a match is found, the remaining target ancestors do not
                                // need to be checked for this connector.
                                break;



                            }
                        }

                    }

                }
            }

            return relatedConnectorsrole;

        }
        /// <summary>
        /// Gives the same result as IsAllRelated, but caches the ancestor lists and their IDs by
        /// element ID in the static dictionaries, so repeated calls for the same classes reuse
        /// them.
        /// </summary>
        public static Dictionary<long, String> IsTousRelated(EA.Element fromel,
          EA.Element toel, System.IO.TextWriter reportlog)
        {
            string text = "-------------------------------------";
            text = " Isrelated fromel=" + fromel.Name + " , toel=" + toel.Name;
            Dictionary<long, String> relatedConnectorsrole = new Dictionary<long, String>();
            string role = "";
            List<EA.Element> fromancestors = new List<EA.Element>();
            List<EA.Element> toancestors = new List<EA.Element>();

            List<long> toancestorsids = new List<long>();
            // The first time an element is seen, its ancestors and a deduplicated list of their
            // IDs are computed and stored.
            if (!dicancestorsbyelid.ContainsKey(fromel.ElementID))
            {
                ManageIBOUtilitaires.getAllParents(fromel, fromancestors);
                dicancestorsbyelid.Add(fromel.ElementID, fromancestors);
                dicancestoridsbyelid.Add(fromel.ElementID, new List<long>());
                foreach (Element anc in fromancestors)
                {
                    if (!dicancestoridsbyelid[fromel.ElementID].Contains(anc.ElementID))
                    {
                        dicancestoridsbyelid[fromel.ElementID].Add(anc.ElementID);
                    }
                }

            }
            if (!dicancestorsbyelid.ContainsKey(toel.ElementID))
            {

                ManageIBOUtilitaires.getAllParents(toel, toancestors);
                dicancestorsbyelid.Add(toel.ElementID, toancestors);
                dicancestoridsbyelid.Add(toel.ElementID, new List<long>());
                foreach (Element anc in toancestors)
                {
                    if (!dicancestoridsbyelid[toel.ElementID].Contains(anc.ElementID))
                    {
                        dicancestoridsbyelid[toel.ElementID].Add(anc.ElementID);
                    }
                }

            }


            text = fromel.Name + "," + fromel.ElementID;
            // The loops read only the caches, so results follow the ancestors stored when they
            // were first computed, even if the model has changed since.
            foreach (EA.Element elt in dicancestorsbyelid[fromel.ElementID])
            {
                text = elt.Name + "," + elt.ElementID;
                foreach (EA.Connector con in elt.Connectors)
                {
                    if ((con.Type == "Association") ||
                    (con.Type == "Aggregation"))
                    {
                        EA.Element el = ManageIBOUtilitaires.getTheotherend
                        (elt, con);
                        text = el.Name;
                        foreach (long toanc in dicancestoridsbyelid[toel.ElementID])
                        {
                            if (el.ElementID == toanc)
                            {
                                if (con.ClientID == el.ElementID) //le end n'est pas a regarder car il est aggregate
                                {
                                    role = con.ClientEnd.Role;
                                }
                                else
                                {
                                    role = con.SupplierEnd.Role;
                                }

                                if (!relatedConnectorsrole.ContainsKey(con.ConnectorID))
                                {
                                    relatedConnectorsrole.Add(con.ConnectorID, role);
                                    text = " pour con.ConnectorID" +
                                    " role retenu=" + role +
                                    " entre " + elt.Name + " et " + el.Name;
                                }
                                break;



                            }
                        }

                    }

                }
            }

            return relatedConnectorsrole;

        }

        /// <summary>
        /// traitchoicecontent correspond à la creation d'un DocChoiceElement à partir d'un xs:choice
        /// </summary>
        /// <param name="dansmember"></param>
        /// <param name="elt"></param>
        private void traitchoicecontent(string dansmember, DocElement elt)
        {
            // Builds a DocChoiceElement from an xs:choice fragment, with its sawsdl, its bounds
            // and each direct xs:element alternative. The group is added to elt.choicemembers even
            // when it has no alternatives.
            try
            {
                XmlDocument docmem = new XmlDocument();
                docmem.LoadXml(dansmember);
                DocChoiceElement dce = new DocChoiceElement();
                XmlNode mem = docmem.DocumentElement;
                XmlNamespaceManager nsmgr = new
               XmlNamespaceManager(docmem.NameTable);
                nsmgr.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
                nsmgr.AddNamespace("sawsdl", "http://www.w3.org/ns/sawsdl");

                foreach (XmlAttribute attr in mem.Attributes)
                {
                    switch (attr.Name)
                    {
                        case "sawsdl:modelReference":
                            dce.sawsdl = RDFutilitaires.GetCleanSwsdl(attr.Value);
                            break;

                        case "minOccurs":
                            dce.lowerbound = attr.Value;
                            break;
                        case "maxOccurs":
                            dce.upperbound = attr.Value;
                            break;
                        default:
                            break;
                    }
                }
                string text = " traitement d'un element choice " + dce.sawsdl[0] + "." + dce.sawsdl[1];
                // Only direct xs:element children are read; sequences or choices nested inside the
                // choice are not.
                XmlNodeList nodes = mem.SelectNodes("xs:element", nsmgr);
                foreach (XmlNode child in nodes)
                {
                    {
                        string sschild = child.OuterXml;
                        traitchoicemember(sschild, dce);
                    }


                }
                elt.choicemembers.Add(dce);
            }
            catch (Exception exc)
            {
                Main.erreurs++;
                writelog("Error in  traitchoicecontent ..." + exc.Message);

            }

        }
        /// <summary>
        /// reprend le principe d'un traitement de sequence mais comme si il n'y avait pas de balise sequence
        /// mais seulement juste l'element
        /// </summary>
        /// <param name="dansmember"></param>
        /// <param name="choicelt"></param>
        private void traitchoicemember(string dansmember, DocChoiceElement choicelt)
        {
            // Parses one alternative of a choice into a DocMember. Its type uses
            // CD.GetChoiceType() together with CD.VRAI or CD.FAUX to record whether the
            // alternative is held by reference.
            try
            {
                XmlDocument docmem = new XmlDocument();
                docmem.LoadXml(dansmember);
                XmlNode mem = docmem.DocumentElement;
                DocMember member = new DocMember();
                // After the setter splits it, the type getter returns only the part after the
                // colon, CD.VRAI or CD.FAUX, which CreUnionLinks compares with CD.VRAI.
                member.type = "";
                foreach (XmlAttribute attr in mem.Attributes)
                {
                    switch (attr.Name)
                    {
                        case "name":
                            member.name = attr.Value;
                            break;

                        case "sawsdl:modelReference":
                            member.sawsdl = RDFutilitaires.GetCleanSwsdl(attr.Value);
                            break;

                        case "minOccurs":
                            member.lowerbound = attr.Value;
                            break;
                        case "maxOccurs":
                            member.upperbound = attr.Value;
                            break;
                        // A type attribute marks the alternative CD.FAUX but also makes
                        // member.type non-empty, so an inline complexType that follows takes the
                        // CD.VRAI branch below.
                        case "type":
                            member.type = CD.GetChoiceType()+":" + CD.FAUX;
                            break;
                        default:
                            break;
                    }
                }
                string text = " traitement d'un element de choice " + member.name;
                XmlNamespaceManager nsmgr = new
                XmlNamespaceManager(docmem.NameTable);
                nsmgr.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
                XmlNode complextype = mem.SelectSingleNode("xs:complexType", nsmgr);
                // Without an inline complexType the alternative is CD.FAUX.
                if (complextype == null)
                {
                    member.type = CD.GetChoiceType() + ":" + CD.FAUX;
                }
                else
                {
                    // An inline complexType without attributes on an untyped element becomes an
                    // anonymous type, and the member takes that type's name, such as "a3_Reading".
                    // CreUnionElement later looks up the clone by this name.
                    if ((member.type == "") && (complextype.Attributes.Count == 0))
                    {
                        DocElement de = traitAnonymousComptype(complextype, member);
                        member.type = CD.GetChoiceType() + ":" + CD.FAUX;
                        member.name = de.name;
                    }
                    else
                    {
                        // Any other inline complexType marks the alternative CD.VRAI.
                        member.type = CD.GetChoiceType() + ":" + CD.VRAI;
                    }
                }

                choicelt.elements.Add(member);


            }
            catch (Exception exc)
            {
                Main.erreurs++;
                writelog("Error in ... traitchoicemember  " + exc.Message);

                return;
            }
        }
        /// <summary>
        /// Adds the text of every xs:documentation in an annotation fragment to elt.notes; errors
        /// are counted and shown.
        /// </summary>
        private void trEltAnnotation(string anncontent, DocElement elt)
        {
            try
            {
                XmlTextReader readerbb =
                new XmlTextReader(new StringReader(anncontent));
                if (readerbb.ReadToDescendant("xs:documentation"))
                {
                    elt.notes.Add(readerbb.ReadElementString());
                    while (readerbb.ReadToNextSibling("xs:documentation"))
                    {
                        elt.notes.Add(readerbb.ReadElementString());
                    }
                }

            }
            catch (Exception exc)
            {
                Main.erreurs++;
                writelog("Error in trEltAnnotation ...." + exc.Message);
            }
        }

        /// <summary>
        /// Appends each xs:documentation text of the annotation at the reader to the choice
        /// comment, each preceded by ';', so a single text "X" on an empty comment gives ";X".
        /// Reading stops at the next tag named xs:annotation.
        /// </summary>
        private void trChoiceEltAnnotation(XmlTextReader reader, DocChoiceElement choicelt)
        {
            reader.MoveToContent();
            reader.Read();
            while (!(((reader.NodeType == XmlNodeType.Element) || (reader.NodeType == XmlNodeType.EndElement))
              && (reader.Name == "xs:annotation")))
            {
                if (reader.Name == "xs:documentation")
                {
                    {
                        choicelt.comment = choicelt.comment + ";" + reader.ReadElementString();
                    }
                }
                reader.Read();
            }

        }
        /// <summary>
        /// Elements belonging to specific sequences 
        /// either a member element (xs:element)
        /// or a parametrisable Choice Element (xs:choice)
        /// </summary>
        private void trEltSequence(XmlTextReader reader, DocElement elt)
        {
            // ReadOuterXml consumes the sequence and leaves the reader after it, which the callers
            // rely on.
            XmlDocument docmembers = new XmlDocument();
            docmembers.LoadXml(reader.ReadOuterXml());
            try
            {
                // Only direct children are dispatched: xs:element goes to traitmember and
                // xs:choice to traitchoicecontent. Other particles are ignored.
                foreach (XmlNode child in docmembers.DocumentElement.ChildNodes)
                {
                    string xchild = child.Name;
                    switch (xchild)
                    {
                        case "xs:element":
                            string ssschild = child.OuterXml;
                            traitmember(ssschild, elt);

                            break;
                        case "xs:choice":
                            string ssschild2 = child.OuterXml;
                            traitchoicecontent(ssschild2, elt);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (XmlException)
            {
                // Only XmlException is caught here; other exceptions go to the caller.
                Main.erreurs++;
            }
        }
        /// <summary>
        /// Performs the same dispatch as the reader overload, but on a node that is already in a
        /// document.
        /// </summary>
        private void trEltSequence(XmlNode noeud, DocElement elt)
        {
            try
            {
                foreach (XmlNode child in noeud.ChildNodes)
                {
                    string xchild = child.Name;
                    switch (xchild)
                    {
                        case "xs:element":
                            string ssschild = child.OuterXml;
                            traitmember(ssschild, elt);

                            break;
                        case "xs:choice":
                            string ssschild2 = child.OuterXml;
                            traitchoicecontent(ssschild2, elt);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (XmlException)
            {
                Main.erreurs++;
            }
        }

        private void trNodAttributes(XmlNode noeud, DocElement elt)
        {

        }

        /// <summary>
        /// Reads an xs:restriction into elt: marks it as a datatype, records the base type, and
        /// turns enumerations into members and facets into a single "value" member.
        /// </summary>
        private void trEltRestriction(XmlTextReader reader, DocElement elt)
        {
            XmlDocument restrdoc = new XmlDocument();

            reader.MoveToContent();
            // Consumes the restriction, after which traitdiv checks whether the reader stands on
            // the simpleType end tag.
            string snode = reader.ReadOuterXml();
            restrdoc.LoadXml(snode);

            try
            {
                string xchild = "";
                // Set before isTypeLikeParent runs; that method later overwrites it from the CIM
                // stereotypes.
                elt.type = "datatype";
                foreach (XmlAttribute attr in restrdoc.DocumentElement.Attributes)
                {
                    if (attr.Name == "base")
                    {
                        elt.simpletype = attr.Value;
                    }
                }
                DocMember member = new DocMember();
                // The setter removes the prefix, so base "xs:string" gives member type "string".
                member.type = elt.simpletype;
                member.upperbound = "1";
                member.lowerbound = "1";
                // For xs:double, xs:float and xs:decimal the member gets the "none" facet, but the
                // member reaches elt only if a facet below adds it.
                switch (elt.simpletype)
                {
                    case "xs:double":
                        member.facets.Add("none", "");
                        break;
                    case "xs:float":
                        member.facets.Add("none", "");
                        break;
                    case "xs:decimal":
                        member.facets.Add("none", "");
                        break;
                    default:
                        break;
                }
                bool Value = true;
                foreach (XmlNode child in restrdoc.DocumentElement.ChildNodes)
                {
                    xchild = child.Name;

                    // Names are lower-cased, so "xs:maxLength" is matched as "xs:maxlength".
                    xchild = xchild.ToLower();
                    string fac = "";
                    switch (xchild)
                    {
                        case "xs:enumeration":
                            {
                                Value = false;
                                string ss = child.OuterXml;
                                // Each literal is added as its own member; the "value" member is
                                // not added for literals.
                                traitmemberenum(ss, elt);
                                break;
                            }
                        // The first facet adds the "value" member, typed with the base's local
                        // name and bounded 1..1. Each facet name is stored once, with its value
                        // attribute or with null when that is missing. Example: base xs:string
                        // with xs:maxLength value 32 gives a member value of type string with the
                        // facet "xs:maxlength" = "32".
                        case "xs:fractiondigits":
                        case "xs:length":
                        case "xs:maxexclusive":
                        case "xs:maxinclusive":
                        case "xs:maxlength":
                        case "xs:minexclusive":
                        case "xs:mininclusive":
                        case "xs:minlength":
                        case "xs:pattern":
                        case "xs:totaldigits":
                        case "xs:whitespace":
                            {
                                Value = true;
                                fac = child.Attributes["value"]?.Value;
                                if (Value)
                                {
                                    if (!elt.members.Contains(member))
                                    {
                                        member.name = "value";
                                        member.type = elt.simpletype;
                                        member.upperbound = "1";
                                        member.lowerbound = "1";
                                        elt.members.Add(member);
                                    }
                                    if (!member.facets.ContainsKey(xchild))
                                    {
                                        member.facets.Add(xchild, fac);
                                    }



                                }
                                break;
                            }
                        default:
                            {
                                // Other children, such as annotations, add nothing.
                                Value = false;
                                break;
                            }
                    }
                    if (Value)
                    {
                        if (member == null)
                        {
                            member = new DocMember();
                            member.name = "value";
                            member.type = elt.simpletype;
                            member.upperbound = "1";
                            member.lowerbound = "1";
                            elt.members.Add(member);
                        }
                    }

                }
            }
            catch (Exception exc)
            {
                Main.erreurs++;
                writelog("Error in trEltRestriction ..." + exc.Message);
                return;


            }

        }

        private void CreUnionNote()
        {
        }
        /// <summary>
        /// Adds an INV constraint named "precision" with notes "choice=simple" for "float" or
        /// "choice=double" for "double". An empty precision adds nothing, and any other text adds
        /// the constraint without notes.
        /// </summary>
        private void CrePrecisionConst(Attribute newat, string precision)
        {
            if (precision == "")
                return;
            AttributeConstraint newconst = (AttributeConstraint)newat.Constraints.AddNew("precision", "INV");
            if (precision == "float")
                newconst.Notes = "choice=simple";
            if (precision == "double")
                newconst.Notes = "choice=double";
            newconst.Update();
            newat.Constraints.Refresh();
        }
        /// <summary>
        /// Adds an OCL constraint for one facet, naming it with the CD.facetsocl entry at the index
        /// where "xs:" plus the CD.facets entry equals the facet key.
        /// </summary>
        private void CreFacetConst(Attribute newat, string facet, string facetvalue)
        {
            string facetname = "";
            for (int i = 0; i < CD.facets.Length; i++)
            {
                // trEltRestriction lower-cases the key, so a CD.facets entry matches only if it is
                // written in lower case. The key "none" matches at the first index.
                if (("xs:" + CD.facets[i] == facet) || ("none" == facet))
                {
                    if (facet == "none")
                    {
                        facetname = "none";
                    }
                    else
                    {
                        facetname = CD.facetsocl[i];
                    }
                    break;
                }
            }
            //----------- cree les facettes sur les attributs --------
            AttributeConstraint newconst = (AttributeConstraint)newat.Constraints.AddNew(facetname, "OCL");
            // An unmatched facet leaves facetname empty and returns before Update.
            if (facetname == "")
                return;
            // The notes read "inv: self->" followed by the name and the value in parentheses; for
            // "none" with an empty value this gives "inv: self->none()".
            newconst.Notes = "inv: self->" + facetname + "(" + facetvalue + ")";
            newconst.Update();
            newat.Constraints.Refresh();
        }
        /// <summary>
        /// Builds the union for one choice group. It finds the CIM association of fromel whose far
        /// role equals the choice's sawsdl role, reuses or creates a clone of the far class as an
        /// abstract union, links proffromel to it in the CIM orientation, and makes each
        /// alternative's clone a specialisation of the union.
        /// </summary>
        private void CreUnionLinks(Element proffromel, Element fromel, DocChoiceElement ce)
        {
            try
            {
                string erreur = "";
                // A choice with both sawsdl parts empty counts one error and gets no link.
                if (((ce.sawsdl[0] == "") && (ce.sawsdl[1] == "")))
                {
                    Main.erreurs++;
                    erreur = "Error in CreUnionLink   sawsdl of DocChoiceElement " + ce.name + " is empty";
                    return;
                }

                string unionclass = ce.sawsdl[0];
                string othername = ce.sawsdl[1];
                Connector CIMcon = null;
                Element CIMElm = null;
                Element profunionel = null;
                bool firstway = false;

                foreach (Connector con in fromel.Connectors)
                {
                    if ((con.Type != "Association") && (con.Type != "Aggregation"))
                        continue;
                    // When fromel is the client, the far role is on the supplier end and firstway
                    // records that orientation; otherwise the far role is on the client end.
                    if (con.ClientID == fromel.ElementID)   //l'autre creuset a un role toutefois pas necessairement
                    {

                        if (othername == con.SupplierEnd.Role)
                        {
                            firstway = true;
                            CIMElm = Repo.GetElementByID(con.SupplierID);
                            unionclass = CIMElm.Name;
                            CIMcon = con;
                            break;
                        }
                    }
                    else
                    {
                        if (othername == con.ClientEnd.Role)
                        {
                            CIMElm = Repo.GetElementByID(con.ClientID);
                            unionclass = CIMElm.Name;
                            CIMcon = con;
                            break;
                        }

                    }
                }
                // If no association has that far role, one error is counted.
                if (CIMElm == null)
                {
                    Main.erreurs++;
                    erreur = " Error CreUnionLink , there is no link from " + fromel.Name + " with otherend role=" + othername;
                    return;
                }

                // An existing clone is reused as the union only if it has no attributes; otherwise
                // a message box interrupts the run and one error is counted.
                if (dicProfElemByName.ContainsKey(unionclass))
                {
                    profunionel = dicProfElemByName[unionclass];
                    if (profunionel.Attributes.Count != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(" cela ne devrait pas arriver");
                        Main.erreurs++;
                        erreur = "Error CreUnionLink the union class " + unionclass + " is present as complextype in the xsd, but has attributes";
                        return;
                    }
                }
                else
                {
                    DocElement tempel = new DocElement();
                    // isTypeLikeParent resets this type inside CreProfElem, so the placeholder is
                    // classified from the CIM stereotypes.
                    tempel.type = "classe";  // sinon cree pas attributes
                    tempel.abstrait = true; //parametre permettant de marquer la metadata (pas necessaire mais utile si profiles dans EA on ne peut avoir instance avec abstraction false
                    tempel.name = unionclass;
                    tempel.comment = ce.comment;
                    tempel.sawsdl = ce.sawsdl;
                    // The placeholder is abstract and keeps the choice's comment and sawsdl.
                    profunionel = CreProfElem(CIMElm, profilespack, tempel);
                    profunionel.StereotypeEx = profunionel.StereotypeEx + "," + CD.GetUnionStereotype();
                    profunionel.Update();
                    if (!dicProfElemByName.ContainsKey(profunionel.Name))
                        dicProfElemByName.Add(profunionel.Name, profunionel);
                }
                // Adds the union stereotype if it is missing, using ';' as the separator when
                // other stereotypes exist.
                if (!profunionel.StereotypeEx.Contains(CD.GetUnionStereotype()))
                {
                    if (profunionel.StereotypeEx == "")
                    {
                        profunionel.StereotypeEx = profunionel.StereotypeEx + CD.GetUnionStereotype();
                    }
                    else
                    {
                        profunionel.StereotypeEx = profunionel.StereotypeEx + ";" + CD.GetUnionStereotype();
                    }
                    profunionel.Update();
                }

                //------------------- creation du lien ------------------

                Connector profcon = null;
                // The association is created on the profile clone and oriented like the CIM
                // connector.
                profcon = (Connector)proffromel.Connectors.AddNew("", "Association");
                proffromel.Connectors.Refresh();
                Connector profcon2 = null;
                if (firstway) //CIMcon.ClientId == fromel.ElementID si first way
                {
                    profcon.ClientID = proffromel.ElementID;
                    profcon.SupplierID = profunionel.ElementID;
                    profcon.Update();
                    // conguid keeps this connector's GUID for the later fetches in GenerateProfile
                    // and CreDiag.
                    conguid = profcon.ConnectorGUID;
                    profcon2 = Repo.GetConnectorByGuid(conguid);
                    // With NavigationEnabled checked, the union end becomes navigable and a
                    // message box shows its settings, pausing the run; otherwise the clone's end
                    // gets aggregation 1.
                    if (XMLP.GetXmlValueConfig("NavigationEnabled") == "Checked")
                    {
                        profcon.SupplierEnd.Navigable = "Navigable";
                        MessageBox.Show(" maj navigable de confille =" + profcon.SupplierEnd.Navigable + " changeable=" + profcon.SupplierEnd.IsChangeable + " visibility=" + profcon.SupplierEnd.Visibility);
                        profcon.SupplierEnd.Update();
                    }
                    else
                    {
                        profcon.ClientEnd.Aggregation = 1;
                        profcon.ClientEnd.Update();
                    }
                    profcon.SupplierEnd.Role = othername;
                    // "unbounded" becomes "*", so minOccurs 0 with maxOccurs unbounded gives
                    // "0..*".
                    string upper = ce.upperbound;
                    if (upper == "unbounded")
                        upper = "*";
                    profcon.SupplierEnd.Cardinality = ce.lowerbound + ".." + upper;
                    profcon.SupplierEnd.Update();
                    profcon2 = Repo.GetConnectorByGuid(profcon.ConnectorGUID);
                }
                else
                {
                    // Reverse orientation: the union is the client, and the role and cardinality
                    // go to the client end.
                    profcon.SupplierID = proffromel.ElementID;
                    profcon.ClientID = profunionel.ElementID;
                    profcon.Update();
                    profcon2 = Repo.GetConnectorByGuid(profcon.ConnectorGUID);
                    if (XMLP.GetXmlValueConfig("NavigationEnabled") == "Checked")
                    {
                        profcon.ClientEnd.Navigable = "Navigable";
                    }
                    else
                    {
                        profcon.SupplierEnd.Aggregation = 1;
                        profcon.SupplierEnd.Update();
                    }

                    profcon.ClientEnd.Role = othername;
                    string upper = ce.upperbound;
                    if (upper == "unbounded")
                        upper = "*";
                    profcon.ClientEnd.Cardinality = ce.lowerbound + ".." + upper;
                    profcon.ClientEnd.Update();


                }
                // Direction is set to Unspecified whatever the CIM connector had.
                profcon.Direction = "Unspecified";
                profcon.Update();
                proffromel.Connectors.Refresh();

                // The IBO tag points to the CIM association from which the link was derived.
                ConnectorTag ntgv = (ConnectorTag)(profcon.TaggedValues.AddNew(CD.GetIBOTagValue(), CIMcon.ConnectorGUID));
                ntgv.Update();
                profcon.TaggedValues.Refresh();

                foreach (DocMember dme in ce.elements)
                {
                    // Each alternative's clone becomes a specialisation of the union.
                    CreUnionElement(CIMElm, profunionel, dme);
                    // A by-reference alternative turns the union end into a Reference end with the
                    // Byref stereotype; both ends are saved after each such alternative.
                    if (dme.type == CD.VRAI)     //Donc l'element est une relation par reference
                    {
                        if (firstway)
                        {
                            profcon.SupplierEnd.Containment = "Reference";
                            if (profcon.SupplierEnd.StereotypeEx != "")
                            {
                                profcon.SupplierEnd.StereotypeEx = profcon.SupplierEnd.StereotypeEx + ",Byref";
                            }
                            else
                            {
                                profcon.SupplierEnd.Stereotype = "Byref";
                            }
                        }
                        else
                        {
                            profcon.ClientEnd.Containment = "Reference";
                            if (profcon.ClientEnd.StereotypeEx != "")
                            {
                                profcon.ClientEnd.StereotypeEx = profcon.ClientEnd.StereotypeEx + ",Byref";
                            }
                            else
                            {
                                profcon.ClientEnd.Stereotype = "Byref";
                            }
                        }

                        profcon.ClientEnd.Update();
                        profcon.SupplierEnd.Update();

                    }
                }
            }
            catch (Exception exc)
            {
                Main.erreurs++;
                string erreur = "Error UnionCrelinks for class" + fromel.Name + " " + exc.Message;
            }
        }

        /// <summary>
        /// Cre union element methode recreant les subelements d'une Union (correspond aux document elements principaux )
        /// </summary>
        /// <param name="toel"></param>
        /// <param name="proftoel"></param>
        private void CreUnionElement(Element toel, Element proftoel, DocMember dme)
        {
            // Creates a generalization from the clone of alternative dme to the union clone
            // proftoel, provided the alternative's CIM original directly specialises the CIM union
            // class toel.
            string erreur = "";
            if ((toel == null) || (proftoel == null))
            {
                Main.erreurs++;
                erreur = "Error CreUnionLink element parameter null";
                return;
            }
            // The alternative's clone is looked up by member name; for anonymous alternatives that
            // is the generated name.
            if (!dicProfElemByName.ContainsKey(dme.name))
            {
                Main.erreurs++;
                erreur = "Error CreUnionLinks incoherence element " + dme.name + " n'existe pas";
            }
            else
            {
                Element clonedparentel = dicProfElemByName[dme.name];
                string parentguid = RDFutilitaires.getParentGuid(clonedparentel);

                Element parentel = null;
                // An empty parent GUID leaves parentel null, which counts one error.
                if (parentguid != "")
                    parentel = Repo.GetElementByGuid(parentguid);
                if (parentel == null)
                {
                    Main.erreurs++;
                    erreur = "Error CreUnionLinks the profiles's element " + clonedparentel.Name + " is not isbasedon(no parentguid)";
                    return;
                }

                string generalizationconguid = "";

                foreach (Connector con in parentel.Connectors)
                {
                    if (con.Type != "Generalization")
                        continue;

                    // Only a direct generalization from the original to toel counts; an indirect
                    // ancestor does not.
                    if ((con.ClientID == parentel.ElementID) && (con.SupplierID == toel.ElementID))
                    {

                        generalizationconguid = con.ConnectorGUID;
                        break;
                    }
                }

                if (generalizationconguid == "")
                {
                    Main.erreurs++;
                    erreur = "Error creUnionLink no generalization link between " + toel.Name + " and " + parentel.Name;
                    return;
                }

                // The new generalization gets an IBO tag holding the GUID of the CIM
                // generalization.
                Connector connect = (Connector)proftoel.Connectors.AddNew("", "Generalization");

                connect.SupplierID = proftoel.ElementID;
                connect.ClientID = clonedparentel.ElementID;
                connect.Update();
                proftoel.Connectors.Refresh();
                ConnectorTag ntgv = (ConnectorTag)(connect.TaggedValues.AddNew(CD.GetIBOTagValue(), generalizationconguid));
                ntgv.Update();
            }

        }

        /// <summary>
        /// Returns the CIM name of the class at the far end of the fromel association whose far
        /// role equals sawsdl[1]. Returns an empty string when that role is empty or no association
        /// has it.
        /// </summary>
        private string getNomClassfromSawsdl(EA.Element fromel, string[] sawsdl)
        {
            string result = "";
            string rolename = "";
            if (sawsdl[1] == "")
            {
                return result;
            }
            else
            {
                rolename = sawsdl[1];
            }
            EA.Element otherel = null;
            foreach (Connector con in fromel.Connectors)
            {
                if ((con.Type == "Association") || (con.Type == "Aggregation"))
                {
                    ArrayList othered = RDFutilitaires.getOtherend(fromel, con);
                    // Index 1 of getOtherend's result is read as the ID of the far element.
                    long otheredid = (long)RDFutilitaires.getOtherend(fromel, con)[1];
                    otherel = Repo.GetElementByID((int)otheredid);
                    if (otherel != null)
                    {
                        // When fromel is the client, the far role is on the supplier end;
                        // otherwise it is on the client end.
                        if (con.ClientID == fromel.ElementID)
                        {
                            if (rolename == con.SupplierEnd.Role)
                            {
                                result = otherel.Name;
                                break;
                            }
                        }
                        else
                        {
                            if (rolename == con.ClientEnd.Role)
                            {
                                result = otherel.Name;
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// change le nom du package Profiles d'IEC cree pour le profil
        /// il prend le nom du fichier
        /// </summary>
        /// <param name="pa"></param>
        private void changeNamePackage(EA.Package pa)
        {
            // The package takes the file name up to its first dot, so "profile.v2.xsd" gives
            // "profile".
            string[] tab = Path.GetFileName(fichier).Split(new char[] { '.' });
            pa.Name = tab[0];
            pa.Update();
        }
        /// <summary>
        /// Shows each message in a modal box, so every logged error pauses the run until it is
        /// dismissed.
        /// </summary>
        public void writelog(string erreur)
        {
            System.Windows.Forms.MessageBox.Show(erreur);
        }
        /// <summary>
        /// Shows dial with the text for one second, blocking the calling thread, then closes it.
        /// </summary>
        public void newtext(Affiche dial, string text)
        {
            dial.Text = text;
            dial.newtext(text);
            dial.Show();
            System.Threading.Thread.Sleep(1000);
            dial.Close();

        }

        /// <summary>
        /// function only used if a transaction time analysis is necessary 
        /// </summary>
        /// <param name="repere"></param>
        private void reportTime(string repere)
        {
            // Returns at once when no timing writer is set.
            if ((reportlogtime) == null)
                return;
            DateTime date = DateTime.Now;
            DateTime nulltime = new DateTime();
            // Calls alternate. A call with no open interval only writes the time and opens one;
            // the next call also writes the elapsed seconds, adds them to cumultime and closes the
            // interval. Calls at 0 s and 2 s write 2 and add 2 s.
            if (starttime == nulltime)
            {
                starttime = date;
                reportlogtime.WriteLine("-- heure ---- " + repere + " : " + date.ToString(datePatt) + "::" + date.Millisecond);
            }
            else
            {
                endtime = date;
                TimeSpan diff = endtime - starttime;
                reportlogtime.WriteLine("-- heure ---- " + repere + " : " + date.ToString(datePatt) + "::" + date.Millisecond);
                reportlogtime.WriteLine("-- durée  heure ---- :" + diff.TotalSeconds.ToString());
                cumultime += diff;
                // Writes the minutes component, a dot, then the total seconds, so after 90 s in
                // total it writes "1.90".
                reportlogtime.WriteLine("-- heure cumul ----:" + cumultime.Minutes + "." + cumultime.TotalSeconds);
                starttime = nulltime;
            }
        }

        ///<summary> retrieves a new DocElement corresponding to an anonymous class given a complexType and associates it to the dicDataElement
        /// </summary>
        public DocElement traitAnonymous(XmlNode noeud, DocMember member, string type, string eltnom)
        {
            // The name comes from the name attribute or from the sawsdl class. type stays null
            // unless a restriction sets it, and null is not "", so the block at the end always
            // runs: it prefixes the name with eltnom and '_', sets member.type to that name, and
            // registers the element unless the name is already taken.
            string erreur = "";
            DocElement elt = new DocElement();
            elt.anonymous = true;
            foreach (XmlAttribute attr in noeud.Attributes)
            {

                switch (attr.Name)
                {
                    case "name":
                        elt.name = attr.Value;
                        erreur = " Traitement d'un anonymous  name=" + elt.name + " ,  type=" + elt.type;
                        break;
                    case "sawsdl:modelReference":
                        elt.sawsdl = RDFutilitaires.GetCleanSwsdl(attr.Value);
                        // A sawsdl class name is made singular by trimming trailing 's'
                        // characters, unless the configured ListSingularName text contains it.
                        // TrimEnd removes every trailing 's', so "Readings" gives "Reading" and
                        // "Class" gives "Cla".
                        string singulardef = XMLP.GetXmlValueProfData("ListSingularName");
                        if (!singulardef.Contains(elt.sawsdl[0]))
                        {
                            elt.name = elt.sawsdl[0].TrimEnd(new char[] { 's' });
                        }
                        else
                        {
                            elt.name = elt.sawsdl[0];
                        }
                        break;
                    default:
                        break;
                }
            }
            erreur = "";


            // The node is normally the inline complexType or simpleType itself.
            switch (noeud.Name)
            {
                case "xs:annotation":
                    string anncontent = noeud.OuterXml;
                    XmlTextReader reader2 =
                    new XmlTextReader(new StringReader(anncontent));
                    if (reader2.ReadToDescendant("xs:documentation"))
                    {
                        elt.notes.Add(reader2.ReadElementString());
                        while (reader2.ReadToNextSibling("xs:documentation"))
                        {
                            elt.notes.Add(reader2.ReadElementString());
                        }
                    }
                    break;

                // Direct children are read: annotation documentation becomes notes, a sequence
                // becomes members, and simpleContent adds nothing.
                case "xs:complexType":
                    foreach (XmlNode child in noeud.ChildNodes)
                    {
                        erreur = child.Name;
                        switch (erreur)
                        {
                            case "xs:annotation":
                                string ssanncontent = child.OuterXml;
                                XmlTextReader reader =
                                            new XmlTextReader(new StringReader(ssanncontent));
                                // ReadToFollowing picks up every xs:documentation in the
                                // annotation in document order.
                                if (reader.ReadToFollowing("xs:documentation"))
                                {
                                    {
                                        elt.notes.Add(reader.ReadElementString());
                                    }

                                    while (reader.ReadToFollowing("xs:documentation"))
                                    {
                                        {
                                            elt.notes.Add(reader.ReadElementString());
                                        }
                                    }
                                }
                                break;

                            case "xs:sequence":
                                XmlTextReader readerc =
                                new XmlTextReader(new StringReader(child.OuterXml));
                                // Empty sequences are skipped.
                                if ((readerc.IsStartElement()))
                                {
                                    try
                                    {
                                        if (!(readerc.IsEmptyElement))
                                        {
                                            trEltSequence(readerc, elt);
                                        }
                                            
                                    }
                                    catch (XmlException exc)
                                    {
                                        Main.erreurs++;
                                        erreur = "Error trEltSequence " + exc.Message + " at line"
                                        + exc.LineNumber;
                                    }
                                }
                                break;

                            case "xs:simpleContent":
                                break;
                            default:
                                break;
                        }

                    }

                    break;


                case "xs:simpleType":
                    foreach (XmlNode child in noeud.ChildNodes)
                    {
                        erreur = child.Name;
                        switch (erreur)
                        {
                            case "xs:annotation":
                                string ssanncontent = child.OuterXml;
                                XmlTextReader readera =
                                            new XmlTextReader(new StringReader(ssanncontent));
                                if (readera.ReadToDescendant("xs:documentation"))
                                {
                                    elt.notes.Add(readera.ReadElementString());
                                    while (readera.ReadToNextSibling("xs:documentation"))
                                    {
                                        elt.notes.Add(readera.ReadElementString());
                                    }
                                }
                                break;

                            // A restriction sets the type to "datatype" and adds enumeration or
                            // facet members.
                            case "xs:restriction":
                                string sscontent = child.OuterXml;
                                StringReader strin = new StringReader(sscontent);
                                XmlTextReader readerb =
                                                  new XmlTextReader(strin);
                                trEltRestriction(readerb, elt);
                                break;
                            default:
                                break;
                        }

                    }

                    break;
                default:
                    break;
            }
            // For owner "Meter" and sawsdl class "Readings", the registered name is
            // "Meter_Reading".
            if (elt.type != "")
            {
                elt.name = eltnom + "_" +  elt.name;
                member.type = elt.name;
                if (!DicDocEltFromXSDlByName.ContainsKey(elt.name))
                    DicDocEltFromXSDlByName.Add(elt.name, elt);
            }


            return elt;
        }


        /// <summary>
        /// method designed to get a name for an anonymous complexeType(if the previous specific name attribution has failed)
        /// the name is set as anonymousqualif followed by the name of the attribute that calld the anonymous filled with value 0
        /// therefore the anonymousqualif is updated by rank of the anonymous. The value is incremented in the method
        /// </summary>
        /// <param name="noeud"></param>
        /// <param name="member"></param>
        /// <returns></returns>
        public DocElement traitAnonymousComptype(XmlNode noeud, DocMember member)
        {
            // Unlike traitAnonymous, the final name ignores the sawsdl class and comes from the
            // counter: if the counter's third read is for member "Choice1", the name is
            // "a3_Choice1".
            string erreur = "";
            DocElement elt = new DocElement();
            // anonymous makes CreProfElem clone this type instead of reusing a CIM type.
            elt.anonymous = true;
            string anncontent;
            foreach (XmlAttribute attr in noeud.Attributes)
            {

                switch (attr.Name)
                {
                    case "name":
                        elt.name = attr.Value;
                        erreur = " --------------------------";
                        break;
                    case "sawsdl:modelReference":
                        elt.sawsdl = RDFutilitaires.GetCleanSwsdl(attr.Value);
                        // This name is replaced at the end of the method. The block there always
                        // runs, because type is never set to "" on this element.
                        elt.name = elt.sawsdl[0].TrimEnd(new char[] { 's' });
                        break;

                    default:
                        break;
                }
            }

            /// il faut rechercher les elements du complextype annotation et sequence
            erreur = "";
            // Annotation children become notes, a sequence becomes members, and simpleContent adds
            // nothing.
            foreach (XmlNode child in noeud.ChildNodes)
            {
                erreur = child.Name;
                switch (erreur)
                {
                    case "xs:annotation":
                        anncontent = child.OuterXml;
                        XmlTextReader reader2 =
                        new XmlTextReader(new StringReader(anncontent));
                        if (reader2.ReadToFollowing("xs:documentation"))
                        {
                            {
                                elt.notes.Add(reader2.ReadElementString());
                            }

                            while (reader2.ReadToFollowing("xs:documentation"))
                            {
                                {
                                    elt.notes.Add(reader2.ReadElementString());
                                }
                            }
                        }
                        break;

                    case "xs:sequence":
                        try
                        {
                            trEltSequence(child, elt);
                        }
                        catch (XmlException exc)
                        {
                            Main.erreurs++;
                            erreur = "Error trEltSequence " + exc.Message + " at line"
                            + exc.LineNumber;
                        }

                        break;

                    case "xs:simpleContent":
                        break;
                    default:
                        break;
                }
            }

            if (elt.type != "")
            {
                if (elt.type != "")
                {
                    elt.name = anonymqualif + "_" + member.name;
                    if (!DicDocEltFromXSDlByName.ContainsKey(elt.name))
                        DicDocEltFromXSDlByName.Add(elt.name, elt);
                }
            }
            return elt;
        }
        /// <summary>
        /// TrimEnd removes every trailing 's', so "Readings" gives "Reading" and "Class" gives
        /// "Cla".
        /// </summary>
        public string removeS(string chain)
        {
            string result = chain;
            result = result.TrimEnd('s');
            return result;
        }


        /// <summary>
        /// Reverse of BuildMapforprimitivetypes for the XSD primitives that have a CIM spelling;
        /// filled only once.
        /// </summary>
        static void BuildCIMMapfromprimitivetypes(
          Dictionary<string, string> map)
        {
            if (map.Count > 0)
                return;
            map.Add("integer", CD.GetIntegerType());
            // "float" and "double" map to fixed CIM names; the other primitives map to CD's type
            // names or to capitalised forms.
            map.Add("float", "Float");
            map.Add("boolean", CD.GetBooleanType());
            map.Add("string", CD.GetStringType());
            map.Add("double",  "Double");
            map.Add("time", "Time");
            map.Add("date", "Date");
            map.Add("dateTime", "DateTime");

            map.Add("decimal", "Decimal");
            map.Add("duration", "Duration");

        }

        /// <summary>
        /// Consumes a complexContent block and dispatches its direct children: xs:element goes to
        /// traitmember and xs:extension to traitextcont. xs:restriction and other children are
        /// ignored.
        /// </summary>
        private void trEltComplexContent(XmlReader reader, DocElement elt)
        {
            XmlDocument docmembers = new XmlDocument();
            // ReadOuterXml leaves the reader after the block, so traitdiv continues without
            // another Read.
            docmembers.LoadXml(reader.ReadOuterXml());
            try
            {
                foreach (XmlNode child in docmembers.DocumentElement.ChildNodes)
                {
                    /// on peut avoir ici des elements ou des extensions (heritage)
                    string xchild = child.Name;
                    switch (xchild)
                    {
                        case "xs:element":

                            string ssschild = child.OuterXml;
                            traitmember(ssschild, elt);
                            break;
                        case "xs:extension":
                            string ssschild2 = child.OuterXml;
                            traitextcont(ssschild2, elt);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (XmlException)
            {
                Main.erreurs++;
            }
        }
    }
}

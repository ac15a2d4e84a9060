namespace CimSyntaxGen
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    using EA;

    /// <summary>
    /// static helpers on the model shared by the commands; those of the same name in RDFLAutilitaires are handed on
    /// </summary>
    internal static class RDFutilitaires
    {
        public static StreamWriter reportlog = null;
        /// <summary>the permutations computed by setper</summary>
        public static ArrayList resulpermutation = new ArrayList();
        /// <summary>the progress bar of a long treatment, null when there is none</summary>
        public static Progression Barre = null;
        private static readonly ConstantDefinition CD = new ConstantDefinition();

        public class Progression
        {
            public bool go = true;
            public string text = "";
        }

        public static void barreupdate(Progression barre, string text)
        {
            if (barre != null) barre.text = text;
        }

        /// <summary>
        /// asks for the file to write through a save dialog and returns its path ("" when cancelled)
        /// </summary>
        public static string SelectFile(string ext)
        {
            string fichier = "";
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = ext + " files (*." + ext + ")|*." + ext + "|All files (*.*)|*.*";
                dialog.DefaultExt = ext;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    fichier = dialog.FileName;
                }
            }
            return fichier;
        }

        public static int CompareStringsByLength(string x, string y)
        {
            int retval = x.Length.CompareTo(y.Length);
            return retval != 0 ? retval : string.CompareOrdinal(x, y);
        }

        public static int CompareElementsbyName(Element x, Element y)
        {
            return string.CompareOrdinal(x.Name, y.Name);
        }

        public static int CompareElementIDsbyName(long x, long y)
        {
            return CompareElementsbyName(Main.Repo.GetElementByID((int)x), Main.Repo.GetElementByID((int)y));
        }

        public static int CompareEltConnectorsbyRoleName(Connector x, Connector y)
        {
            return string.CompareOrdinal(x.SupplierEnd.Role + x.ClientEnd.Role, y.SupplierEnd.Role + y.ClientEnd.Role);
        }

        /// <summary>
        /// collects recursively the elements of the given type of a package and its sub packages
        /// </summary>
        public static List<Element> getTypedElements(Package package, List<Element> resultList, string type)
        {
            resultList.AddRange(getTypedOneLevelElements(package, new List<Element>(), type));
            foreach (Package p in package.Packages)
            {
                getTypedElements(p, resultList, type);
            }
            return resultList;
        }

        public static List<Element> getTypedOneLevelElements(Package package, List<Element> resultList, string type)
        {
            foreach (Element e in package.Elements)
            {
                if (e.Type == type) resultList.Add(e);
            }
            return resultList;
        }

        public static List<Element> getAllElements(Package package, List<Element> resultList, string stereotype)
        {
            return RDFLAutilitaires.getAllElements(package, resultList, stereotype);
        }

        public static List<Package> getAllPackages(Package package, List<Package> resultList)
        {
            return RDFLAutilitaires.getAllPackages(package, resultList);
        }

        public static List<Element> getStereotypedElements(Package package, List<Element> resultList, List<string> stereolist)
        {
            return RDFLAutilitaires.getStereotypedElements(package, resultList, stereolist);
        }

        public static List<long> getAllPackID(long pid, List<long> resultList)
        {
            return RDFLAutilitaires.getAllPackID(pid, resultList);
        }

        public static Element getElementBasedonElement(Element elem)
        {
            return RDFLAutilitaires.getElementBasedonElement(elem);
        }

        public static Element getElementOriginBasedonElement(Element elem)
        {
            return RDFLAutilitaires.getElementOriginBasedonElement(elem);
        }

        public static void buildDicsElem(Package package)
        {
            RDFLAutilitaires.buildDicsElem(package);
        }

        /// <summary>
        /// the element at the other end of a connector
        /// </summary>
        public static Element getTheotherend(Repository repo, Element elt, Connector con)
        {
            return repo.GetElementByID(con.ClientID == elt.ElementID ? con.SupplierID : con.ClientID);
        }

        /// <summary>
        /// [0] the other ConnectorEnd, [1] the id (long) of the element at the other end
        /// </summary>
        public static ArrayList getOtherend(Element elt, Connector con)
        {
            if (con.ClientID == elt.ElementID)
            {
                return new ArrayList { con.SupplierEnd, (long)con.SupplierID };
            }
            return new ArrayList { con.ClientEnd, (long)con.ClientID };
        }

        /// <summary>
        /// puts in resulpermutation every permutation of the given list
        /// </summary>
        public static void setper(ArrayList liste)
        {
            resulpermutation = new ArrayList();
            permute(new ArrayList(), liste);
        }

        private static void permute(ArrayList debut, ArrayList reste)
        {
            if (reste.Count == 0)
            {
                resulpermutation.Add(debut);
                return;
            }
            for (int i = 0; i < reste.Count; i++)
            {
                ArrayList suite = new ArrayList(debut) { reste[i] };
                ArrayList autres = new ArrayList(reste);
                autres.RemoveAt(i);
                permute(suite, autres);
            }
        }

        /// <summary>
        /// fills mothers with the ids of the ancestors of an element through its generalizations, nearest first
        /// </summary>
        public static void GetMothersClass(long eltid, List<long> mothers)
        {
            foreach (Connector con in Main.Repo.GetElementByID((int)eltid).Connectors)
            {
                if ((con.Type == "Generalization") && (con.ClientID == eltid) && !mothers.Contains(con.SupplierID))
                {
                    mothers.Add(con.SupplierID);
                    GetMothersClass(con.SupplierID, mothers);
                }
            }
        }

        /// <summary>
        /// the names of an element and of its ancestors
        /// </summary>
        public static string GetInheritancePath(Repository repo, long eltid, List<long> mothers)
        {
            string path = repo.GetElementByID((int)eltid).Name;
            foreach (long id in mothers)
            {
                path += " -> " + repo.GetElementByID((int)id).Name;
            }
            return path;
        }

        /// <summary>
        /// fills ascendants with the element and its ancestors by id
        /// </summary>
        public static void getInheritanceEltById(Repository repo, Element elt, Dictionary<long, Element> ascendants)
        {
            ascendants[elt.ElementID] = elt;
            List<long> mothers = new List<long>();
            GetMothersClass(elt.ElementID, mothers);
            foreach (long id in mothers)
            {
                ascendants[id] = repo.GetElementByID((int)id);
            }
        }

        /// <summary>
        /// the GUID of the connector a connector is based on, held by its IBO tag ("" when it has none)
        /// </summary>
        public static string getBasedOnConnectoryGUID(Repository repo, string conGUID)
        {
            Connector con = repo.GetConnectorByGuid(conGUID);
            if (con == null) return "";
            foreach (ConnectorTag tag in con.TaggedValues)
            {
                if (tag.Name == CD.GetIBOTagValue()) return tag.Value;
            }
            return "";
        }

        /// <summary>
        /// the GUID of the element an element is based on, held by its IBO tag ("" when it has none)
        /// </summary>
        public static string getParentGuid(Element elt)
        {
            foreach (TaggedValue tag in elt.TaggedValues)
            {
                if (tag.Name == CD.GetIBOTagValue()) return tag.Value;
            }
            return "";
        }

        public static string getEltParentGuid(Element elt)
        {
            return getParentGuid(elt);
        }

        /// <summary>
        /// adds the ids of the packages a package is based on through its IsBasedOn dependencies, up to their origin
        /// </summary>
        public static void getPackagesOrigineIBO(long packid, Dictionary<long, Package> dicpackbyid, List<long> packageids)
        {
            Package pack = dicpackbyid[packid];
            foreach (Connector con in pack.Connectors)
            {
                if ((con.Type == "Dependency") && con.StereotypeEx.Contains(CD.GetIsBasedOnStereotype()) && (con.ClientID == pack.Element.ElementID))
                {
                    foreach (Package p in dicpackbyid.Values)
                    {
                        if ((p.Element.ElementID == con.SupplierID) && !packageids.Contains(p.PackageID))
                        {
                            packageids.Add(p.PackageID);
                            getPackagesOrigineIBO(p.PackageID, dicpackbyid, packageids);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// the model (root package) that holds a package
        /// </summary>
        public static Package GetModelPackage(Package pack, Repository repo)
        {
            while (pack.ParentID != 0)
            {
                pack = repo.GetPackageByID(pack.ParentID);
            }
            return pack;
        }

        /// <summary>
        /// the class and the property named by a sawsdl:modelReference (uri#Class.property): [0] class, [1] property or ""
        /// </summary>
        public static string[] GetCleanSwsdl(string reference)
        {
            string nom = reference.Substring(reference.LastIndexOfAny(new char[] { '#', '/', ':' }) + 1);
            int point = nom.IndexOf('.');
            return point < 0 ? new string[] { nom, "" } : new string[] { nom.Substring(0, point), nom.Substring(point + 1) };
        }

        public static string RemoveRc(string ss)
        {
            return ss.Replace("\r", " ").Replace("\n", " ");
        }

        /// <summary>
        /// a multiplicity as written in the RDF schema: "1" gives "1..1", "*" gives "0..n"
        /// </summary>
        public static string eten(string multi)
        {
            string m = multi.Replace("*", "n");
            if (m == "n") return "0..n";
            return m.Contains("..") ? m : m + ".." + m;
        }

        /// <summary>
        /// builds the dictionary of all the packages of the repository by id
        /// </summary>
        public static void buildDicrepobyid(Repository repo, Dictionary<long, Package> dicpackbyid)
        {
            foreach (Package model in repo.Models)
            {
                foreach (Package p in getAllPackages(model, new List<Package>()))
                {
                    dicpackbyid[p.PackageID] = p;
                }
            }
        }
    }
}

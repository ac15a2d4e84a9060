using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EA;
using System.Text;
using System.IO;
using Microsoft.Win32;




namespace CimSyntaxGen
{
	internal class HtmlEsmpDocumentation
	{
		/// <summary>
		/// Log writer taken from Main.reportlog in the constructor; receives trace lines when
		/// pourtest is set and error lines from prodCompoundtype and GetPackageContainmentPath.
		/// </summary>
		public StreamWriter reportlog;

		/// <summary>
		/// Appends to the output file after the header template; this class closes it only on the
		/// constructor's failure path.
		/// </summary>
		public StreamWriter docfile;

		/// <summary>
		/// Full path of the image folder beside the output file, built in the constructor: for
		/// C:\out\doc.html it is C:\out\doc_images.
		/// </summary>
		private string nomrepimages = "";

		/// <summary>
		/// Static, so the last constructed instance decides it for all; when true most section
		/// headings and the datatype, compound and enumeration tables are left out.
		/// </summary>
		private static bool iec = false;

		/// <summary>
		/// Static list of the Class elements being documented, rebuilt and sorted by name at the
		/// start of each prodDoc.
		/// </summary>
		private static List<Element> ProfileClasses;

		/// <summary>
		/// Keys are exactly "datatype", "enumeration" and "compound", each holding element IDs
		/// without duplicates; getTypeElt can also return "", "Datatype" or "primitive", which are
		/// not keys and are therefore skipped by every ContainsKey check.
		/// </summary>
		public Dictionary<string, List<long>> TypeList;

		/// <summary>
		/// Public; read only by prodDoc(Repository, Package) when is351 is true, so a caller has to
		/// assign it (for example from buildListPrimitive) before that call.
		/// </summary>
		public List<Element> listprimitive;

		/// <summary>
		/// Static buffer collecting the HTML of abstract classes until prodDoc writes it after the
		/// concrete classes; the constructor replaces it with a fresh one.
		/// </summary>
		private static StringBuilder AbstractsBuffer = new StringBuilder();

		StringWriter sw = new StringWriter(AbstractsBuffer);

		/// <summary>
		/// Package selected in the tree when the constructor ran; prodDoc(Repository) uses its name
		/// in the "Detailed" heading even if the selection changed afterwards.
		/// </summary>
		private static Package lepackage = null;

		/// <summary>
		/// After the constructor's loop this holds the last package in repo.Models.
		/// </summary>
		public Package toppack;

		private Dictionary<long, string> dicNoteforClass;
		/// <summary>
		/// Package ID to relative image link, so prodPackage exports each package's diagrams only
		/// once.
		/// </summary>
		private Dictionary<long, string> dicPackim;
		private Repository repository;
		private Project project;
		private ConstantDefinition CD = new ConstantDefinition();

		/// <summary>
		/// Stereotypes that keep a class out of the plain class list: the non-class stereotypes
		/// plus every sub-profile stereotype; filled in prodDoc.
		/// </summary>
		private List<string> notpureclasses;

		/// <summary>
		/// Only the non-class stereotypes (enumeration, datatype, primitive, compound and literal
		/// "Datatype"); HasClassStereotype uses it to reject such elements even when they also
		/// carry a sub-profile stereotype.
		/// </summary>
		private List<string> notclassestereos;

		/// <summary>
		/// Current sub-profile stereotype; prodDoc sets it right before FindAll(HasClassStereotype)
		/// because that predicate takes no extra argument and reads it from here.
		/// </summary>
		private string subprofilestereotype;

		/// <summary>
		/// Sub-profile stereotypes from the config, reordered in the constructor; every lookup over
		/// it stops at the first contained stereotype, so this order decides which one wins.
		/// </summary>
		private List<string> SubprofilesStereos;

		/// <summary>
		/// IDs of classes already placed in a sub-profile group; HasClassStereotype adds to it so a
		/// class matching several sub-profiles is listed only under the first one.
		/// </summary>
		private List<long> dejatrouvee;

		/// <summary>
		/// When true, prodClass writes connector classification traces to reportlog.
		/// </summary>
		private bool pourtest;

		/// <summary>
		/// Public switch: enables the Primitives section in prodDoc(Repository, Package) and the
		/// "primitive" result of getTypeElt.
		/// </summary>
		public bool is351;

		private XMLParser XMLP;

        

		/// <summary>
		/// Path of the HTML output file.
		/// </summary>
		private string nomfichier = "";

		/// <summary>
		/// Prefix of every table and figure anchor name built by addSignetTable and
		/// addSignetFigure.
		/// </summary>
		private static string basesignet = "ESMP_"; 
		
		/// <summary>
		/// Running table count appended to table anchors; reset to 0 in the constructor.
		/// </summary>
		private static int rgtable = 0;
  
		/// <summary>
		/// Running figure count appended to figure anchors; unlike rgtable it is not reset by the
		/// constructor.
		/// </summary>
		private static int rgfigure = 0;
        
		/// <summary>
		/// Holds the DateTime ticks taken for the most recent anchor name.
		/// </summary>
		private static long compteursgnt = 0;

		/// <summary>
		/// Opens the output and prepares shared state; any failure inside the try shows a message
		/// box, closes docfile if it was already opened and rethrows to the caller.
		/// </summary>
		public HtmlEsmpDocumentation(Repository repo, bool foriec)
		{
			
		   // iec is static, so this assignment also changes the behaviour of any other instance.
		   iec = foriec;
			this.repository = repo;
			this.XMLP = new XMLParser();
			// Publishes the repository on a static of CIMSchemaGenerator for code that reads it
			// from there.
			CIMSchemaGenerator.Repos = repo;
			
			rgtable = 0;
			this.project = repository.GetProjectInterface();
			lepackage = repository.GetTreeSelectedPackage();
			this.XMLP = new XMLParser();
			// With the StereotypeNameSpaces option "Checked", the sub-profile stereotypes come as
			// one pipe-separated string: "A|B,C" gives the two entries "A" and "B,C", the second
			// being a composite stereotype.
			if (XMLP.GetXmlValueConfig("StereotypeNameSpaces") == "Checked")
			{
				string textsubprofilestereos = XMLP.GetXmlValueProfData("ListStereoNamespace");
				string[] listsubprofilestereos = textsubprofilestereos.Split('|');
				this.SubprofilesStereos = new List<string>(listsubprofilestereos);

			}
			else
			{
				this.SubprofilesStereos = new List<string>();
			}
			// Ordered with CompareStringsByLength and then reversed; since prodClass,
			// getAtrProfStereo and getEltProfStereo use substring containment and stop at the
			// first hit, this ordering decides which stereotype is chosen when one stereotype's
			// text contains another's.
			SubprofilesStereos.Sort(RDFutilitaires.CompareStringsByLength);
			SubprofilesStereos.Reverse();

			try
			{
					RegistryKey softkey;
					softkey = Registry.CurrentUser.OpenSubKey(@"Software\Sparx Systems\EAAddins\CimSyntaxGen");
				
					// Batch mode takes the path from the profile data and rejects a null or empty
					// one by throwing, which the catch below turns into a message box and a
					// rethrow.
					if (this.XMLP.GetXmlValueConfig("ModeBatch") == "Checked")
					{
						this.nomfichier = this.XMLP.GetXmlValueProfData("HtmlEsmpDocumentationFilePath");
						if (this.nomfichier == null || this.nomfichier == "")
						{
							throw new Exception(" Error in the configfile for HtmlDocumentationFilePath ");
						}
					}
					else
					{
						this.nomfichier = RDFutilitaires.SelectFile("html");
					}
					// Overwrites any existing output with the header template from the APPDATA
					// resource folder; AppendText then adds everything after that header.
					File.Copy(Environment.GetEnvironmentVariable("APPDATA") + Constants.CIMSYNTAXGEN_RES_PATH + "\\DocHtmlEsmpHeader.txt", this.nomfichier, true);
					this.docfile = File.AppendText(this.nomfichier);
					// Only the text before the first dot is kept: "my.doc.html" gives "my", so the
					// folder becomes "my_images".
					string[] lib = Path.GetFileName(this.nomfichier).Split('.');
					this.nomrepimages = Path.GetDirectoryName(this.nomfichier) + "\\" + lib[0]+"_images";
					// Any old image folder is deleted with its contents, so images from an earlier
					// run never remain next to the new document.
					if (System.IO.Directory.Exists(nomrepimages))
					{
						System.IO.Directory.Delete(nomrepimages,true);
					}
					Directory.CreateDirectory(nomrepimages);
					this.reportlog = Main.reportlog;
                    RDFutilitaires.reportlog = this.reportlog;
					ProfileClasses = new List<Element>();
					Collection models = repo.Models;
					this.toppack = null;
					// The loop only keeps the last model, so toppack is the last entry of
					// repo.Models.
					foreach (Package pa in models)
                    {
						this.toppack = pa;
                    }
					RDFutilitaires.buildDicsElem(this.toppack);
					this.dicPackim = new Dictionary<long, string>();
					
					// A fresh buffer and writer, since the static buffer can still hold text from
					// an earlier instance.
					AbstractsBuffer = new StringBuilder();
					sw = new System.IO.StringWriter(AbstractsBuffer);

					// Only these three keys are ever looked up or filled; any other classification
					// is ignored.
					this.TypeList = new Dictionary<string, List<long>>();
					this.TypeList.Add("datatype", new List<long>());
					this.TypeList.Add("enumeration", new List<long>());
					this.TypeList.Add("compound", new List<long>());
				
			}
			catch (Exception exp)
			{
				MessageBox.Show("An exception occured while reading the DocHtmlHeader.txt :" + exp.Message);
				if (docfile != null) docfile.Close();
				throw;
			}

		}


		/// <summary>
		/// Writes the body for pack in a fixed order: heading and model figure, IsBasedOn table,
		/// concrete classes grouped per sub-profile, active classes as roots, remaining classes,
		/// buffered abstract classes, then, unless the package name contains "contextual" or
		/// "Contextual", primitives, compounds, datatypes and enumerations.
		/// </summary>
		public void prodDoc(Repository repo, Package pack)
		{
			
			docfile.WriteLine("<body>");
			ProfileClasses = new List<Element>();
			RDFutilitaires.getTypedElements(pack, ProfileClasses, "Class");
			ProfileClasses.Sort(RDFutilitaires.CompareElementsbyName);
			docfile.WriteLine("<h2>" + pack.Name + "</h2>");
			docfile.WriteLine(" <h3> Overview of the model </h3>");
			// The "!#" and "##MXM##" markers are written as literal text; nothing in this class
			// replaces them.
			docfile.WriteLine("<p class=\"myparagraph\">!# shows the model. </p> ");
			
			docfile.WriteLine("<p class=\"myfigure\">");
			
			// Diagram images are written between the figure paragraph tags, so the img elements
			// land inside it.
			this.crePackageImage(pack);
			docfile.WriteLine("</p>");
			docfile.WriteLine("<p class=\"myparagraph\">  </p>");
			// addSignetFigure returns an opening anchor tag that the literal "</a>" here closes.
			docfile.WriteLine("<p class=\"myfigure-title\">" + addSignetFigure() + "Figure !#</a>  - "+pack.Name+"</p>");

			docfile.WriteLine("<h3> IsBasedOn relationships from the European style market profile</h3>");

			String texte = "<p class=\"myparagraph\">!# shows  the traceability dependency of the classes used in this package towards the upper level.</p>";
			ToDoc(texte, "0");
			texte = "<p class=\"mytable-title\">" + addSignetTable() + "Table !#</a>";
			texte += " - IsBasedOn dependency</p>";
			ToDoc(texte, "0");
			texte = "<table>";
			docfile.WriteLine(texte);
			// Header row first, then one row per class in name order, each showing the class and
			// the package path of the element it is based on.
			prodBasedOnEntete("0");

			foreach (Element el in ProfileClasses)
			{
				prodBasedOn(repo, el, "0");
			}
			texte = "</table>";
			docfile.WriteLine(texte);

			texte = "<p class=\"myparagraph\">##MXM##</p>";
			docfile.WriteLine(texte);



			// Rebuilt on each call because SubprofilesStereos is only fixed after construction;
			// the copy taken before AddRange keeps the non-class stereotypes apart.
			this.notpureclasses = new List<string>();
			this.notpureclasses.Add(this.CD.GetEnumStereotype());
			this.notpureclasses.Add("Datatype");
			this.notpureclasses.Add(this.CD.GetDatatypeStereotype());
			this.notpureclasses.Add(this.CD.GetPrimitiveStereotype());
			this.notpureclasses.Add(this.CD.GetCompoundStereotype());
			this.notclassestereos = new List<string>(notpureclasses);
			this.notpureclasses.AddRange(this.SubprofilesStereos);
			
			// Cleared per run so the duplicate check in HasClassStereotype starts empty.
			this.dejatrouvee = new List<long>();
			// One pass per sub-profile in the stored order; HasClassStereotype claims each matched
			// class in dejatrouvee, so a class with two sub-profile stereotypes appears only under
			// the first group it matches.
			for (Int32 i = 0; i < this.SubprofilesStereos.Count; i++)
			{
				String item = this.SubprofilesStereos[i];
				List<Element> TempProfileclasses = new List<Element>();
				this.subprofilestereotype = item;
				TempProfileclasses = ProfileClasses.FindAll(HasClassStereotype);
				TempProfileclasses.Sort(RDFutilitaires.CompareElementsbyName);
				if (TempProfileclasses.Count > 0)
				{
					docfile.WriteLine("<h1> Concrete Classes (" + item + ")</h1>");
					foreach (Element elt in TempProfileclasses)
					{
						prodClass(elt, false);
					}
				}
			}

			List<Element> OtherProfileclasses = new List<Element>();
			// Classes carrying none of notpureclasses' stereotypes, that is neither a type nor a
			// sub-profile class.
			OtherProfileclasses = ProfileClasses.FindAll(HasNotClassStereotype);
			List<Element> activeclasses = new List<Element>();
			foreach (Element el in OtherProfileclasses)
			{
				if (el.IsActive)
				{
                    {
						activeclasses.Add(el);
                    }
				}
			}
			// Active classes are taken out of the list so they are written once, first and flagged
			// as root classes.
			foreach (Element ff in activeclasses)
			{
				OtherProfileclasses.Remove(ff);
			}

			OtherProfileclasses.Sort(RDFutilitaires.CompareElementsbyName);
			docfile.WriteLine("<h3>Detailed " + pack.Name + "</h3>");

			foreach (Element el in activeclasses)
			{
				prodClass(el, true);
			}

			foreach (Element el in OtherProfileclasses)
			{
				prodClass(el, false);
			}
			// Abstract classes are written after all concrete ones; clearing the static buffer
			// stops them being written again by a later run.
			docfile.Write(AbstractsBuffer.ToString());
			AbstractsBuffer.Clear();

            // Type sections are skipped entirely for packages whose name contains "contextual" in
            // either capitalisation.
            if((!pack.Name.Contains("contextual")) && (!pack.Name.Contains("Contextual")))
            {
                // Adds every class of the package to its TypeList bucket, on top of the types
                // prodAttribute already recorded from attribute types while the classes were
                // written.
                foreach (Element el in ProfileClasses)
                {
					String ttypee = getTypeElt(el);
                    if (this.TypeList.ContainsKey(ttypee))
                    {
                        if (!this.TypeList[ttypee].Contains(el.ElementID))
                        {
							this.TypeList[ttypee].Add(el.ElementID);
                        }
                    }
                }
                if (is351)
                {
                    if (!iec)
                    {
                        this.docfile.WriteLine("<h3>Primitives</h3>");
                    }
                    // Two passes over listprimitive: unnamed primitives first (prodPrimitiveType
                    // writes only their notes), then named ones with their headings.
                    foreach (Element alt in this.listprimitive)
                    {
                        if (alt.Name == "")

                            this.prodPrimitiveType(alt);

                    }
                    foreach (Element alt in this.listprimitive)
                    {
                        if (alt.Name != "")

                            this.prodPrimitiveType(alt);

                    }


                }
                if (!iec)
                    this.docfile.WriteLine("<h3>Datatypes</h3>");

                // majCompoundList appends the compounds reached through compound attributes in
                // unsorted order, hence the second sort after it.
                if (this.TypeList["compound"].Count > 0)
                    this.TypeList["compound"].Sort(RDFutilitaires.CompareElementIDsbyName);

				if(!iec)
					this.majCompoundList();
				this.TypeList["compound"].Sort(RDFutilitaires.CompareElementIDsbyName);
				foreach (long llt in this.TypeList["compound"])
                {
					
                    // Stored IDs are longs but GetElementByID takes an Int32, hence the cast.
                    this.prodCompoundtype(Main.Repo.GetElementByID((Int32)llt));
                }
				
                if (this.TypeList["datatype"].Count > 0)
                {
                    this.TypeList["datatype"].Sort(RDFutilitaires.CompareElementIDsbyName);
                }
				// With iec true no datatype tables are written, although the IDs were still
				// collected and sorted.
				if (!iec)
				{
					foreach (long llt in this.TypeList["datatype"])
					{

						this.prodDatatype(Main.Repo.GetElementByID((Int32)llt));
					}
				}

				if (!iec)
					this.docfile.WriteLine("<h3>Enumerations</h3>");

                // The intro paragraph is written whenever enumerations exist, even with iec true
                // when no tables follow.
                if (this.TypeList["enumeration"].Count > 0)
                {
                    texte = "<p class=\"myparagraph\">The list of enumerations used for the " + pack.Name + " is as follows:</p>";
                    docfile.WriteLine(texte);
                    this.TypeList["enumeration"].Sort(RDFutilitaires.CompareElementIDsbyName);
                }
                {
                    List<String> unitsList = new List<string>();
                    foreach (long llt in this.TypeList["enumeration"])
                    {
                        String eny = Main.Repo.GetElementByID((Int32)llt).Name;
                        if (!iec)
                        {
                            // Enumerations whose name contains "TypeList" or equals
                            // "UnitMultiplier" or "UnitSymbol" get no table and are collected once
                            // each into a bullet list below; with iec true neither tables nor this
                            // list are produced.
                            if (eny.Contains("TypeList") || (eny == "UnitMultiplier") || (eny == "UnitSymbol"))
                            {
                                if (!unitsList.Contains(eny))
                                {
                                    unitsList.Add(eny);
                                }
                            }
                            else
                            {
                                this.prodEnumeration(Main.Repo.GetElementByID((Int32)llt));
                            }
                        }

                    }
                    if (unitsList.Count > 0)
                    {
                        texte = "<ul type=\"disc\">";
                        docfile.WriteLine(texte);
                        foreach (string u in unitsList)
                        {
                            texte = "<li>" + u + "</li>";
                            docfile.WriteLine(texte);
                        }
                        texte = "</ul>";
                        docfile.WriteLine(texte);


                    }

                }
            }
		}


		/// <summary>
		/// Variant for the package selected in the tree: only classes found one level down, h1
		/// headings, no model figure, a separate Abstract Classes heading and no "contextual"
		/// check; TypeList only gets the types met in attribute rows, since there is no pass adding
		/// the package's own classes.
		/// </summary>
		public void prodDoc(Repository repo)
		{
			ProfileClasses = new List<Element>();
			Package topack = repo.GetTreeSelectedPackage();
			docfile.WriteLine("<body>");
			ProfileClasses = new List<Element>();
			// Only direct Class children are collected here, unlike the other overload.
			RDFutilitaires.getTypedOneLevelElements(topack, ProfileClasses, "Class");
			ProfileClasses.Sort(RDFutilitaires.CompareElementsbyName);
			docfile.WriteLine("---------------------------------------------------------------------");
			docfile.WriteLine("<h2> Document for package :" + topack.Name + "</h2>");
			docfile.WriteLine("---------------------------------------------------------------------");

			docfile.WriteLine("<h1> BasedOn classes</h1>");

			String texte = "<p class=\"myparagraph\">!# shows  the traceability dependency of the classes used in this package towards the upper level.";
			ToDoc(texte,"0");
			texte = "<p class=\"mytable-title\">" + addSignetTable() + "Table !#</a>";
			texte += " - IsBasedOn dependency";
			ToDoc(texte, "0");
			texte = "<table>";
			docfile.WriteLine(texte);
			prodBasedOnEntete("0");

			foreach (Element el in ProfileClasses)
			{
				prodBasedOn(repo,el, "0");
			}
			texte = "</table>";
			docfile.WriteLine(texte);

			texte = "<p class=\"myparagraph\">##MXM##</p>";
			docfile.WriteLine(texte);



			this.notpureclasses = new List<string>();
			this.notpureclasses.Add(this.CD.GetEnumStereotype());
			this.notpureclasses.Add("Datatype");
			this.notpureclasses.Add(this.CD.GetDatatypeStereotype());
			this.notpureclasses.Add(this.CD.GetPrimitiveStereotype());
			this.notpureclasses.Add(this.CD.GetCompoundStereotype());
			this.notclassestereos = new List<string>(notpureclasses);
			this.notpureclasses.AddRange(this.SubprofilesStereos);

			this.dejatrouvee = new List<long>();
			for (Int32 i = 0; i < this.SubprofilesStereos.Count; i++)
			{
				String item = this.SubprofilesStereos[i];
				List<Element> TempProfileclasses = new List<Element>();
				this.subprofilestereotype = item;
				TempProfileclasses = ProfileClasses.FindAll(HasClassStereotype);
				TempProfileclasses.Sort(RDFutilitaires.CompareElementsbyName);
				if (TempProfileclasses.Count > 0)
				{
					docfile.WriteLine("<h1> Concrete Classes ("+item+")</h1>");
					foreach (Element elt in TempProfileclasses)
					{
						prodClass(elt, false);
					}
				}
			}

			List<Element> OtherProfileclasses = new List<Element>();
			OtherProfileclasses = ProfileClasses.FindAll(HasNotClassStereotype);
			List<Element> activeclasses = new List<Element>();
			foreach (Element el in OtherProfileclasses)
			{
				if (el.IsActive)
				{
					{
						activeclasses.Add(el);
					}
				}
			}
			foreach (Element ff in activeclasses)
			{
				OtherProfileclasses.Remove(ff);
			}

			OtherProfileclasses.Sort(RDFutilitaires.CompareElementsbyName);
			// The heading uses lepackage, captured in the constructor, not topack.
			docfile.WriteLine("<h1>Detailed " + lepackage.Name + "</h1>");

			foreach (Element el in activeclasses)
			{
				prodClass(el, true);
			}

			foreach (Element el in OtherProfileclasses)
			{
				prodClass(el, false);
			}

			docfile.WriteLine("<h1>Abstract Classes</h1>");
			
			// The buffer is copied line by line and left as is.
			StringReader abss = new StringReader(AbstractsBuffer.ToString());
			while (true)
			{
				string s = abss.ReadLine();
				if (s == null) break;
				docfile.WriteLine(s);
			}


			//produce compound
			if (!iec)
				docfile.WriteLine("<h1>Compound types</h1>");
			
			// Compounds reached through compound attributes are added before sorting so they end
			// up in name order too.
			if (!iec)
				this.majCompoundList();
			if (TypeList["compound"].Count > 0)
			{
                TypeList["compound"].Sort(RDFutilitaires.CompareElementIDsbyName);
			}

			if (!iec)
			{
				foreach (long lii in this.TypeList["compound"])
				{

					this.prodCompoundtype(Main.Repo.GetElementByID((Int32)lii));
				}
			}


			//produce data types
			if (!iec)
				docfile.WriteLine("<h1>Datatypes</h1>");
			if (TypeList["datatype"].Count > 0)
			{
				TypeList["datatype"].Sort(RDFutilitaires.CompareElementIDsbyName);
				
			}

			if (!iec)
			{
				foreach (long lii in this.TypeList["datatype"])
				{
					this.prodDatatype(Main.Repo.GetElementByID((Int32)lii));
				}
			}
			

			//produce enumerations

			if (!iec)
				docfile.WriteLine("<h1>Enumerations</h1>");
			if (TypeList["enumeration"].Count > 0)
			{
				texte = "<p class=\"myparagraph\">The list of enumerations used for the " + topack.Name + " is as follows:</p>";
				docfile.WriteLine(texte);
				TypeList["enumeration"].Sort(RDFutilitaires.CompareElementIDsbyName);
			}

			if (!iec)
			{
				foreach (long lii in this.TypeList["enumeration"])
				{
					this.prodEnumeration(Main.Repo.GetElementByID((Int32)lii));
				}
			}

		}
		
		private void prodClass(Element elt, bool isroot)
		{
			String stls = elt.Name;
			String texte="";
			
			// The div id is the class name, and attribute and association rows get ids of the form
			// "Class.member", so member anchors are unique only while class names are.
			texte = "<div id=\"" + elt.Name + "\" class=\"group\">";
			ToDoc(texte, elt.Abstract);
			if (elt.Abstract == "1")
			{
				String subprofiletempo = "";
				foreach (string s in SubprofilesStereos)
				{
					if (elt.StereotypeEx.Contains(s))
					{
						subprofiletempo = s;
						break;
					}
				}
				if (subprofiletempo == "")
				{
					texte = "<h4 class=\"abstract\">" + elt.Name + "</h4>";
				}
				else
				{
					texte = "<h4 class=\"abstract\">" + elt.Name + " (" + subprofiletempo + ") </h4>";
				}
				this.sw.WriteLine(texte);
			}
			else
			{
				String ssin = "";
				if (isroot)
				{
					ssin = " root class";
				}
				texte = "<h4 class=\"concrete\">" + elt.Name + ssin + "</h4>";
				docfile.WriteLine(texte);
			}

			texte = brpNote(elt.Notes);
			ToDoc(texte, elt.Abstract);




			prodBasedOn(repository, elt, elt.Abstract, true);


			prodClassConstraint(elt, elt.Abstract);

			// Each NoteLink connector adds the text of the linked note element as a paragraph.
			foreach (Connector cc in elt.Connectors)
			{
				if (cc.Type == "NoteLink")
				{
					prodNote(elt, cc, elt.Abstract);
				}
			}

			List<long> dejael = new List<long>();
			Boolean twol = false;
			
			// Keyed by sub-profile stereotype plus "profile" for members that match none; the keys
			// exist only when the class has attributes or connectors respectively, hence the
			// ContainsKey checks later.
			Dictionary<string, List<EA.Attribute>> atrsubprofile = new Dictionary<string, List<EA.Attribute>>();
			Dictionary<string, List<Connector>> consubprofiles = new Dictionary<string, List<Connector>>();
			if (elt.Attributes.Count > 0)
			{
				String cls = elt.Name;
				foreach (String st in this.SubprofilesStereos)
				{
					atrsubprofile[st] = new List<EA.Attribute>();

				}
				atrsubprofile["profile"] = new List<EA.Attribute>();
				// Attributes are visited in name order and each goes to the first sub-profile
				// stereotype its own stereotype contains; composite stereotypes are normalised
				// with RedressStereo on both sides before the containment test.
				foreach (EA.Attribute att in SortAttributesByName(elt.Attributes))
				{
					string ss = att.Name;
					Boolean bout = false;
					String atrstereo = RDFLAutilitaires.RedressStereo(att.StereotypeEx);
					foreach (string s in SubprofilesStereos)
					{
						if (s.Contains(","))
						{
							String stereod = RDFLAutilitaires.RedressStereo(s);
							if (atrstereo.Contains(stereod))
							{
								atrsubprofile[s].Add(att);
								bout = true;
								break;
							}
						}
						else
						{
							if (atrstereo.Contains(s))
							{
								atrsubprofile[s].Add(att);
								bout = true;
								break;
							}
						}
					}
					if(!bout)
					{ 

						atrsubprofile["profile"].Add(att);
					}
				}

			}
			// Only Association and Aggregation connectors are sorted into groups; a connector
			// joins the first sub-profile found in the far element's or the connector's
			// stereotype, otherwise "profile", and other connector types are dropped.
			if (elt.Connectors.Count > 0)
			{
				foreach (string s in SubprofilesStereos)
				{
					consubprofiles[s] = new List<Connector>();

				}
				consubprofiles["profile"] = new List<Connector>();
				Boolean bout = false;
				Element othend = null;
				if(pourtest)
					reportlog.WriteLine("---------------- connectors of element  "+elt.Name+" -------------------------");

				foreach (Connector con in elt.Connectors)
				{
					bout = false;
					if (pourtest)
					{
						reportlog.WriteLine("--------   new connexion ------------- \r\n" +
									"type=" + con.Type );
					}
					foreach (string s in SubprofilesStereos)
					{
						
						{
							if (con.Type == "Association" || (con.Type == "Aggregation"))
							{
								// The far end is looked up again for every stereotype tried, so
								// othend is the last element fetched.
								othend = RDFutilitaires.getTheotherend(repository, elt, con);
								if (othend.StereotypeEx.Contains(s) || con.StereotypeEx.Contains(s))
								{
									if(!consubprofiles[s].Contains(con))
										consubprofiles[s].Add(con);
									if (pourtest)
									{
										reportlog.WriteLine("\t otherend=" + othend.Name + ", StereoEx=" +
												othend.StereotypeEx);
										reportlog.WriteLine("addcon in consubprofile[" + s + "]");
									}
									bout = true;
									break;
								}
							}

						}

					}
					if (!bout)
					{
						if (con.Type == "Association" || (con.Type == "Aggregation"))
						{
							consubprofiles["profile"].Add(con);
							if (pourtest)
							{
								reportlog.WriteLine("\t otherend=" + othend.Name + ", StereoEx=" +
													othend.StereotypeEx);
								reportlog.WriteLine("addcon in consubprofile[profile]");
							}

						}
					}
				}
			}

			twol = false;
			
			// A sub-profile gets a Native Members block when it has attributes or
			// ThereIsLegitimateConnexion accepts one of its connectors; the attribute table is
			// opened and closed in both cases, so it can be empty.
			foreach (String t in this.SubprofilesStereos)
			{
				
				if ((atrsubprofile.ContainsKey(t) && atrsubprofile[t].Count > 0) ||
					ThereIsLegitimateConnexion(elt,consubprofiles,t) )
				{
					twol = true;
					texte = "<h3>Native Members (" + t + ")</h3>";
					ToDoc(texte, elt.Abstract);
					texte = "<table>";
					ToDoc(texte, elt.Abstract);
					prodAttributeEntete(elt.Abstract);
					if (atrsubprofile.ContainsKey(t) && atrsubprofile[t].Count>0)
					{
						foreach (EA.Attribute att in atrsubprofile[t])
						{
							dejael.Add(att.AttributeID);
							prodAttribute(elt, att, elt.Abstract);
						}
					}
					if (twol)
					{
						texte = "</table>";
						ToDoc(texte, elt.Abstract);
						texte = texte = " <p class=\"myparagraph\">##MXM##</p>";
						docfile.WriteLine(texte);
					}

					// prodAssoc opens the association table itself on the first row it writes and
					// bumps this counter through ref, so the table is closed only when it was
					// opened.
					Int32 howmanypatts = 0;
					if (consubprofiles.ContainsKey(t) && consubprofiles[t].Count > 0)
					{
						foreach (Connector con in consubprofiles[t])
						{
							if (con.Type == "Association" || (con.Type == "Aggregation")) 
							{

								{
									prodAssoc(repository, elt, con, elt.Abstract, ref howmanypatts);
									
								}
							}
						}
					}
					if (howmanypatts > 0)
					{
						texte = "</table>";
						ToDoc(texte, elt.Abstract);
						texte =  " <p class=\"myparagraph\">##MXM##</p>";
						docfile.WriteLine(texte);
					}
				}
			}
			twol = false;
			// The main attribute table appears whenever the class has attributes, listing only
			// those left in "profile"; when all went to sub-profiles it stays empty.
			if (elt.Attributes.Count > 0)
			{
				twol = true;
				texte = "<p class=\"myparagraph\"> !# shows all attributes of " + elt.Name + ".";
				ToDoc(texte, elt.Abstract);
				texte = "<p class=\"mytable-title\">" + addSignetTable() + "Table  !#</a>";
				String lelepackelt = repository.GetPackageByID(elt.PackageID).Name;
				texte = texte + " - Attributes of " + lelepackelt + "::" + elt.Name;
				ToDoc(texte, elt.Abstract);
				texte = "<table>";
				ToDoc(texte, elt.Abstract);
				prodAttributeEntete(elt.Abstract);
				if (atrsubprofile.ContainsKey("profile"))
				{
					foreach (EA.Attribute att in atrsubprofile["profile"])
					{
						dejael.Add(att.AttributeID);
						prodAttribute(elt, att, elt.Abstract);
					}
				}
				if (twol)
				{
					texte = "</table>";
					ToDoc(texte, elt.Abstract);
					texte = " <p class=\"myparagraph\">##MXM##</p>";
					docfile.WriteLine(texte);
				}
			}
			// Connectors in "profile" are kept only if isConElligible accepts them and are then
			// ordered by role name before being written.
			if (consubprofiles.ContainsKey("profile")  && consubprofiles["profile"].Count>0 && consubprofiles["profile"].Count > 0)
			{
				if (!twol)
				{
					twol = true;
					texte = "<h3>Native Members</h3>";
					ToDoc(texte, elt.Abstract);
				}
				if (consubprofiles.ContainsKey("profile"))
				{
					Int32 howmanypatts = 0;
					List<Connector> con2profil = new List<Connector>();
					foreach (Connector con in consubprofiles["profile"])
					{
						if (isConElligible(elt, con))
						{
							try
							{
								con2profil.Add(con);
							}
							catch(Exception exp)
							{
								MessageBox.Show(exp.Message);
							}
						}
					}
					con2profil.Sort(RDFutilitaires.CompareEltConnectorsbyRoleName);
					foreach (Connector con in con2profil)
					{
						if (con.Type == "Association" || (con.Type == "Aggregation"))
						{
							prodAssoc(repository, elt, con, elt.Abstract, ref howmanypatts);
						}
					}
					if (howmanypatts > 0)
					{
						texte = "</table>";
						ToDoc(texte, elt.Abstract);
						texte = " <p class=\"myparagraph\">##MXM##</p>";
						docfile.WriteLine(texte);
					}
				}
			}
			texte = "</div>";
			ToDoc(texte, elt.Abstract);
		}

		/// <summary>
		/// Writes the three-column header (multiplicity, name/type, description) used by
		/// prodAttribute rows.
		/// </summary>
		private void prodAttributeEntete(String isabstract)
		{
			String texte = "<tr>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"mytable-col-heading\">mult. </p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"mytable-col-heading\">Attribute name / type </p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"mytable-col-heading\">Description </p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "</tr>";
			ToDoc(texte, isabstract);
		}
        /// <summary>
        /// Writes the four-column header matching the rows prodRestrict writes.
        /// </summary>
        private void prodRestrictEntete(String isabstract)
        {
            String texte = "<tr>";
            ToDoc(texte, isabstract);
            texte = "<td>";
            ToDoc(texte, isabstract);
            texte = "<p class=\"mytable-col-heading\"> Name  </p>";
            ToDoc(texte, isabstract);
            texte = "</td>";
            ToDoc(texte, isabstract);
            texte = "<td>";
            ToDoc(texte, isabstract);
            texte = "<p class=\"mytable-col-heading\"> Constraint  </p>";
            ToDoc(texte, isabstract);
            texte = "</td>";
            ToDoc(texte, isabstract);
            texte = "<td>";
            ToDoc(texte, isabstract);
            texte = "<p class=\"mytable-col-heading\"> Type  </p>";
            ToDoc(texte, isabstract);
            texte = "</td>";
            ToDoc(texte, isabstract);
            texte = "<td>";
            ToDoc(texte, isabstract);
            texte = "<p class=\"mytable-col-heading\"> Expression of constraint  </p>";
            ToDoc(texte, isabstract);
            texte = "</td>";
            ToDoc(texte, isabstract);
            texte = "</tr>";
            ToDoc(texte, isabstract);
        }

        /// <summary>
        /// Writes the three-column header (literal, code, description) matching prodMember rows.
        /// </summary>
        private void prodEnumEntete(String isabstract)
		{
			String texte = "<tr>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"mytable-col-heading\">Literal </p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"mytable-col-heading\"> Code  </p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"mytable-col-heading\">Description </p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "</tr>";
			ToDoc(texte, isabstract);
		}

		/// <summary>
		/// Writes one attribute row: "[lower..upper]", the name with id "Class.attribute", the
		/// type, and the notes with line breaks. A classified type also registers the classifier in
		/// TypeList, which is how types reached only through attributes get a section later.
		/// </summary>
		private void prodAttribute(Element elt, EA.Attribute at, String isabstract)
		{
			
			String texte = "<tr>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"mytable-cell\">[" + at.LowerBound + ".." + at.UpperBound + "]</p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td class=\"type\">";
			ToDoc(texte, isabstract);
			texte = "<p class=\"mytable-cell\" id=\"" + elt.Name + "." + at.Name + "\">" + at.Name + " </p>";
			ToDoc(texte, isabstract);

			texte = "<p class=\"mytable-cell\">";
			ToDoc(texte, isabstract);
			// ClassifierID 0 means no linked element, so the attribute's Type text is printed as
			// typed in the model.
			if (at.ClassifierID == 0)
			{

				texte = at.Type;
			}
			else
			{
				Element tel = Main.Repo.GetElementByID(at.ClassifierID);
				texte = tel.Name;
				String typp = getTypeElt(tel);

				// For example an attribute typed by an enumeration element with ID 42 adds 42 to
				// TypeList["enumeration"] once, however many attributes use it.
				if (this.TypeList.ContainsKey(typp))
				{
					if (!this.TypeList[typp].Contains(tel.ElementID))
					{
						this.TypeList[typp].Add(tel.ElementID);
					}
				}
			}
			
			ToDoc(texte, isabstract);

			texte = "</p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"mytable-cell\">" + brNote(at.Notes) + "</p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "</tr>";
			ToDoc(texte, isabstract);
		}
        /// <summary>
        /// Closes the compound list over compound-typed attributes: every pass adds unseen compound
        /// classifiers of listed compounds and repeats while the count grew. If A holds an
        /// attribute of compound B, and B one of C, the first pass adds B, the second C, the third
        /// adds nothing and stops.
        /// </summary>
        private void majCompoundList()
        {
			int nbinit = TypeList["compound"].Count;
			// Iterates a copy because the loop appends to the real list.
			List<Int64> newlist = new List<Int64>(TypeList["compound"]);
            foreach (long el in newlist)
            {
				Element elem = repository.GetElementByID((Int32)el);
				foreach(EA.Attribute elt in elem.Attributes)
                {
					if (elt.ClassifierID != 0)
                    {
						Element asstyp = Main.Repo.GetElementByID(elt.ClassifierID);
						if (asstyp.StereotypeEx.Contains(this.CD.GetCompoundStereotype()) && !this.TypeList["compound"].Contains(asstyp.ElementID))
                        {
							this.TypeList["compound"].Add(asstyp.ElementID);
                        }
                    }
                }
            }
			// Terminates because IDs are added only when absent, so the count grows only while
			// unseen compounds remain.
			if (this.TypeList["compound"].Count != nbinit)
				majCompoundList();
        }

        /// <summary>
        /// Writes a row for an inherited attribute: bounds, the name followed by its sub-profile
        /// stereotype in parentheses when getAtrProfStereo finds one, and an "inherited from" cell
        /// naming elt.
        /// </summary>
        private void prodInheritedAttribute(Element elt, EA.Attribute at, String isabstract)
		{
			String texte = "<tr>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"cardinality\">" + at.LowerBound + ".." + at.UpperBound + "</p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			texte = "<td>";
			ToDoc(texte, isabstract);
			String stereoatr = getAtrProfStereo(at);
			if (stereoatr == "")
			{
				texte = "<p class=\"name\">" + at.Name + " </p>";
			}
			else
			{
				texte = "<p class=\"name\">" + at.Name + " (" + stereoatr + ")  </p>";
			}
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td class=\"type\">";
			ToDoc(texte, isabstract);
			texte = "<p class=\"type\">";
			ToDoc(texte, isabstract);
			
			if (at.ClassifierID == 0)
			{
				
				texte = at.Type;
			}
			else
			{
				texte = Main.Repo.GetElementByID(at.ClassifierID).Name;
			}
			texte = "</p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p>inherited from" + elt.Name + "</p>";
			ToDoc(texte, isabstract);
			texte = "</p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "</tr>";
			ToDoc(texte, isabstract);
		}

		/// <summary>
		/// Writes the three-column header for association rows (multiplicity, class/role,
		/// description).
		/// </summary>
		private void prodAssocEntete(String isabstract)
		{
			String texte = "<tr>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"name\" >mult. </p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"name\" >Class name / Role </p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"name\" >Description </p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "</tr>";
			ToDoc(texte, isabstract);
		}

		/// <summary>
		/// Writes one association-end row for elt when elt's own end is an aggregate and the far
		/// end has a role; needtable is shared by the caller across calls so the intro, table
		/// title, opening tag and header are written only before the first row.
		/// </summary>
		private void prodAssoc(Repository repo, Element elt, Connector con, String isabstract, ref Int32 needtable)
		{
			// The shared ConexesID counter is reset before con is wrapped in a Connexion.
			CIMSchemaGenerator.ConexesID = 0;
			CIMSchemaGenerator.Connexion oasso = new CIMSchemaGenerator.Connexion(con);
			ConnectorEnd con_to_elt;

			Element fo;
			ConnectorEnd other;
			
			// Picks the far end: when elt is the source, the target end, role and element are
			// shown and elt's own end is the source.
			if (oasso.Source_element.ElementID == elt.ElementID)
			{
				con_to_elt = oasso.Target;
				fo = oasso.Target_element;
				other = oasso.Source;
			}
			else
			{
				con_to_elt = oasso.Source;
				fo = oasso.Source_element;
				other = oasso.Target;
			}

			string othersidemult = con_to_elt.Cardinality;
			String texte;
			Boolean yap = false;
			// A bare "1" is widened to "1..1"; other cardinalities such as "0..*" are shown
			// unchanged.
			if (othersidemult == "1")
			{
				othersidemult = "1..1";
			}
			if (other.Aggregation != 0)
			{
				yap = true;
			}
			// Rows require a non-zero aggregation on elt's own end and a non-empty far role; other
			// ends produce nothing.
			if (yap && con_to_elt.Role != "")
			{
				if (needtable == 0)
				{
					texte = "<p class=\"myparagraph\"> !#";
					texte = texte + " shows all association ends of " + elt.Name + " with other classes.";
					ToDoc(texte, elt.Abstract);
					texte = "<p class=\"mytable-title\">" + addSignetTable() + "Table  !#</a>";
					String lepackelt = repository.GetPackageByID(elt.PackageID).Name;
					texte = texte + " - Association ends of " + lepackelt + "::" + elt.Name + " with other classes";


					ToDoc(texte, elt.Abstract);
					texte = "<table>";
					ToDoc(texte, elt.Abstract);
					prodAssocEntete(elt.Abstract);
					// After this the counter is non-zero, so later calls with the same counter
					// skip the table opening.
					needtable = needtable + 1;
				}
				texte = "<tr>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"cardinality\">" + "[" + othersidemult + "]" + "</p>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"name\" id=\"" + elt.Name + "." + con_to_elt.Role + "\">" + fo.Name + "</p>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"type\">";
				ToDoc(texte, isabstract);
				texte = con_to_elt.Role;
				ToDoc(texte, isabstract);
				texte = "</p>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"type\">" + brNote(con_to_elt.RoleNote);
				ToDoc(texte, isabstract);
				texte = "<br/>";
				ToDoc(texte, isabstract);
				texte = " Association Based On : <br/>";
				ToDoc(texte, isabstract);
				// The based-on connector is looked up twice, once for each of its two ends, the
				// client end above and the supplier end below the separator.
				texte = prodAssocIsBasedOn(repo, con)[0] + "<br/>";
				ToDoc(texte, isabstract);
				texte = "\t\t-----<br/>";
				ToDoc(texte, isabstract);
				texte = prodAssocIsBasedOn(repo, con)[1]+ "</p>";
				ToDoc(texte, isabstract);

				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "</tr>";
				ToDoc(texte, isabstract);
			}
		}


        /// <summary>
        /// Same end selection and filter as prodAssoc, but writes an inherited-association row
        /// without opening a table, with the far role tagged with its sub-profile stereotype when
        /// getEltProfStereo finds one.
        /// </summary>
        private void prodInheritedAssoc(Element elt, Connector con, String isabstract)
		{
			CIMSchemaGenerator.ConexesID = 0;
			CIMSchemaGenerator.Connexion oasso = new CIMSchemaGenerator.Connexion(con);
			ConnectorEnd con_to_elt;

			Element fo;
			ConnectorEnd other;

			if (oasso.Source_element.ElementID == elt.ElementID)
			{
				con_to_elt = oasso.Target;
				fo = oasso.Target_element;
				other = oasso.Source;
			}
			else
			{
				con_to_elt = oasso.Source;
				fo = oasso.Source_element;
				other = oasso.Target;
			}
			String texte;
			string othersidemult = con_to_elt.Cardinality;
			Boolean yap = false;
			if (othersidemult == "1")
			{
				othersidemult = "1..1";
			}
			if (other.Aggregation != 0)
			{
				yap = true;
			}
			if (yap && con_to_elt.Role != "")
			{
				texte = "<tr>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"cardinality\">" + othersidemult + "</p>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				String stereoelt = getEltProfStereo(fo);
				if (stereoelt == "")
				{
					texte = "<p class=\"name\" id=\"" + elt.Name + "." + con_to_elt.Role + "\">" + con_to_elt.Role + "</p>";
				}
				else
				{
					texte = "<p class=\"name\" id=\"" + elt.Name + "." + con_to_elt.Role + "\">" + con_to_elt.Role + " (" + stereoelt + ") </p>";
				}
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<td class=\"type\">";
				ToDoc(texte, isabstract);
				texte = "<p class=\"type\">";
				ToDoc(texte, isabstract);
				texte = fo.Name;
				ToDoc(texte, isabstract);
				texte = "</p>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p>inherited from" + elt.Name + "</a>";
				ToDoc(texte, isabstract);
				texte = "</p>";
				ToDoc(texte, isabstract);

				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "</tr>";
				ToDoc(texte, isabstract);
			}
		}

		/// <summary>
		/// Writes an enumeration section: heading, notes, an intro that speaks of "examples" for
		/// names containing "TypeList", and a literal table filled by prodMember in collection
		/// order.
		/// </summary>
		private void prodEnumeration(Element enumelt)
		{
			String texte = "";
			
			removestereo(this.CD.GetEnumStereotype(), enumelt.Name);
			texte = "<h4 class=\"enumerated\">" + enumelt.Name + " enumeration</h4>";
			docfile.WriteLine(texte);
			texte = brpNote(enumelt.Notes);
			docfile.WriteLine(texte);
			if(enumelt.Name.Contains("TypeList"))
				texte = "<p class=\"myparagraph\"> !# shows examples of literals for " + enumelt.Name + ".";
			else
				texte = "<p class=\"myparagraph\"> !# shows all literals of " + enumelt.Name;
            docfile.WriteLine(texte);
            texte = "<p class=\"mytable-title\">" + addSignetTable() + "Table  !#</a>";
			String lepackelt = repository.GetPackageByID(enumelt.PackageID).Name;
			texte = texte+" - Literals of "+ lepackelt + "::" + enumelt.Name;
			docfile.WriteLine(texte);
			texte = "<table>";
			docfile.WriteLine(texte);
			prodEnumEntete("0");
			foreach (EA.Attribute at in enumelt.Attributes)
			{
				this.prodMember(enumelt, at);
			}
			texte = "</table>";
			docfile.WriteLine(texte);
			texte = " <p class=\"myparagraph\">##MXM##</p>";
			docfile.WriteLine(texte);
			texte = "</div>";
			docfile.WriteLine(texte);
		}

		/// <summary>
		/// Writes a datatype section with notes, linked notes and an attribute table; the
		/// restrictions table follows only when at least one attribute has constraints, so a
		/// datatype with only const or static attributes gets no restrictions table.
		/// </summary>
		private void prodDatatype(Element dataelt)
		{
			String texte;
			texte = "<h4>" + dataelt.Name + " datatype</h4>";
			docfile.WriteLine(texte);

			texte = brpNote(dataelt.Notes);
			docfile.WriteLine(texte);

			if (dataelt.Connectors.Count > 0)
			{
				foreach (Connector con in dataelt.Connectors)
				{
					if (con.Type == "NoteLink")
					{
						prodNote(dataelt, con, "0");
					}
				}
			}
			texte = "<p class=\"myparagraph\"> !# shows all attributes of " + dataelt.Name + ".";
			docfile.WriteLine(texte);
			texte = "<p class=\"mytable-title\">" + addSignetTable() + "Table  !#</a>";
			String lepackelt = repository.GetPackageByID(dataelt.PackageID).Name;
			texte = texte + " - Attributes of " + lepackelt + "::" + dataelt.Name;
			
			docfile.WriteLine(texte);
			texte = "<table>";
			docfile.WriteLine(texte);
			prodAttributeEntete("0");
			
			Boolean otherone = false;
			foreach (EA.Attribute att in dataelt.Attributes)
			{
				prodAttribute(dataelt, att, "0");
				// Tracks whether any attribute has constraints; with none the method returns right
				// after the attribute table.
				if (att.Constraints.Count > 0)
					otherone = true;
				
			}

			
			texte = "</table>";
			docfile.WriteLine(texte);
			texte = " <p class=\"myparagraph\">##MXM##</p>";
			docfile.WriteLine(texte);
			if (!otherone)
				return;
			texte = "<p class=\"myparagraph\"> !# shows all restrictions applied to the attributes  of " + dataelt.Name + ".";
			docfile.WriteLine(texte);
			texte = "<p class=\"mytable-title\">" + addSignetTable() + "Table  !#</a>";
			lepackelt = repository.GetPackageByID(dataelt.PackageID).Name;
			texte = texte + " - Restrictions of attributes for  " + lepackelt + "::" + dataelt.Name;
			docfile.WriteLine(texte);
            texte = "<div>";
            docfile.WriteLine(texte);
            texte = "<table>";
			docfile.WriteLine(texte);
            prodRestrictEntete("0");
			foreach (EA.Attribute att in dataelt.Attributes)
			{
				prodRestrict(dataelt,att, "0");
			}
			
			texte = "</table>";
			docfile.WriteLine(texte);
			texte = " <p class=\"myparagraph\">##MXM##</p>";
			docfile.WriteLine(texte);
            texte = "</div>";
            docfile.WriteLine(texte);
        }
		
		/// <summary>
		/// Unnamed primitives get no heading, only their notes.
		/// </summary>
		private void prodPrimitiveType(Element dataelt)
		{
			String texte;
			if(dataelt.Name!="")
			{ 
				texte = "<h4>" + dataelt.Name + " primitive</h4>";
				docfile.WriteLine(texte);
			}
			texte = brpNote(dataelt.Notes);
			docfile.WriteLine(texte);
		}
		
			/// <summary>
			/// Writes one literal row: name, the code from getEnumCode (empty when there is no code
			/// tag) and the notes with line breaks.
			/// </summary>
			private void prodMember(Element enumelt, EA.Attribute at)
		{
			this.docfile.WriteLine("<tr>");
			this.docfile.WriteLine("<td>");
			this.docfile.WriteLine("<p class=\"name\">" + at.Name + "</p>");
			
			this.docfile.WriteLine("</td>");
			this.docfile.WriteLine("<td>");
			this.docfile.WriteLine("<p class=\"cardinality\"> " + getEnumCode(at) + " </p>");
			this.docfile.WriteLine("</td>");
			this.docfile.WriteLine("<td>");
			this.docfile.WriteLine("<p class=\"comment\">" + brNote(at.Notes) + "</p>");
			this.docfile.WriteLine("</td>");
			this.docfile.WriteLine("</tr>");
		}
		
		/// <summary>
		/// Writes a compound section whose attributes are ordered by their first appearance per Pos
		/// value; attributes sharing a Pos with an earlier one are not written.
		/// </summary>
		private void prodCompoundtype(Element dataelt)
		{
			String texte;
			texte = "<h4>" + dataelt.Name + " compound</h4>";
			docfile.WriteLine(texte);
			texte = brpNote(dataelt.Notes);
			docfile.WriteLine(texte);
			texte = "<p class=\"myparagraph\"> !# shows all attributes of " + dataelt.Name + ".";
			docfile.WriteLine(texte);
			texte = "<p class=\"mytable-title\">" + addSignetTable() + "Table  !#</a>";
			String lepackelt = repository.GetPackageByID(dataelt.PackageID).Name;
			texte = texte + " - Attributes of " + lepackelt + "::" + dataelt.Name;
			docfile.WriteLine(texte);
			texte = "<table>";
			docfile.WriteLine(texte);
			prodAttributeEntete("0");
			int f = 0;
			// Maps each Pos to the collection index of the first attribute with it: Pos values
			// [0,1,1] give {0:0, 1:1}, so the third attribute is skipped.
			Dictionary<int, int> lposes = new Dictionary<int, int>();
			foreach (EA.Attribute att in dataelt.Attributes)
			{
				if (!lposes.ContainsKey(att.Pos))
				{
					lposes.Add(att.Pos, f);
				}
				f++;
			}
			// Distinct Pos values in collection order; the loop below writes one attribute per
			// value.
			List<int> ltp = new List<int>();

            for (Int16 i = 0; i < dataelt.Attributes.Count;i+=1)
			{
				EA.Attribute att = (EA.Attribute)dataelt.Attributes.GetAt(i);
				if (!ltp.Contains(att.Pos))
				{
					ltp.Add(att.Pos);
				}
			}
			foreach (Int32 j in ltp)
			{
				if (lposes[j] < dataelt.Attributes.Count)
				{
					prodAttribute(dataelt, (EA.Attribute)dataelt.Attributes.GetAt((Int16)lposes[j]),"0");
				}
                else
                {
					reportlog.WriteLine("Error the attribute position " + lposes[j].ToString() + "of "+ dataelt.Name + "exceeds the maximumum index");
                }
			}
			texte = "</table>";
			docfile.WriteLine(texte);
			texte = "<p class=\"myparagraph\">##MXM##</p>";
			docfile.WriteLine(texte);
			texte = "</div>";
			docfile.WriteLine(texte);
		}



		/// <summary>
		/// The note element is the end of the NoteLink that is not elt; an ID of 0 leaves the text
		/// empty, giving just "-" in the paragraph.
		/// </summary>
		private void prodNote(Element elt, Connector con, String isabstract)
		{
			long notid = 0;

			if (elt.ElementID == con.ClientID)
            {
				notid = con.SupplierID;
            }
            else
            {
				notid = con.ClientID;
            }
			String nt = "";
			if (notid != 0)
			{ 
				nt = Main.Repo.GetElementByID((Int32)notid).Notes;
			}
			nt.ToCharArray();
			String texte = "<p class=\"note\">-" + brNote(nt) + "</p>";
			ToDoc(texte, isabstract);

		}

		/// <summary>
		/// Writes the two-column header for the IsBasedOn table.
		/// </summary>
		private void prodBasedOnEntete(String isabstract)
		{
			String texte = "<tr>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"name\">Name </p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"name\">Complete IsBasedOn Path </p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "</tr>";
			ToDoc(texte, isabstract);

		}
		
		
		/// <summary>
		/// Writes one IsBasedOn row: the class name and the package path plus name of the element
		/// returned by getElementOriginBasedonElement.
		/// </summary>
		private void prodBasedOn(Repository repo,Element elt, String isabstract)
		{
			String texte = "";
			texte = "<tr>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			texte = "<p class=\"name\" >" + elt.Name + " </p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "<td>";
			ToDoc(texte, isabstract);
			Element eltbase = RDFutilitaires.getElementOriginBasedonElement(elt);

			texte = "<p class=\"name\" >" + GetPackageContainmentPath(eltbase) + "::" + eltbase.Name + "</p>";
			ToDoc(texte, isabstract);
			texte = "</td>";
			ToDoc(texte, isabstract);
			texte = "</tr>";
			ToDoc(texte, isabstract);
		}

		  /// <summary>
		  /// Class-header form: does nothing unless classheader is true, then writes an
		  /// "IsBasedOn:" paragraph with the package path and name of the element from
		  /// getElementBasedonElement.
		  /// </summary>
		  private void prodBasedOn(Repository repo, Element elt, String isabstract, Boolean classheader)
		{
			
			String texte = "";


				if (!classheader)
					return;
				Element eltbase = RDFutilitaires.getElementBasedonElement(elt);

				texte = "<p class=\"name\" > IsBasedOn: ";
				repo.GetPackageByID(eltbase.PackageID);
				texte = texte + " " + GetPackageContainmentPath(eltbase) + "::" + eltbase.Name;
				ToDoc(texte, isabstract);
			
		}
		/// <summary>
		/// Exports the package's diagrams once per package ID and writes an h2 link to the cached
		/// image, opening in a named target window.
		/// </summary>
		private void prodPackage(long packid, String isabstract)
		{
			String packname = repository.GetPackageByID((Int32)packid).Name;
			if(!this.dicPackim.ContainsKey(packid))
            {
				String lepackName = Main.Repo.GetPackageByID((Int32)packid).Name;
				String imagepackname = Path.GetFileName(this.nomrepimages) + "\\" + lepackName + XMLP.GetXmlValueConfig("ImageExt");
				// The cached link is relative to the document: the image folder's name plus the
				// package name and ".bmp", so the HTML only resolves it next to that folder.
				imagepackname = Path.GetFileName(this.nomrepimages) + "\\" + lepackName + ".bmp";

				String imagelink = imagepackname;
				imagepackname = Path.GetFileName(this.nomrepimages) + "\\" + lepackName + XMLP.GetXmlValueConfig("ImageExt");
				imagepackname = this.nomrepimages + "\\" + lepackName +".bmp";
				
				dicPackim.Add(packid, imagelink);
				Collection myco = Main.Repo.GetPackageByID((Int32)packid).Diagrams;
				if (myco.Count>0)
                {
					String guid = ((Diagram)myco.GetAt(0)).DiagramGUID;
					// The first diagram is also exported as "<package>.bmp", which is the file the
					// cached link points to.
					project.PutDiagramImageToFile(guid, imagepackname, 1);
					for (Int16 i = 0; i < myco.Count; i++)
					{
						imagepackname = this.nomrepimages + "\\" + lepackName + "_"+((Diagram)myco.GetAt(i)).Name + XMLP.GetXmlValueConfig("ImageExt");
						// Each diagram is exported in the configured extension, with type flag 0
						// for ".emf" and 1 otherwise, and again as ".bmp"; the diagram is closed
						// after each export.
						if (XMLP.GetXmlValueConfig("ImageExt") == ".emf")
						{
							project.PutDiagramImageToFile(((Diagram)myco.GetAt(i)).DiagramGUID, imagepackname, 0);
						}
						else
						{
							project.PutDiagramImageToFile(((Diagram)myco.GetAt(i)).DiagramGUID, imagepackname, 1);
						}
						repository.CloseDiagram(((Diagram)myco.GetAt(i)).DiagramID);
						imagepackname = this.nomrepimages + "\\" + lepackName + "_" + ((Diagram)myco.GetAt(i)).Name + ".bmp";
						project.PutDiagramImageToFile(((Diagram)myco.GetAt(i)).DiagramGUID, imagepackname, 1);
						repository.CloseDiagram(((Diagram)myco.GetAt(i)).DiagramID);

					}
				}
				

			}
			String texte = " <h2>";
			texte = texte + "<a href=\"" + this.dicPackim[packid]+"\" target=\"_blanc\">";
			texte = texte + Main.Repo.GetPackageByID((Int32)packid).Name + " </a></h2>";
			ToDoc(texte, isabstract);

		}
		
		/// <summary>
		/// Routes output: "1" goes to the abstract buffer through sw, any other value, including
		/// the "0" most callers pass, goes to docfile.
		/// </summary>
		private void ToDoc(String texte,String typbuf)
        {
			if (typbuf == "1")
			{
				this.sw.WriteLine(texte);
			}
			else
			{
				this.docfile.WriteLine(texte);
			}

		}

		/// <summary>
		/// Returns the attributes ordered by name with Array.Sort's default string comparison, so
		/// "zeta", "alpha" come back as "alpha", "zeta"; two attributes with the same name make the
		/// dictionary Add throw.
		/// </summary>
		private List<EA.Attribute> SortAttributesByName(Collection col)
        {
			List<EA.Attribute> retour = new List<EA.Attribute>();
			Dictionary<String, EA.Attribute> al = new Dictionary<string, EA.Attribute>();
			foreach(EA.Attribute att in col)
            {
				al.Add(att.Name, att);
            }
			String[] cles = new String[] { };
			Dictionary<string, EA.Attribute>.KeyCollection keyColl = al.Keys;
			cles = new string[keyColl.Count];
			keyColl.CopyTo(cles, 0);
			Array.Sort(cles);
			for (Int32 w = 0; w < cles.Length; w++)
			{
				retour.Add(al[cles[w]]);
			}
			return retour;
        }



		/// <summary>
		/// Writes a single table cell with the default value, prefixed "FixedValue=" when the
		/// attribute is const or static and "DefaultValue=" otherwise, followed by one line per
		/// recognised constraint.
		/// </summary>
		private void OldprodRestrict(Element elt, EA.Attribute at, String isabstract)
		{
            string texte = "<td>";
			ToDoc(texte, isabstract);
			// Default
			Boolean isfixed = at.IsConst;
			//1 if the attribute is marked as constant/fixed value (default=0)
			Boolean isdefault = at.IsStatic; 
			// 1 if the attribute is marked as static/default value (default=0)
			String pref = "DefaultValue=";
			if (isfixed || isdefault)
				pref = "FixedValue=";
			if (at.Default != "")
			{
				texte = "<p class=\"mytable-cell\">" + pref + at.Default + "</p>";
				ToDoc(texte, isabstract);
			}

			if (at.Constraints.Count > 0)
			{
				String constortype = "";
				String restrICode = "";
				foreach (AttributeConstraint atcons in at.Constraints)
				{
					constortype = atcons.Notes;
					if (atcons.Type == "OCL")
					{
						int firstind = constortype.IndexOf("->");
						int firstpar = constortype.IndexOf('(');
						int lastpar = constortype.IndexOf(')');
						// For OCL the text is cut from just after the start of "->" up to and
						// including the first ')': "x->max(5)" gives ">max(5)".
						if (lastpar > firstind)
							restrICode = constortype.Substring(firstind + 1, lastpar - firstind);
					}
					else
					if ((atcons.Type == "INV") || (atcons.Type == "Invariant"))
					{
						// Invariant constraints are shown as ">" followed by their notes.
						restrICode = ">" + constortype;
					}
					if (restrICode != "")
					{
						texte = "<p class=\"mytable-cell\"> Constraint=" + restrICode + "</p>";
						ToDoc(texte, isabstract);
					}
				}
			}
			texte = "</td>";
			ToDoc(texte, isabstract);
		}

		/// <summary>
		/// Writes restriction rows for one attribute: one for const ("Constant") and one for static
		/// ("Fixed"), each with the default value, plus one per constraint with its name, type and
		/// the constraint notes as written.
		/// </summary>
		private void prodRestrict(Element elt, EA.Attribute at, String isabstract)
        {
			string texte;
			if (at.IsConst)
			{

				texte = "<tr>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"mytable-cell\">" + at.Name + "</p>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"mytable-cell\">Constant</p>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"mytable-cell\"></p>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"mytable-cell\">" + at.Default.ToString() + "</p>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "</tr>";
				ToDoc(texte, isabstract);
			}
			if (at.IsStatic)
			{
				texte = "<tr>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"mytable-cell\">" + at.Name + "</p>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"mytable-cell\">Fixed</p>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"mytable-cell\"></p>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "<td>";
				ToDoc(texte, isabstract);
				texte = "<p class=\"mytable-cell\">" + at.Default.ToString() + "</p>";
				ToDoc(texte, isabstract);
				texte = "</td>";
				ToDoc(texte, isabstract);
				texte = "</tr>";
				ToDoc(texte, isabstract);
			}
			if (at.Constraints.Count > 0)
			{
				String constortype = "";
				String restrICode = "";
				foreach (AttributeConstraint atcons in at.Constraints)
				{
					texte = "<tr>";
					ToDoc(texte, isabstract);
					texte = "<td>";
					ToDoc(texte, isabstract);
					texte = "<p class=\"mytable-cell\">" + at.Name + "</p>";
					ToDoc(texte, isabstract);
					texte = "</td>";
					ToDoc(texte, isabstract);

					texte = "<td>";
					ToDoc(texte, isabstract);
					texte = "<p class=\"mytable-cell\">" + atcons.Name + "</p>";
					ToDoc(texte, isabstract);
					texte = "</td>";
					ToDoc(texte, isabstract);

					constortype = atcons.Notes;
					texte = "<td>";
					ToDoc(texte, isabstract);
					texte = "<p class=\"mytable-cell\">" + atcons.Type + "</p>";
					ToDoc(texte, isabstract);
					texte = "</td>";
					ToDoc(texte, isabstract);


					texte = "<td>";
					ToDoc(texte, isabstract);

					if (atcons.Type == "OCL")
					{
						int firstind = constortype.IndexOf("->");
						int firstpar = constortype.IndexOf('(');
						int lastpar = constortype.IndexOf(')');
						if (lastpar > firstind)
							restrICode = constortype.Substring(firstind + 1, lastpar - firstind);
					}
					else
					if ((atcons.Type == "INV") || (atcons.Type == "Invariant"))
					{
						restrICode = ">" + constortype;
					}
					// Empty constraint notes leave the expression cell empty.
					if (constortype != "")
					{
						texte = "<p class=\"mytable-cell\">" + constortype + "</p>";
						ToDoc(texte, isabstract);
					}
					texte = "</td>";
					ToDoc(texte, isabstract);
					texte = "</tr>";
					ToDoc(texte, isabstract);
				}
			}
		}


        

        
        /// <summary>
        /// Classifies an element for TypeList; the checks run in order and a later match overwrites
        /// an earlier one, so an element matching both the enumeration and compound stereotypes
        /// counts as "compound". Plain classes return "".
        /// </summary>
        private String getTypeElt(Element el)
        {
			String retour = "";
            if (el.StereotypeEx.Contains(this.CD.GetEnumStereotype())|| (el.Type == "Enumeration"))
            {
				retour = "enumeration";
            }   
			if(el.StereotypeEx.Contains(this.CD.GetDatatypeStereotype()))
			{
				retour = "datatype";
			}

			if(el.StereotypeEx.Contains(this.CD.GetCompoundStereotype()))
			{
				retour = "compound";
			}

			// The lowercase "datatype" test returns "Datatype", which is not a TypeList key, so
			// such elements are not collected.
			if (el.StereotypeEx.Contains("datatype"))
			{
				retour = "Datatype";
			}
			if (is351)
			{
				if (el.StereotypeEx.Contains(this.CD.GetPrimitiveStereotype()))
				{
					retour = "primitive";
				}
			}
			return retour;
        }

		/// <summary>
		/// Only constraints of type "Invariant" are written, as name={notes}.
		/// </summary>
		private void prodClassConstraint(Element elt, String isabstract)
		{
			String texte;
			foreach (Constraint at in elt.Constraints)
			{
				if (at.Type == "Invariant")
				{
					texte = "<p class=\"note\"><b>constraint:</b>" + at.Name + "={" + at.Notes+"}</p>";
					ToDoc(texte, isabstract);
				}
			}
		}
      

		/// <summary>
		/// Returns two strings describing the ends of the connector con is based on, client first,
		/// each as "Package::Element.role[cardinality]"; when no such connector is found it shows a
		/// warning and returns two empty strings.
		/// </summary>
		private string[] prodAssocIsBasedOn(Repository repo,Connector con)
        {
			String gu = RDFutilitaires.getBasedOnConnectoryGUID(repo, con.ConnectorGUID);
			Connector newcon = repo.GetConnectorByGuid(gu);
			String[] retour = { "", "" };
			if (newcon != null)
			{
				Element elt1 = repo.GetElementByID(newcon.ClientID);
				Element elt2 = repo.GetElementByID(newcon.SupplierID);
				ConnectorEnd c1 = newcon.ClientEnd;
				ConnectorEnd c2 = newcon.SupplierEnd;
				retour[0] = repo.GetPackageByID(elt1.PackageID).Name + "::" + elt1.Name + "." + c1.Role;
				retour[0] = retour[0] + "[" + c1.Cardinality + "]";
				retour[1] = repo.GetPackageByID(elt2.PackageID).Name + "::" + elt2.Name + "." + c2.Role;
				retour[1] = retour[1] + "[" + c2.Cardinality + "]";

				return retour;
			}
			else
			{
				MessageBox.Show("WARNING there is a problem in the model the association de roles: "+"ClientRole=" + con.ClientEnd.Role+ ",SupplierRole="+ con.SupplierEnd.Role + "\n\r modele not build with CimContextor");
				return retour;
			}

		}

		/// <summary>
		/// Joins the lines of ss with "&lt;br/&gt;"; "\r" characters stay, so "a\r\nb" becomes
		/// "a\r&lt;br/&gt;b".
		/// </summary>
		private String brNote(String ss)
        {
			String birk = "";
			string[] splitted = ss.Split('\n');
			for (Int32 i = 0; i < splitted.Length; i++)
            {
				if (i!=0)
					birk = birk + "<br/>" + splitted[i] ;
                else
				{ 

					birk = birk  + splitted[i];
				}
			}
			birk.Replace("\n", " ");
			return birk;
        }



		/// <summary>
		/// Wraps every line of ss in its own paragraph; an empty note yields one empty paragraph.
		/// </summary>
		private String brpNote(String ss)
        {
			String birk = "";
			string[] splitted = ss.Split('\n');
			for (Int32 i = 0; i < splitted.Length; i++)
			{
				if (i != 0)
					birk = birk + "<p class=\"myparagraph\">"  + splitted[i] +  "</p>";
				else
				{
					birk = birk + "<p class=\"myparagraph\">" + splitted[i] + "</p>";
				}
			}
			birk.Replace("\n", " ");
			return birk;
		}

		/// <summary>
		/// FindAll predicate for the current subprofilestereotype. It matches when the element
		/// stereotype contains it (or, for "Class", is empty or contains "Class") and contains no
		/// non-class stereotype; it also claims the element in dejatrouvee, so a repeated match
		/// returns false.
		/// </summary>
		public Boolean HasClassStereotype(Element elt)
        {
			Boolean sortie = false;
			if (this.subprofilestereotype == "Class")
			{
				if ((elt.StereotypeEx == "") || ((elt.StereotypeEx.Contains("Class"))))
				{
					sortie = true;
				}
			}
			if (!this.subprofilestereotype.Contains(","))
			{
				
				if (elt.StereotypeEx.Contains(this.subprofilestereotype))
				{
					sortie = true;
					foreach (string nt in this.notclassestereos)
					{
						if (elt.StereotypeEx.Contains(nt))
						{
							sortie = false;
							break;
						}
					}
				}
			}
			else
			{ 
				// For a composite stereotype each ArrayList setper leaves in
				// RDFutilitaires.resulpermutation is joined with commas and tested; the first one
				// contained decides.
				RDFutilitaires.setper(new System.Collections.ArrayList(this.subprofilestereotype.Split(',')));
				for (int i = 0; i < RDFutilitaires.resulpermutation.Count; i++)
				{
					string s = "";
					for (int j = 0; j < ((System.Collections.ArrayList)RDFutilitaires.resulpermutation[i]).Count; j++)
					{
						s = s + (string)((System.Collections.ArrayList)RDFutilitaires.resulpermutation[i])[j] + ",";
					}
					s = s.Trim(',');
					if (elt.StereotypeEx.Contains(s))
					{
						sortie = true;
						foreach (string nt in this.notclassestereos)
						{
							if (elt.StereotypeEx.Contains(nt))
							{
								sortie = false;
								break;
							}
						}
						break;
					}
				}
			}
			// The claim is a side effect of the predicate, so running FindAll twice for the same
			// stereotype returns nothing the second time.
			if (sortie)
			{
				if (!this.dejatrouvee.Contains(elt.ElementID))
				{
					this.dejatrouvee.Add(elt.ElementID);
				}
				else
                {
					sortie = false;
                }
			}
			return sortie;
        }

		/// <summary>
		/// True unless the element stereotype contains any entry of notpureclasses; an empty
		/// stereotype is simply true, since the first check does not change the result.
		/// </summary>
		public Boolean HasNotClassStereotype(Element elt)
        {
			Boolean sortie = true;
			if (elt.StereotypeEx == "")
			{
				sortie = true;
			}
			foreach (string nt in this.notpureclasses)
			{
				if (elt.StereotypeEx.Contains(nt))
				{
					sortie = false;
					break;
				}
			}
			return sortie;
        }


		/// <summary>
		/// Returns the first sub-profile stereotype that StereoExContainsStereo finds in the
		/// attribute's stereotype, or "" when none matches.
		/// </summary>
		private String getAtrProfStereo(EA.Attribute atr)
        {
			String retour = "";
			foreach (String s in this.SubprofilesStereos)
			{
				if (RDFLAutilitaires.StereoExContainsStereo(atr.StereotypeEx, s))
				{
					retour = s;
					break;
				}
			}
			return retour;
        }

		/// <summary>
		/// Same lookup as getAtrProfStereo applied to an element's stereotype.
		/// </summary>
		private String getEltProfStereo(Element elt)
        {
			String retour = "";
			foreach (String s in this.SubprofilesStereos)
			{
				
				if (RDFLAutilitaires.StereoExContainsStereo( elt.StereotypeEx, s))
				{
					retour = s;
					break;
				}
			}
			return retour;
		}

		/// <summary>
		/// True when the stereotype's list holds an Association or Aggregation whose far-end
		/// cardinality is "1", "1..1" or "0..1", or whose far end is marked "Navigable".
		/// </summary>
		private Boolean ThereIsLegitimateConnexion(Element el,Dictionary<string, List<Connector>> consubprofiles,String stereo)
        {
			Boolean sortie = false;
			if (consubprofiles.ContainsKey(stereo) && consubprofiles[stereo].Count > 0)
			{
				foreach(Connector con in consubprofiles[stereo])
                {
					if ((con.Type == "Association" || (con.Type == "Aggregation")))
                    {
						String card = getOtherEndCardinality(el, con);
						ConnectorEnd otheren = ((ConnectorEnd)RDFutilitaires.getOtherend(el,con)[0]);
						if (((card == "1") || (card == "1..1") || (card == "0..1")) || 
						    (otheren.Navigable == "Navigable"))
						{
							sortie = true;
							break;
						}
					}
				}
			}
			return sortie;
        }

		/// <summary>
		/// Returns the cardinality of the end opposite el; for a connector whose client and
		/// supplier are both el, the second test wins and the client end is used.
		/// </summary>
		private String getOtherEndCardinality(Element el, Connector con)
        {
			String retour = "";
			if ((con.Type == "Association" || (con.Type == "Aggregation")))
			{
				ConnectorEnd con_to_elt = null;
				if (con.ClientID == el.ElementID)
				{
					con_to_elt = con.SupplierEnd;
				}
				if (con.SupplierID == el.ElementID)
				{
					con_to_elt = con.ClientEnd;
				}
				retour = con_to_elt.Cardinality;
			}
			return retour;
		}
		
		/// <summary>
		/// Compares stereotypes as comma-separated sets ignoring order: "A,B" and "B,A" are equal.
		/// The length check comes first, so "A,B" and "A, B" are not.
		/// </summary>
		public Boolean CompareCompositeStereo(String stereo1,String stereo2)
        {
			if (stereo1.Length != stereo2.Length)
				return false;
			if ((!stereo1.Contains(",")) && (!stereo2.Contains(",")))
            {
				if (stereo1 == stereo2)
					return true;
				else
                    return false;
            }
            else
            {
				string[] lis1 = stereo1.Split(',');
				List<String> lis1s = new List<String>(lis1);
				lis1s.Sort();
				string[] lis2 = stereo2.Split(',');
				List<String> lis2s = new List<String>(lis2);
				lis2s.Sort();
				if (lis1s.Count != lis2s.Count)
					return false;
				for (Int32 i = 0; i < lis1s.Count; i++)
                {
					if (lis1s[i]!=lis2s[i])
                    {
						return false; ;
                    }
                }
				return true;
			}
        }
		
		/// <summary>
		/// Removes the first occurrence of stereo and trims commas at both ends: ("E", "A,E") gives
		/// "A,", trimmed to "A".
		/// </summary>
		private string removestereo(String stereo, String ss)
        {
			if (!ss.Contains(stereo))
				return ss;
            else
            {
				int l = stereo.Length;
				int deb = ss.IndexOf(stereo);

				return ss.Remove(deb, l).Trim(',');

			}
        }

		/// <summary>
		/// Returns an opening anchor tag whose name is basesignet, the current ticks and the
		/// incremented table counter, e.g. ticks 9000 and counter 3 give basesignet + "90003";
		/// callers close it with "&lt;/a&gt;".
		/// </summary>
		private static String addSignetTable()
		{
			
			
			rgtable = rgtable + 1;
			compteursgnt= System.DateTime.Now.Ticks;
			String retour = "<a name=\"" + basesignet + compteursgnt.ToString() + rgtable.ToString() +"\">";
			return retour;
		}

		/// <summary>
		/// Same as addSignetTable but counts figures.
		/// </summary>
		private static String addSignetFigure()
		{

			

			rgfigure = rgfigure + 1;
			compteursgnt = System.DateTime.Now.Ticks;
			String retour = "<a name=\"" + basesignet + compteursgnt.ToString() + rgfigure.ToString() + "\">";
			return retour;
		}

		/// <summary>
		/// Returns the value of the attribute's code tag; with several such tags the last one wins,
		/// with none "" is returned.
		/// </summary>
		private String getEnumCode(EA.Attribute att)
		{
			String retour = "";
			foreach (EA.AttributeTag tag in att.TaggedValues)
			{
				if (tag.Name == this.CD.GetEnumCodeTag())
				{
					retour = tag.Value;
				}
			}
			return retour;
		}

		/// <summary>
		/// True when elt is the end with Aggregation equal to 1 and the opposite end has a role;
		/// other aggregation values do not qualify.
		/// </summary>
		public Boolean isConElligible(Element el, Connector con)
        {
			Boolean retour = false;
			if ((con.Type == "Aggregation") || (con.Type == "Association"))
			{
				if ((el.ElementID == con.SupplierID) && (con.SupplierEnd.Aggregation == 1) && (con.ClientEnd.Role != ""))
				{
					retour = true;
				}
				if ((el.ElementID == con.ClientID) && (con.ClientEnd.Aggregation == 1) && (con.SupplierEnd.Role != ""))
				{
					retour = true;
				}

			}
			return retour;
        }

		private void crePackageImage(Package pack)
		{
			String texte = "";
			
			String packName = pack.Name;

			Collection myco = pack.Diagrams;
			// Exports every diagram of pack into the image folder in the configured format and as
			// ".bmp", and embeds an img for each diagram whose name does not contain "IsBasedOn".
			if (myco.Count > 0)
			{
				String guid = ((Diagram)myco.GetAt(0)).DiagramGUID;
				String imagepackname = nomrepimages;
				project.PutDiagramImageToFile(guid, imagepackname, 1);
				for (Int16 i = 0; i < myco.Count; i++)
				{
					imagepackname = this.nomrepimages + "\\" + packName + "_" + ((Diagram)myco.GetAt(i)).Name + XMLP.GetXmlValueConfig("ImageExt");
					if (XMLP.GetXmlValueConfig("ImageExt") == ".emf")
					{
						project.PutDiagramImageToFile(((Diagram)myco.GetAt(i)).DiagramGUID, imagepackname, 0);
					}
					else
					{
						project.PutDiagramImageToFile(((Diagram)myco.GetAt(i)).DiagramGUID, imagepackname, 1);
					}
					repository.CloseDiagram(((Diagram)myco.GetAt(i)).DiagramID);
					imagepackname = this.nomrepimages + "\\" + packName + "_" + ((Diagram)myco.GetAt(i)).Name + ".bmp";
					project.PutDiagramImageToFile(((Diagram)myco.GetAt(i)).DiagramGUID, imagepackname, 1);
					repository.CloseDiagram(((Diagram)myco.GetAt(i)).DiagramID);
					String aaaa = ((Diagram)myco.GetAt(i)).Name;
					if (!aaaa.Contains("IsBasedOn"))
                    {
						// The src uses only the folder name, so the image resolves relative to the
						// HTML file and the page must stay next to its image folder.
						texte = "<img class=\"myfigure\" src=\"" + Path.GetFileName(this.nomrepimages)  + "\\" + packName+"_" + aaaa + XMLP.GetXmlValueConfig("ImageExt") + "\" border=\"0\"  width=\"80%\"  alt=\"\">";
						ToDoc(texte, "0");
					}
				}
			}
		}


	/// <summary>
	/// Builds the package path of el from the root down, joined with "::" and without a leading
	/// "Model": packages Model &gt; IEC &gt; Core give "IEC::Core". A null element or any exception
	/// shows a message, logs it and returns "".
	/// </summary>
	public String GetPackageContainmentPath(Element el)
        {
			String retour = "";
			try
			{ 
			if (el!=null)
				{
					List<String> path = new List<String>();
					DirectPackageContainmentPath(repository.GetPackageByID(el.PackageID), path);
					// Names were gathered child first, so reversing puts the root first before the
					// leading "Model" is dropped.
					path.Reverse();
					if (path[0] == "Model")
						path.Remove("Model");
					StringBuilder bchemin = new StringBuilder();
					path.ForEach((name) =>
					{
						bchemin.Append("::" + name);
						return;
					});

					// Each name was prefixed with "::", so trimming leading colons removes the
					// first separator.
					retour = bchemin.ToString().TrimStart(':');
					return retour;
				}
				else
				{ 
					MessageBox.Show("error GetPackageBasedOnContainmentPath el==null");
					this.reportlog.WriteLine("\n\t error GetPackageBasedOnContainmentPath el==null\n");
					return retour;
				}
			}
			catch(Exception exp)
            {
				MessageBox.Show("Error  GetPackageBasedOnContainmentPath ");
				this.reportlog.WriteLine("\n\t\t Error  GetPackageBasedOnContainmentPath " + exp.Message + "\n");
				return retour;
			}
        }

		/// <summary>
		/// Recurses through ParentID until a package with parent 0, appending names from the
		/// starting package upward.
		/// </summary>
		private void DirectPackageContainmentPath(Package pa,List<String> path)
        {
			path.Add(pa.Name);
			if (pa.ParentID != 0)
			{ 
				DirectPackageContainmentPath(repository.GetPackageByID(pa.ParentID), path);
			}
		}

		/// <summary>
		/// Gathers the model's "Primitive" elements below pack; callers can assign the result to
		/// listprimitive before prodDoc.
		/// </summary>
		public List<Element> buildListPrimitive(Package pack)
        {
			List<Element> retour = new List<Element>();
			RDFutilitaires.getAllElements(pack, retour, "Primitive");
			return retour;
        }
	}
}

using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Microsoft.Win32;
using EA;

using File = System.IO.File;
using Attribute = EA.Attribute;

namespace CimSyntaxGen
{
	/// <summary> documenting UML profile
	/// </summary>
	class HtmlDocumentation
	{


		
		///---------------------Variables-------------------------
		
		StreamWriter reportlog;
		
		/// <summary>
		/// Scratch value for the " (stereotype) " suffix being built; prodClass, prodAttribute and
		/// the association writers each overwrite it before use.
		/// </summary>
		string categorie ="";
		/// <summary>
		/// Full path of the HTML output file.
		/// </summary>
		string nomfichier="";
		/// <summary>
		/// Full path of the diagram image folder, derived from the output file name in the
		/// constructor.
		/// </summary>
		string nomrepimages="";
		/// <summary>
		/// Writer positioned after the copied header; prodDoc closes it when the page is complete.
		/// </summary>
		StreamWriter docfile;
		
		/// <summary>
		/// Class elements of the selected package, filled and sorted by name at the start of
		/// prodDoc.
		/// </summary>
		static List<Element> ProfileClasses;
		/// <summary>
		/// Maps "datatype", "enumeration" and "compound" to element IDs that traitClassifierID
		/// finds as attribute types; only types that some documented attribute refers to get a
		/// section of their own.
		/// </summary>
		Dictionary<String,List<Int64>> TypeList;
		Dictionary<Int64,string> dicNoteforClass;
		/// <summary>
		/// Package ID to the relative link of that package's first exported diagram, so each
		/// package's diagrams are exported only once per run.
		/// </summary>
		Dictionary<Int64,string> dicPackim;
		
		// for notes on the buffer Abstracts ...
		StringWriter sw = new StringWriter(AbstractsBuffer);
		/// <summary>
		/// Receives, through sw, the HTML of abstract classes; prodDoc copies it into the file
		/// after all concrete classes.
		/// </summary>
		static StringBuilder AbstractsBuffer = new StringBuilder();
		
		/// end of the variables
		 
		Repository repository;
		/// <summary>
		/// Project interface used to export diagram images to files.
		/// </summary>
		Project project;
		/// <summary>
		/// Supplies the stereotype names for enumerations, datatypes, primitives and compound
		/// types.
		/// </summary>
		ConstantDefinition CD = new ConstantDefinition();
		
		/// <summary>
		/// Stereotypes that keep a class out of the final "Concrete Classes" section: the non-class
		/// stereotypes plus every sub-profile stereotype.
		/// </summary>
		List<string> notpureclasses;
		/// <summary>
		/// Only the non-class stereotypes; an element carrying one of these is never placed in a
		/// sub-profile group.
		/// </summary>
		List<string> notclassestereos;
		/// <summary>
		/// Sub-profile stereotype currently being grouped; HasClassStereotype reads it because a
		/// FindAll predicate receives only the element.
		/// </summary>
		string subprofilestereotype;
		/// <summary>
		/// Sub-profile stereotypes; composite ones contain commas. After the constructor they are
		/// ordered longest first.
		/// </summary>
		List<string> SubprofilesStereos;
		/// <summary>
		/// IDs of classes already placed in a sub-profile group, so a class matching several
		/// stereotypes appears only under the first one tried.
		/// </summary>
		List<Int64> dejatrouvee;
		/// <summary>
		/// Classifier IDs whose attributes traitClassifierID has already walked; this stops the
		/// recursion on types that refer to each other.
		/// </summary>
		List<Int64> dejatraites = new List<Int64>();
		/// <summary>
		/// When true, connector classification in prodClass writes tracing lines to the report log.
		/// </summary>
		bool pourtest;
		/// <summary>
		/// Reader for the add-in configuration and profile data values.
		/// </summary>
		XMLParser XMLP;
		
		/// <summary>
		/// Prepares everything prodDoc needs. Any failure while setting up the file, folder or log
		/// shows a message box, closes a partly opened file and rethrows, so no instance is left
		/// half-built.
		/// </summary>
		public HtmlDocumentation(Repository repo)
		{
			repository = repo;
			// Publishes the repository through a static field of CIMSchemaGenerator so its helpers
			// work on the same model.
			CIMSchemaGenerator.Repos = repo;

			project = repository.GetProjectInterface();
			repo.GetTreeSelectedPackage();
			
			XMLP = new XMLParser();
			
			// On recupere les noms des sous_profils stereotypes (subprofiles)
			if (XMLP.GetXmlValueConfig("StereotypeNameSpaces") == "Checked") {
				// The profile data holds the stereotypes separated by '|'; for example "A|B,C"
				// gives "A" and the composite "B,C".
				string[] par = XMLP.GetXmlValueProfData("ListStereoNamespace").Split('|');
				SubprofilesStereos = new List<string>(par);
				RDFLAutilitaires.InitIndStereos(par, XMLP);				
			}
			
			else {
				// With the option off the list is empty, so no sub-profile groups or sections are
				// produced and every class goes to the general section.
				SubprofilesStereos = new List<string>();
			}
			
			// Matching elsewhere uses Contains and stops at the first hit, so sorting by length
			// and reversing puts longer names ahead of shorter ones that may be their substrings.
			SubprofilesStereos.Sort(RDFutilitaires.CompareStringsByLength);
			SubprofilesStereos.Reverse();
			
			try {
				
				RegistryKey key;

				key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Sparx Systems\\EAAddins\\CimSyntaxGen", false);
				// In batch mode an empty configured path raises an exception, which the catch
				// below reports and rethrows.
				if (XMLP.GetXmlValueConfig("ModeBatch") == "Checked") {
					nomfichier = XMLP.GetXmlValueProfData("HtmlDocumentationFilePath");
					if (nomfichier == null || nomfichier == "") {
						throw new Exception(" Error in the configfile for HtmlDocumentationFilePath ");
					}
				} else {
					nomfichier = RDFutilitaires.SelectFile("html");
				}
				
				// copy sheet DocHtmlHeader.txt as tampon for the output
				File.Copy(Environment.GetEnvironmentVariable("APPDATA")+ Constants.CIMSYNTAXGEN_RES_PATH + "\\DocHtmlHeader.txt",nomfichier,true);                                               
				// Appending keeps the copied header at the top; the copy above overwrites any
				// earlier output of the same name.
				docfile = File.AppendText(nomfichier);
				
				// set the name of the rep for images to package_image
				string[] nompack = Path.GetFileName(nomfichier).Split('.');
				// Only the text before the first dot is kept: "C:\doc\my.profile.html" gives
				// "C:\doc\my_images".
				nomrepimages =  Path.GetDirectoryName(nomfichier) + "\\" + nompack[0] + "_images";
				// The old folder is removed with its contents so images of diagrams that no longer
				// exist do not stay behind.
				if(Directory.Exists(nomrepimages)) {
					Directory.Delete(nomrepimages, true);
				}
				Directory.CreateDirectory(nomrepimages);
				
				// The report writer is shared with RDFutilitaires so both write to the same log.
				reportlog = Main.reportlog;
				RDFutilitaires.reportlog = reportlog;
				
				reportlog.WriteLine("\n------------------\t\treport for html documenting profile  : " + "---------------------------------------------");
				reportlog.WriteLine("\t\t rdf for {0}",Main.Repo.GetTreeSelectedPackage().Name);
				reportlog.WriteLine("\t\t Time of Generation:" + DateTime.Now.ToString()+"\n");
				reportlog.WriteLine("--------------------------------------------------------------------------------\n");
				
				// On recupere les classes du profil --------------------------------------------------------------------------------
				ProfileClasses = new List<Element>();
				
				dicPackim = new Dictionary<long, string>();
				
				// Initialization of resource tables
				AbstractsBuffer = new System.Text.StringBuilder();
				// sw must wrap the new buffer; otherwise abstract-class text would go to a builder
				// that prodDoc never reads.
				sw = new System.IO.StringWriter(AbstractsBuffer);
				TypeList = new Dictionary<string, List<long>>();
				// These three keys are the only values getTypeElt returns besides ""; types it
				// cannot classify are not collected.
				TypeList.Add("datatype",new List<Int64>());
				TypeList.Add("enumeration",new List<Int64>());
				TypeList.Add("compound",new List<Int64>());
			} catch (Exception se) {
				MessageBox.Show("An exception occured while reading the DocHtmlHeader.txt :" + se.Message);
				// The writer is closed before rethrowing so the partial output file is released.
				if (docfile != null) docfile.Close();
				throw;
			}
		}
		

		///-------------------------------Code for production of the html documentation in its entirety-----------------------
		//
		public void prodDoc(Repository repo)
		{
			// Uses the package selected at the time of the call, not the one selected when the
			// instance was built.
			Package package = repo.GetTreeSelectedPackage();
			
			docfile.WriteLine("<body>");
			RDFutilitaires.getTypedElements(package, ProfileClasses, "Class");
			ProfileClasses.Sort(RDFutilitaires.CompareElementsbyName);
			
			// construction of the list of stereotypes for abstract classes
			// we do not present stereotypes of concrete classes in the abstracts
			notpureclasses = new List<string>();
			// These stereotypes mark enumerations, datatypes, primitives and compound types, which
			// are documented in their own sections and never as classes.
			notpureclasses.Add(CD.GetEnumStereotype());
			notpureclasses.Add("Enumeration");
			notpureclasses.Add("Datatype");
			notpureclasses.Add(CD.GetDatatypeStereotype());
			notpureclasses.Add(CD.GetPrimitiveStereotype());
			notpureclasses.Add(CD.GetCompoundStereotype());
			notclassestereos = new List<string> (notpureclasses);
			// Adding the sub-profile stereotypes means a class carrying any of them, even one
			// whose sub-profile is not published, is left out of the general section.
			notpureclasses.AddRange(SubprofilesStereos);
			
			List <Element> Lstereos;
			
			string tt = " List of stereotye to categorize subProfiles\r\n";
			// The stereotype list is shown in a dialog outside batch mode and is also written as
			// plain text into the page body.
			foreach (string ss in SubprofilesStereos) {
				tt+="     "+ss+"\r\n";
			}
			if (XMLP.GetXmlValueConfig("ModeBatch") != "Checked") MessageBox.Show(tt);
			docfile.WriteLine(tt);
			
			// Reset before grouping so each class is claimed by at most one sub-profile group.
			dejatrouvee = new List<Int64>() ;
			for (int i = 0; i < SubprofilesStereos.Count; i++) {
				string cstereo = SubprofilesStereos[i];
				
				// A publishable level below 2 hides a stereotype, class, attribute or connector;
				// the same threshold is used throughout this class.
				if (RDFLAutilitaires.getPublishable(cstereo)>=2){
					reportlog.WriteLine("production du sous-profil stereo="+cstereo);
					Lstereos = new List<Element>();
					// Must be set before FindAll because HasClassStereotype reads the field, not a
					// parameter.
					subprofilestereotype = cstereo;
					Lstereos = ProfileClasses.FindAll(HasClassStereotype);
					Lstereos.Sort(RDFutilitaires.CompareElementsbyName);
					
					// The group heading is written only when at least one class matched.
					if (Lstereos.Count > 0) {
						docfile.WriteLine("<h1> Concrete Classes ("+cstereo+")</h1>");
						foreach (Element cc in Lstereos) {
							prodClass(cc);
						}
					}
				}
			}
			
			// Classes sans stereotype
			Lstereos = new List<Element>();
			// Classes carrying none of the excluded stereotypes; this heading is written even if
			// the list is empty.
			Lstereos = ProfileClasses.FindAll(HasNotClassStereotype);
			Lstereos.Sort(RDFutilitaires.CompareElementsbyName);
			docfile.WriteLine("<h1> Concrete Classes</h1>");
			
			// prodClass writes abstract classes into the buffer, so only concrete ones appear
			// under this heading.
			foreach (Element cc in Lstereos) {
				prodClass(cc);
			}
			
			// copy of the abstract classes buffer
			if (AbstractsBuffer.Length > 0) {
				docfile.WriteLine("<h1>Abstract Classes</h1>");
				// The buffer is replayed line by line so its content lands after all concrete
				// classes.
				StringReader reader = new StringReader(AbstractsBuffer.ToString());
				String line;
				while ((line = reader.ReadLine()) != null) {
					docfile.WriteLine(line);
				}
			}
			// All enumerations
			docfile.WriteLine("<h1>Enumerations</h1>");
			// These IDs were gathered by traitClassifierID while the classes above were written,
			// which is why these sections must come last.
			foreach (Int64 n in TypeList["enumeration"]) {
				prodEnumeration(Main.Repo.GetElementByID((int)n));		
			}
			
			// All compound types
			docfile.WriteLine("<h1>Compound types</h1>");
			foreach (Int64 n in TypeList["compound"]) {
				prodCompoundtype(Main.Repo.GetElementByID((int)n));		
			}
			
			// All datatype
			docfile.WriteLine("<h1>Datatypes</h1>");
			foreach (Int64 n in TypeList["datatype"]) {
				prodDatatype(Main.Repo.GetElementByID((int)n));		
			}
			
			// finalizing the documentation
			docfile.WriteLine("</body>");
			docfile.WriteLine("</html>");
			// Closing here means this instance cannot produce a second document.
			docfile.Flush();
			docfile.Close();
			
			reportlog.Flush();
		}
		
		//------------------------------------------------------------------------
		private void prodClass(Element elt)
		{
			// Unpublishable classes produce nothing, not even their anchor.
			if (RDFLAutilitaires.getPublishable(elt.StereotypeEx) < 2) {
				return;
			}
			reportlog.WriteLine("production classe="+elt.Name);
			
			// We create a class "id" for indexing
			String line = "<div id=\"" + elt.Name + "\" class=\"group\">";
			// Passing elt.Abstract sends each fragment of an abstract class to the buffer and of
			// any other class to the file.
			ToDoc(line,elt.Abstract);
			
			// "Goto Top" link
			line = "<a href=\"#" + elt.Name + "\">";
			ToDoc(line,elt.Abstract);
			// Type 1 of CIM is not managed at the moment : if Type ="1" you can't inherit
			if (elt.Abstract=="1") {
				string stereoprofilename = "";
				foreach (string stereo in SubprofilesStereos) {
					if (elt.StereotypeEx.Contains(stereo)) {
						stereoprofilename = stereo;
						break;
					}
				}
				if (stereoprofilename == "") {
					line = "<h2 class=\"abstract\">" + elt.Name + "</h2>";
				}
				else {
					line = "<h2 class=\"abstract\">" + elt.Name + " (" + stereoprofilename + ") " + "</h2>";
				}
				
				sw.WriteLine(line);
			} else {
				categorie = this.getEltProfStereo(elt);
				// A stereotype "Ext" becomes the suffix " (Ext) "; no stereotype gives an empty
				// suffix.
				categorie = (categorie != "") ? " (" + categorie + ") " : "";
				line = "<h2 class=\"concrete\">" + elt.Name + categorie + "</h2>";
				docfile.WriteLine(line);
			}
			
			line = "</a>";
			ToDoc(line,elt.Abstract);
			
			// if the class brings a namespace we must show it
			prodPackage(elt.PackageID,elt.Abstract);
			
			// update of comments of the class
			line = "<p class=\"comment\">" + brNote(elt.Notes) + "</p>";
			ToDoc(line,elt.Abstract);
			
			// for classes we propose the possibility of pasting constraint that accompany it
			prodClassConstraint(elt,elt.Abstract);
			
			
			// Find all NoteLink connected to the current class
			if (elt.Connectors.Count > 0) {
				// Each note attached by a NoteLink adds a note paragraph below the class comment.
				foreach (Connector notelink in elt.Connectors) {
					if (notelink.Type == "NoteLink") {
						prodNote(elt,notelink,elt.Abstract);
					}
				}
			}
			
			// new processing of attributes and conexions ---------------------------------------
			// Find their origins to classify natives and inherited
			List<Int64> TabIdAscendance = new List<Int64>();
			
			bool thereisaproposition = false;
			// One bucket per sub-profile stereotype plus the key "profile" for members that match
			// none; buckets exist only when the class has attributes or connectors, so later code
			// checks ContainsKey.
			Dictionary<string,List<Attribute>> atprosubprofiles = new Dictionary<string, List<Attribute>>();
			Dictionary<string,List<Connector>> consubprofiles = new Dictionary<string, List<Connector>>();
			
			// insert attributes that belong to a namespace
			if (elt.Attributes.Count > 0) {
				foreach (string cstereo in SubprofilesStereos){
					atprosubprofiles[cstereo] = new List<Attribute>();
				}
				atprosubprofiles["profile"] = new List<Attribute>();
				
				// Attributes are taken in name order, so each bucket is already sorted.
				foreach (Attribute atr in SortAttributesByName(elt.Attributes)) {
					bool trouvePr = false;
					string atrstereo = RDFLAutilitaires.RedressStereo(atr.StereotypeEx);
					foreach (string cstereo in SubprofilesStereos) {
						// Composite stereotypes are normalised by RedressStereo before matching,
						// simple ones are matched directly; the first match wins, so each
						// attribute lands in exactly one bucket.
						if (cstereo.Contains(","))// on a un stereo composite
						{
							string s1 = RDFLAutilitaires.RedressStereo(cstereo);
							if (atrstereo.Contains(s1)) {
								atprosubprofiles[cstereo].Add(atr);
								trouvePr = true;
								break;
							}
						}
						else
						{
							if (atrstereo.Contains(cstereo))
							{
								atprosubprofiles[cstereo].Add(atr);
								trouvePr = true;
								break;
							}
						}
					}
					if (!trouvePr) {
						atprosubprofiles["profile"].Add(atr);
					}
				}
			}
			
			// insert connectors that belong to one namespace of the current profile------------------------------
			if (elt.Connectors.Count > 0) {
				foreach (string cstereo in SubprofilesStereos) {
					consubprofiles[cstereo] = new List<Connector>();
				}
				consubprofiles["profile"] = new List<Connector>();
				bool trouvePr;
				Element otherend = null;
				
				string cdebug;
				
				if (pourtest) {
					cdebug = "---------------- connectors of element  "+elt.Name + " -------------------------";
					reportlog.WriteLine(cdebug);
				}
				foreach (Connector con in elt.Connectors) {
					trouvePr = false;
					if (pourtest) {
						cdebug = "--------   new connexion ------------- \r\n";
						cdebug += "type="+con.Type;
						reportlog.WriteLine(cdebug);
					}
					foreach (string cstereo in SubprofilesStereos) {
						// Only associations and aggregations are classified; generalizations, note
						// links and other connectors go into no bucket.
						if ((con.Type == "Association") || (con.Type == "Aggregation")) {
							otherend = RDFutilitaires.getTheotherend(repository,elt,con);
							
							// we take account of the otherend in this part of the code
							if (otherend.StereotypeEx.Contains(cstereo) ||con.StereotypeEx.Contains(cstereo)){
								// The check keeps a connector from being listed twice in the same
								// bucket.
								if (!consubprofiles[cstereo].Contains(con)){
									consubprofiles[cstereo].Add(con);
								}
								
								if (pourtest) {
									cdebug = "\t otherend="+otherend.Name+", StereoEx="+otherend.StereotypeEx;
									reportlog.WriteLine(cdebug);
									cdebug ="addcon in consubprofile["+cstereo+"]";
									reportlog.WriteLine(cdebug);
								}
								
								trouvePr = true;
								break;
							}
						}
					}
					if (!trouvePr)
					{
						// Connectors that match no sub-profile stereotype are documented in the
						// general members table.
						if ((con.Type == "Association") || (con.Type == "Aggregation")) {
							consubprofiles["profile"].Add(con);
							if (pourtest) {
								cdebug = "\t otherend="+otherend.Name+", StereoEx="+otherend.StereotypeEx;
								reportlog.WriteLine(cdebug);
								cdebug ="addcon in consubprofile[profile]";
								reportlog.WriteLine(cdebug);
							}
						}
					}
				}
			}
			// the insertion of attributes that belong to a namespace for documentation
			// this feature must remain optional
			thereisaproposition = false;
			foreach (string cstereo in SubprofilesStereos) {
				bool therecosubis = false;
				if (consubprofiles.ContainsKey(cstereo) && consubprofiles[cstereo].Count > 0) {
					// A sub-profile section opens when the class has attributes in that bucket or
					// at least one association whose far end is single-valued ("1", "1..1",
					// "0..1") or navigable.
					therecosubis = ThereIsLegitimateConnexion(elt,consubprofiles,cstereo);
				}
				if (((atprosubprofiles.ContainsKey(cstereo)) && atprosubprofiles[cstereo].Count > 0) || therecosubis) {
					// Members of an unpublished sub-profile are not written in any section.
					if (RDFLAutilitaires.getPublishable(cstereo)>=2) {
						thereisaproposition = true;
						line = "<h3>Native Members ("+cstereo+")</h3>";
						ToDoc(line,elt.Abstract);
						line = "<table>";
						ToDoc(line,elt.Abstract);
						
						if (atprosubprofiles.ContainsKey(cstereo) && atprosubprofiles[cstereo].Count > 0) {
							foreach (Attribute at in atprosubprofiles[cstereo]) {
								TabIdAscendance.Add(at.AttributeID);
								prodAttribute(elt, at,elt.Abstract);
							}
						}
						
						if (consubprofiles.ContainsKey(cstereo) && consubprofiles[cstereo].Count > 0) {
							foreach (Connector con in consubprofiles[cstereo]) {
								if ((con.Type == "Association") || (con.Type == "Aggregation")) {
									prodAssoc(elt,con,elt.Abstract);
								}
							}
						}
						// On ferme si on a ecrit qq chose
						if (thereisaproposition) {
							// thereisaproposition was set just above, so every table opened for a
							// sub-profile is closed here.
							line="</table>";
							ToDoc(line,elt.Abstract);
						}
					}
				}
			}
			
			// insert the rest of the attributes for documentation
			// this feature must remain optional
			thereisaproposition = false;
			if (elt.Attributes.Count > 0) {
				// The general table opens whenever the class has any attribute, even if all of
				// them went into sub-profile sections.
				thereisaproposition = true;
				line = "<h3>Native Members</h3>";
				ToDoc(line,elt.Abstract);
				line = "<table>";
				ToDoc(line,elt.Abstract);
				if (atprosubprofiles.ContainsKey("profile")) {
					foreach (Attribute at in atprosubprofiles["profile"]) {
						TabIdAscendance.Add(at.AttributeID);
						prodAttribute(elt, at,elt.Abstract);
					}
				}
			}
			// Insert the rest of the associations for documentation
			// this feature must remain optional
			if (consubprofiles.ContainsKey("profile") && consubprofiles["profile"].Count > 0) {
				// Opens the table only when the attribute step above did not already open it.
				if (!thereisaproposition) {
					thereisaproposition = true;
					line = "<h3>Native Members</h3>";
					ToDoc(line,elt.Abstract);
					line = "<table>";
					ToDoc(line,elt.Abstract);
				}
				
				if (consubprofiles.ContainsKey("profile")) {
					foreach (Connector con in consubprofiles["profile"]) {
						if ((con.Type == "Association") || (con.Type == "Aggregation")) {
							prodAssoc(elt, con,elt.Abstract);
						}
					}
				}
			}
			// On ferme si on a ecrit qq chose
			if (thereisaproposition) {
				line="</table>";
				ToDoc(line,elt.Abstract);
			}
			List<Int64> TabIdAscendancegen = new List<long>();
			// Fills the list with the IDs of the class's ancestors.
			RDFutilitaires.GetMothersClass(elt.ElementID,TabIdAscendancegen);
			
			if (TabIdAscendancegen.Count > 0) {
				line = "<h3>Inherited Members</h3>";
				ToDoc(line,elt.Abstract);
				// Shows the chain from this class through its ancestors.
				line = "<h4> Inheritance pass: " + RDFutilitaires.GetInheritancePath(repository, elt.ElementID, TabIdAscendancegen) + "</h4>";
				ToDoc(line,elt.Abstract);
				line = "<table>";
				ToDoc(line,elt.Abstract);
				
				foreach (Int64 id_heriti in TabIdAscendancegen)
				{
					Element eltHerit = Main.Repo.GetElementByID((int)id_heriti);
					
					// Each ancestor's attributes are listed in name order, followed by its
					// connectors.
					foreach (Attribute atr in SortAttributesByName(eltHerit.Attributes)) {
						TabIdAscendance.Add(atr.AttributeID);
						prodInheritedAttribute(eltHerit, atr,elt.Abstract);
					}
					foreach (Connector con in eltHerit.Connectors) {
						prodInheritedAssoc(eltHerit, con,elt.Abstract);
					}
				}
				line="</table>";
				ToDoc(line,elt.Abstract);
			}
			
			line="</div>";
			// Closes the div opened at the start, in the same target as the rest of the class.
			ToDoc(line,elt.Abstract);
		}
		
		
		///---------------     -production attributes for class data----------
		private void prodAttribute(Element elt, Attribute at, string isabstract)
		{
			// Attributes below the publishable threshold produce no row.
			if (RDFLAutilitaires.getPublishable(at.StereotypeEx)<2) {
				return;
			}
			reportlog.WriteLine("production attribute="+at.Name);

			string line = "<tr>";
			ToDoc(line,isabstract);
			line = "<th>";
			ToDoc(line,isabstract);
			// The attribute's own sub-profile stereotype is preferred; otherwise the owning
			// class's is used; otherwise there is no suffix.
			categorie = (this.getAtrProfStereo(at) != "") ? this.getAtrProfStereo(at) : ((this.getEltProfStereo(elt) != "") ? this.getEltProfStereo(elt) : "");
			categorie = (categorie != "") ? " (" + categorie + ") " : "";
			// The id "Class.attribute" gives each native attribute its own anchor.
			line = "<p class=\"attribut\" id=\"" + elt.Name + "." + at.Name + "\">" + at.Name + " " + categorie + " </p>";
			ToDoc(line,isabstract);
			line = "</th>";
			ToDoc(line,isabstract);
			line = "<td>";
			ToDoc(line,isabstract);
			// Shows the bounds as "lower..upper", for example "0..1".
			line = "<p class=\"cardinality\">" + at.LowerBound + ".." + at.UpperBound + "</p>";
			
			ToDoc(line,isabstract);
			line = "</td>";
			ToDoc(line,isabstract);
			line = "<td class=\"type\">";
			ToDoc(line,isabstract);
			line = "<p class=\"type\">";
			ToDoc(line,isabstract);
			
			// we consider that the type of uml attribute is attribute type in the form of string form
			// in this way we could have a data type which is attributed to other data types
			// result of application clause may be an unbounded iteration (see a structure rdf:type recursive for its application)
			
			if (elt.StereotypeEx.Contains(CD.GetEnumStereotype())==false && elt.StereotypeEx.Contains("Enumeration")==false && at.ClassifierID==0)
			{
				// Enumeration literals have no type, so a zero classifier is logged only for other
				// classes.
				reportlog.WriteLine("Error classifier=0 for attribute "+at.Name+" in "+elt.Name);
			}
			
			// Returns the type name or "!!classifier error!!", and registers the type in TypeList
			// so it gets its own section later.
			line= traitClassifierID(at.ClassifierID);
			line = "<a href=\"#" + line + "\">" + line + "</a>";
			ToDoc(line,isabstract);
			line = "</p>";
			ToDoc(line,isabstract);
			line = "</td>";
			ToDoc(line,isabstract);
			line = "<td>";
			ToDoc(line,isabstract);
			
			// Default or constant values are shown only for attributes bound to a type; a value
			// containing "http" is turned into a link.
			if (at.ClassifierID!=0)
			{
				if (at.Default != "") {
					if (at.IsConst) {
						line = " ConstantValue=";
					} else {
						line = " DefaultValue=";
					}
					string sline = at.Default;
					if (sline .Contains("http")) {
						sline = "<a href=\""+ sline + "\"><font color=\"#0000ff\"><u>"+sline + "</u></font></a>";
					}
					line = line + " " + sline + " <br/>";
					ToDoc(line,isabstract);
				}
			}
			line ="<p class=\"comment\">" + brNote(at.Notes) + "</p>";
			ToDoc(line,isabstract);
			line= "</td>";
			ToDoc(line,isabstract);
			line = "</tr>";
			ToDoc(line,isabstract);
		}
		
		private void prodInheritedAttribute(Element elt, Attribute at,string isabstract)
		{
			if (RDFLAutilitaires.getPublishable(at.StereotypeEx)<2) {
				return;
			}
			reportlog.WriteLine("production inheritedattribute="+at.Name);
			string line = "<tr>";
			ToDoc(line,isabstract);
			line = "<th>";
			ToDoc(line,isabstract);
			// Only the attribute's own sub-profile stereotype is shown, never the ancestor's.
			string categ = this.getAtrProfStereo(at);
			if (categ == ""){
				line = "<p class=\"inheritattribut\">" + at.Name + " </p>";
			}
			else{
				line = "<p class=\"inheritattribut\">" + at.Name + " (" + categ + ")  </p>";
			}
			ToDoc(line,isabstract);
			line = "</th>";
			ToDoc(line,isabstract);
			line = "<td>";
			ToDoc(line,isabstract);
			line = "<p class=\"cardinality\">" + at.LowerBound + ".." + at.UpperBound + "</p>";
			ToDoc(line,isabstract);
			line = "</td>";
			ToDoc(line,isabstract);
			line = "<td class=\"type\">";
			ToDoc(line,isabstract);
			line = "<p class=\"type\">";
			ToDoc(line,isabstract);
			// Without a classifier the raw type text is shown. The name is resolved directly, not
			// through traitClassifierID, so the type is not added to TypeList here.
			if (at.ClassifierID == 0) {
				line = at.Type;
			}
			else {
				line = Main.Repo.GetElementByID(at.ClassifierID).Name;
			}
			line = "<a href=\"#"+line+"\">" + line + "</a>" ;
			ToDoc(line,isabstract);
			line = "</p>";
			ToDoc(line,isabstract);
			line = "</td>";
			ToDoc(line,isabstract);
			line = "<td>";
			ToDoc(line,isabstract);
			line = "</td>";
			ToDoc(line,isabstract);
			line = "<td>";
			ToDoc(line,isabstract);
			// Links back to the anchor of the ancestor that declares the attribute.
			line = "<p>see <a class=\"superclass\" href=\"#" + elt.Name + "\">" + elt.Name + "</a>";
			ToDoc(line,isabstract);
			line = "</p>";
			ToDoc(line,isabstract);
			line = "</td>";
			ToDoc(line,isabstract);
			line = "</tr>";
			ToDoc(line,isabstract);
		}
		
		///----------------------------------- production associations for class data-----------------------------------
		private void prodAssoc(Element elt, Connector con,string isabstract)
		{
			// Both the class and the connector must be publishable for a row to appear.
			if (RDFLAutilitaires.getPublishable(elt.StereotypeEx)<2) {
				return;
			}
			if (RDFLAutilitaires.getPublishable(con.StereotypeEx)<2) {
				return;
			}
			// pour erase la valeur de l'id des conexes
			CIMSchemaGenerator.ConexesID = 0;
			
			// Wraps the connector to get its two ends and the elements attached to them.
			CIMSchemaGenerator.Connexion conx = new CIMSchemaGenerator.Connexion(con);
			ConnectorEnd dualend;
			Element dualelt;
			ConnectorEnd currend;
			
			// Whichever end is this class becomes currend and the opposite end dualend; for a
			// self-association the source side is taken as this class.
			if (conx.Source_element.ElementID == elt.ElementID) {
				dualend = conx.Target;
				dualelt = conx.Target_element;
				currend = conx.Source;
			} else {
				dualend = conx.Source;
				dualelt = conx.Source_element;
				currend = conx.Target;
			}
			
			string cardinality = dualend.Cardinality;
			bool rolefound = false;
			
			// A bare "1" is shown as "1..1".
			if (cardinality == "1") {
				cardinality = "1..1";
			}
			// A row appears when the far end is single-valued or navigable and this class's end is
			// not navigable. For example, far end "0..*" navigable with near end not navigable
			// gives a row; far end "1" with near end navigable gives none.
			if (cardinality == "0..1" || cardinality == "1..1" || dualend.Navigable == "Navigable") {
				if (currend.Navigable != "Navigable") {
					rolefound = true;
				}
			}
			
			if (rolefound == true) {
				// Ends without a role name produce no row.
				if (dualend.Role != "") {
					string line = "<tr>";
					ToDoc(line,isabstract);
					line = "<td class=\"type\">";
					ToDoc(line,isabstract);
					line = "<p class=\"type\">";
					ToDoc(line,isabstract);
					// The connector's sub-profile stereotype takes precedence over the class's.
					categorie = this.getAssocProfStereo(con);
					if (categorie == "") {
						categorie = (this.getEltProfStereo(elt) != "") ? this.getEltProfStereo(elt) : "";
					}
					categorie = (categorie != "") ? " (" + categorie + ") " : "";
					line = "<p class=\"role\" id=\"" + elt.Name + "." + dualend.Role + "\">" + dualend.Role + categorie + "</p>";
					ToDoc(line,isabstract);
					line = "</p>";
					ToDoc(line,isabstract);
					line = "</td>";
					ToDoc(line,isabstract);
					line = "<td>";
					ToDoc(line,isabstract);
					// Unlike the inherited rows, the cardinality here is shown in brackets, for
					// example "[0..1]".
					line = "<p class=\"cardinality\">[" + cardinality + "]</p>";
					ToDoc(line,isabstract);
					line = "</td>";
					ToDoc(line,isabstract);
					line = "<td>";
					ToDoc(line,isabstract);
					line = "<p><a href=\"#" + dualelt.Name + "\">" + dualelt.Name + "</a></p>";
					ToDoc(line,isabstract);
					
					line = "</td>";
					ToDoc(line,isabstract);
					line = "<td>";
					ToDoc(line,isabstract);
					line = "<p class=\"comment\">" + brNote(dualend.RoleNote) + "</p>";
					ToDoc(line,isabstract);
					line = "</td>";
					ToDoc(line,isabstract);
					line = "</tr>";
					ToDoc(line,isabstract);
				}
			}
		}
		
		private void prodInheritedAssoc(Element elt, Connector con,string isabstract)
		{
			if (RDFLAutilitaires.getPublishable(elt.StereotypeEx)<2) {
				return;
			}
			if (RDFLAutilitaires.getPublishable(con.StereotypeEx)<2) {
				return;
			}
			// Inherited connectors are written for the ancestor elt, whose name anchors the role
			// and the "see" link.
			reportlog.WriteLine("production inheritedassociation pour"+elt.Name);
			// pour erase la valeur de l'id des conexes
			CIMSchemaGenerator.ConexesID = 0;
			
			// Note links are not associations and are skipped; other connector types still go
			// through the role test below.
			if (con.Type == "NoteLink") {
				return;
			}
			
			// pour erase la valeur de l'id des conexes
			CIMSchemaGenerator.ConexesID = 0;
			CIMSchemaGenerator.Connexion conx = new CIMSchemaGenerator.Connexion(con);
			ConnectorEnd dualend;
			Element dualelt;
			ConnectorEnd currend;
			
			
			// Same end selection and role test as prodAssoc, applied to the ancestor.
			if (conx.Source_element.ElementID == elt.ElementID) {
				dualend = conx.Target;
				dualelt = conx.Target_element;
				currend = conx.Source;
			} else {
				dualend = conx.Source;
				dualelt = conx.Source_element;
				currend = conx.Target;
			}
			
			string cardinality = dualend.Cardinality;
			bool rolefound = false;
			
			if (cardinality == "1") {
				cardinality = "1..1";
			}
			if (cardinality == "0..1" || cardinality == "1..1" || dualend.Navigable == "Navigable") {
				if (currend.Navigable != "Navigable") {
					rolefound = true;
				}
			}
			
			if (rolefound == true) {
				if (dualend.Role != "") {
					string line = "<tr>";
					ToDoc(line,isabstract);
					line = "<th>";
					ToDoc(line,isabstract);
					string elt_stereo = this.getEltProfStereo(elt);
					
					// The connector's sub-profile stereotype wins; without one the ancestor's
					// stereotype is used; with neither no suffix is shown.
					categorie = this.getAssocProfStereo(con);
					categorie = (categorie != "") ? " (" + categorie + ") " : "";
						
					if (elt_stereo == "") {
						line = "<p class=\"inheritrole\" id=\"" + elt.Name + "." + dualend.Role + "\">"+dualend.Role+categorie+"</p>";
					}
					else
					{
						if (categorie != "") {
							line = "<p class=\"inheritrole\" id=\"" + elt.Name + "." + dualend.Role + "\">" + dualend.Role + categorie + "</p>";
						} else {
							line = "<p class=\"inheritrole\" id=\"" + elt.Name + "." + dualend.Role + "\">" + dualend.Role + " (" + elt_stereo + ") </p>";
						}
					}
					ToDoc(line,isabstract);
					line = "</th>";
					ToDoc(line,isabstract);

					line = "<td>";
					ToDoc(line,isabstract);
					line = "<p class=\"cardinality\">" + cardinality + "</p>";
					ToDoc(line,isabstract);
					line = "</td>";
					ToDoc(line,isabstract);
					line = "<td class=\"type\">";
					ToDoc(line,isabstract);
					line = "<p class=\"type\">";
					ToDoc(line,isabstract);
					line = "<a href=\"#" + dualelt.Name + "\">" + dualelt.Name + "</a>";
					ToDoc(line,isabstract);
					line = "</p>";
					ToDoc(line,isabstract);
					line = "</td>";
					ToDoc(line,isabstract);
					line = "<td>";
					ToDoc(line,isabstract);
					line = "</td>";
					ToDoc(line,isabstract);
					line = "<td>";
					ToDoc(line,isabstract);
					// Links the inherited role back to the ancestor that declares it.
					line = "<p>see <a class=\"superclass\" href=\"#" + elt.Name + "\">" + elt.Name + "</a>";
					ToDoc(line,isabstract);
					line = "</p>";
					
					ToDoc(line,isabstract);
					line = "</td>";
					ToDoc(line,isabstract);
					line = "</tr>";
					ToDoc(line,isabstract);
				}
			}
		}
		
		///---------------------------prod enumeration for enumeration data----------
		//
		private void prodEnumeration(Element enumelt)
		{
			// Only enumerations with a publishable stereotype get a block.
			if (RDFLAutilitaires.getPublishable(enumelt.StereotypeEx)<2) {
				return;
			}
			reportlog.WriteLine("production =enumeration"+enumelt.Name);
			
			removestereo(CD.GetEnumStereotype(),enumelt.Name);
			string line = "<div id=\"" + enumelt.Name + "\" class=\"group\">";
			docfile.WriteLine(line);
			line = "<a href=\"#" + enumelt.Name + "\">";
			docfile.WriteLine(line);
			line = "<h2 class=\"enumerated\">" + enumelt.Name + "</h2>";
			docfile.WriteLine(line);
			line = "</a>";
			docfile.WriteLine(line);
			// "0" forces file output, since type sections are never buffered with the abstract
			// classes.
			prodPackage(enumelt.PackageID,"0");
			
			line = "<p class=\"comment\">" + brNote(enumelt.Notes) + "</p>";
			docfile.WriteLine(line);
			line = "<table>";
			docfile.WriteLine(line);
			// Literals are written in model order, not sorted, one row per literal.
			foreach (Attribute at in enumelt.Attributes) {
				prodMember(enumelt, at);
			}
			line="</table>";
			docfile.WriteLine(line);
			line="</div>";
			docfile.WriteLine(line);
		}
		
		//--------------------prodDatatype for datatype stereotype classes---------------------------------------
		//
		private void prodDatatype(Element dataelt)
		{
			// Only datatypes with a publishable stereotype get a block.
			if (RDFLAutilitaires.getPublishable(dataelt.StereotypeEx)<2) {
				return ;
			}
			reportlog.WriteLine("production =datatype"+dataelt.Name);
			string line="";
			line = "<div id=\"" + dataelt.Name + "\" class=\"group\">";
			docfile.WriteLine(line);
			line = "<a href=\"#" + dataelt.Name + "\">";
			docfile.WriteLine(line);
			
			line = "<h2 class=\"datatype\">" + dataelt.Name + "</h2>";
			docfile.WriteLine(line);
			
			line = "</a>";
			docfile.WriteLine(line);
			prodPackage(dataelt.PackageID,"0");
			
			line = "<p class=\"comment\">" + brNote(dataelt.Notes) + "</p>";
			docfile.WriteLine(line);
			
			// Find all NoteLink connected to the current class
			if (dataelt.Connectors.Count > 0) {
				// As for classes, notes attached by NoteLink are shown under the comment.
				foreach (Connector notelink in dataelt.Connectors) {
					if (notelink.Type == "NoteLink") {
						prodNote(dataelt,notelink,"0");
					}
				}
			}
			line = "<table>";
			docfile.WriteLine(line);
			foreach (Attribute at in dataelt.Attributes) {
				// Datatype attributes use the normal attribute row, so their types are also
				// resolved through traitClassifierID.
				prodAttribute(dataelt, at,"0");
			}
			
			line="</table>";
			docfile.WriteLine(line);
			line="</div>";
			docfile.WriteLine(line);
		}

		/// <summary>
		/// Writes one literal row: its name and its notes converted by brNote.
		/// </summary>
		private void prodMember(Element enumelt, Attribute at)
		{
			docfile.WriteLine("<tr>");
			docfile.WriteLine("<th>");
			docfile.WriteLine("<p class=\"name\">" + at.Name + "</p>");
			docfile.WriteLine("</th>");
			docfile.WriteLine("<td>");
			docfile.WriteLine("<p class=\"comment\">" + brNote(at.Notes) + "</p>");
			docfile.WriteLine("</td>");
			docfile.WriteLine("</tr>");
		}
		
		//----------------------
		//--------------------prodCompoundtype for compound stereotype classes---------------------------------------
		//
		private void prodCompoundtype(Element dataelt)
		{
			// Only compound types with a publishable stereotype get a block.
			if (RDFLAutilitaires.getPublishable(dataelt.StereotypeEx)<2) {
				return ;
			}
			reportlog.WriteLine("production compound="+dataelt.Name);
			string line="";
			line = "<div id=\"" + dataelt.Name + "\" class=\"group\">";
			docfile.WriteLine(line);
			line = "<a href=\"#" + dataelt.Name + "\">";
			docfile.WriteLine(line);
			
			line = "<h2 class=\"enumerated\">" + dataelt.Name + "</h2>";
			docfile.WriteLine(line);
			
			line = "</a>";
			docfile.WriteLine(line);
			prodPackage(dataelt.PackageID,"0");
			
			line = "<p class=\"comment\">" + brNote(dataelt.Notes) + "</p>";
			docfile.WriteLine(line);
			line = "<table>";
			docfile.WriteLine(line);
			foreach (Attribute at in dataelt.Attributes) {
				// Compound members use the normal attribute row with output forced to the file.
				prodAttribute(dataelt, at,"0");
			}
			line="</table>";
			docfile.WriteLine(line);
			line="</div>";
			docfile.WriteLine(line);
		}
		
		//---------------------------------------------------------------
		//
		/* <summary> documentation note used for defining the class of the enumerated type </summary>
		 * */
		private void prodNote(Element elt, Connector con, string isabstract)
		{
			// Notes are shown only for publishable elements.
			if (RDFLAutilitaires.getPublishable(elt.StereotypeEx)<2) {
				return;
			}
			reportlog.WriteLine("production note pour"+elt.Name);
			Int64 id_dep_targ = 0;
			
			// The note is the element at the other end of the link from elt.
			if (elt.ElementID == con.ClientID) {
				id_dep_targ = con.SupplierID;
			} else {
				id_dep_targ = con.ClientID;
			}
			string stringNote ="";
			// For an element that is itself a note the other end is read without checking for ID
			// 0; otherwise an ID of 0 leaves the note empty.
			if (elt.Type=="Note")
			{
				Element noteelt = repository.GetElementByID((int)id_dep_targ);
				stringNote = noteelt.Notes;
			}
			else {
				if (id_dep_targ!=0)
				{
					Element noteelt = Main.Repo.GetElementByID((int)id_dep_targ);
					stringNote = noteelt.Notes;
				}
			}
			
			// Empty notes produce no paragraph; others are prefixed with "-".
			if (stringNote != "") {
				string line = "<p class=\"note\">-" + brNote(stringNote) + "</p>";
				ToDoc(line,isabstract);
			}
		}

		
		//---------------------------------------------------------------
		/* <summary> documentation of the name space of the class
		 * */
		private void prodPackage(Int64 packid,string isabstract)
		{
			// Diagrams of the package that owns the element.
			EA.Collection colim = Main.Repo.GetPackageByID((int)packid).Diagrams;
			string namim ="" ;
			// Packages without diagrams get no package line.
			if (colim.Count > 0) {
				// Diagrams are exported once per package as "<images>\<package>_<diagram><ext>",
				// and only the first one's path relative to the page is stored as the link target.
				if (!dicPackim.ContainsKey(packid)) {
					string namimpack = Main.Repo.GetPackageByID((int)packid).Name;
					namim = Path.GetFileName(nomrepimages)+"\\"+namimpack+XMLP.GetXmlValueConfig("ImageExt");
					if (colim.Count > 0) {
						for (short i = 0; i < colim.Count; i++) {
							namim = nomrepimages+"\\"+namimpack+"_"+((Diagram)colim.GetAt(i)).Name+XMLP.GetXmlValueConfig("ImageExt");
							// for the first file we keep the name
							if (i==0) {
								string toenreg = Path.GetFileName(nomrepimages)+"\\"+namimpack+"_"+((Diagram)colim.GetAt(i)).Name+XMLP.GetXmlValueConfig("ImageExt");
								dicPackim.Add(packid,toenreg);
							}
							// 0 is passed for the ".emf" extension and 1 for any other configured
							// extension.
							if (XMLP.GetXmlValueConfig("ImageExt")==".emf") {
								project.PutDiagramImageToFile(((Diagram)colim.GetAt(i)).DiagramGUID,namim,0);
							}else{
								project.PutDiagramImageToFile(((Diagram)colim.GetAt(i)).DiagramGUID,namim,1);
							}
							// Closes the diagram after export.
							repository.CloseDiagram(((Diagram)colim.GetAt(i)).DiagramID);
						}
					}
				}
				try {
					string line = "<p class=\"package\">";
					// If the lookup fails the error is shown in a message box and the package line
					// is left out.
					string imn = dicPackim[packid];
					line = line+ "<a href=\""+ imn + "\" "+"target=\"_blanc\">";
					line = line+ Main.Repo.GetPackageByID((int)packid).Name + " </a></p>";
					ToDoc(line,isabstract);
				} catch (Exception e) {
					MessageBox.Show("problem acces of dicPackim or dicPackid du package "+ Main.Repo.GetPackageByID((int)packid).Name+","+e.Message);
				}
			}
		}
		

		/// <summary>
		/// Routes one line of HTML: type "1" (abstract) goes to the abstract-class buffer, any
		/// other value to the output file.
		/// </summary>
		private void ToDoc(string texte, string typbuf)
		{
			if (typbuf == "1") {
				sw.WriteLine(texte);
			} else {
				docfile.WriteLine(texte);
			}
		}
		
		// Sort attributes 
		private List<Attribute> SortAttributesByName(Collection col) {
			// Builds a name-keyed dictionary, sorts the keys and returns the attributes in that
			// order; two attributes with the same name make Add throw.
			List<Attribute> lsortie = new List<Attribute>();
			Dictionary<String,Attribute> sortat = new Dictionary<string, Attribute>();
			
			foreach(Attribute at in col) {
				sortat.Add(at.Name,at);
			}
			String[] tabkey;
			Dictionary<String,Attribute>.KeyCollection keyColl = sortat.Keys;
			
			tabkey = new string[keyColl.Count];
			keyColl.CopyTo(tabkey, 0);
			Array.Sort(tabkey);
			for (int i = 0; i < tabkey.Length; i++) {
				lsortie.Add(sortat[tabkey[i]]);
			}
			return lsortie;
		}
		
		/// <summary>
		/// Writes a table cell with the default value and constraints of an attribute.
		/// </summary>
		private void prodRestrict(Element elt, Attribute at, string isabstract)
		{
			string line = "<td>";
			ToDoc(line,isabstract);			
			
			bool isconst = at.IsConst;
			bool isstat = at.IsStatic;
			string restvalue = "DefaultValue=";
			// A constant or static attribute shows its value as fixed rather than default.
			if (isconst == true || isstat == true) {
				restvalue = "FixedValue=";
			}
			if (at.Default != "") {
				line = "<p class=\"restriction\">" +restvalue+ at.Default +  "</p>";
				ToDoc(line,isabstract);
			}

			if (at.Constraints.Count > 0) {
				string contcont = "";
				string res = "";
				foreach (AttributeConstraint cnt in at.Constraints){
					contcont = cnt.Notes;
					
					if (cnt.Type == "OCL") {
						// For OCL, the text from the character after "-" in "->" through the first
						// ')' is kept: "a->b(c)" gives ">b(c)", which matches the ">" prefix used
						// for invariants.
						int debclause = contcont.IndexOf("->");
						int t2 = contcont.IndexOf(')');
						res = contcont.Substring(debclause+1,t2-debclause);
					}
					else if(cnt.Type =="INV" || cnt.Type == "Invariant"){
						res = ">" + contcont;
					}
					if ( res != "") {
						line = "<p class=\"restriction\"> Constraint="+res+ "</p>";
						ToDoc(line,isabstract);
					}
				}
			}
			line="</td>";
			ToDoc(line,isabstract);
		}
		
		/// <summary>
		/// Classifies an element as "enumeration", "datatype" or "compound", or "" when none
		/// applies. Later checks override earlier ones, so an element matching both an enumeration
		/// and a datatype test is reported as "datatype".
		/// </summary>
		private string getTypeElt(Element el)
		{
			string toreturn="";
			if (el.StereotypeEx.Contains(CD.GetEnumStereotype())) {
				toreturn="enumeration";
			}
			
			if (el.StereotypeEx.Contains("Enumeration")) {
				toreturn="enumeration";
			}
			
			if (el.Type=="Enumeration") {
				toreturn="enumeration";
			}
			
			if (el.MetaType=="Enumeration") {
				toreturn="enumeration";
			}
			
			if (el.StereotypeEx.Contains(CD.GetDatatypeStereotype())) {
				toreturn="datatype";
			}
			
			if (el.StereotypeEx.Contains(CD.GetCompoundStereotype())) {
				toreturn="compound";
			}
			if (el.StereotypeEx.Contains("datatype")) {
				toreturn="datatype";
			}
			return toreturn;
		}
		
		//suppression  pour plus de lisibilite du doc === apres infos des classes abstraites ==
		private void prodClassConstraint(Element elt, string isabstract)
		{
			string line;
			// Invariants show their name and body; OCL constraints show only their name.
			foreach (Constraint cnt in elt.Constraints){
				
				if (cnt.Type == "Invariant") {
					line = "<p class=\"note\"><b>constraint:</b>" + cnt.Name + "={" + cnt.Notes + "}</p>";
					ToDoc(line,isabstract);
				}
				
				if (cnt.Type == "OCL") {
					line = "<p class=\"note\"><b>OCL constraint:</b>" + cnt.Name + "</p>";
					ToDoc(line,isabstract);
				}
			}
		}
		
		// Transform LF into the balise <br/> this is to preserve the formatting html
		// this method also processes deeply a specific treatment for the li and ul balises
		private string brNote(string ss)
		{
			// Lines joined with "<br/>": "a\nb" gives "a<br/>b". Once the output contains "<ul>"
			// or "</li>", later lines are joined without a break so list markup is not
			// interrupted.
			string soutput ="";
			string[] srow = ss.Split('\n');
			for (int t=0; t < srow.Length;t++) {
				if (t != 0) {
					if ((soutput.Contains("<ul>") ) || (soutput.Contains("</li>"))) {
						soutput = soutput + srow[t];
					} else {
						soutput = soutput + "<br/>" + srow[t];
					}
				} else {
					// A first line of exactly "<ul>\r" is written as "<ul>" without the carriage
					// return; other lines keep their '\r' after the split on '\n'.
					if (srow[t]=="<ul>\r") {
						soutput+="<ul>";
					}else{
						soutput = soutput + srow[t];
					}
				}
			}
			return soutput;
		}
		
		// does the element have a class stereotype??
		public bool HasClassStereotype(Element elt)
		{
			bool res = false;
			// The pseudo-stereotype "Class" also matches elements with no stereotype at all.
			if (subprofilestereotype == "Class") {
				if (elt.StereotypeEx == "" || elt.StereotypeEx.Contains("Class")) {
					res = true;
				}
			}
			if (!subprofilestereotype.Contains(",")) {
				if (elt.StereotypeEx.Contains(subprofilestereotype)) {
					res = true;
					// An element that also carries a non-class stereotype is excluded from the
					// group.
					foreach (string t in notclassestereos) {
						if (elt.StereotypeEx.Contains(t)) {
							res = false;
							break;
						}
					}
				}
			} else {
				// For a composite stereotype every ordering of its parts is tried: "A,B" matches
				// StereotypeEx containing "A,B" or "B,A".
				RDFutilitaires.setper(new System.Collections.ArrayList(subprofilestereotype.Split(',')));
				
				for (int t = 0; t < RDFutilitaires.resulpermutation.Count; t++) {
					string stereo = "";
					for (int p = 0; p < ((System.Collections.ArrayList)RDFutilitaires.resulpermutation[t]).Count ; p++) {
						stereo = stereo + (string)((System.Collections.ArrayList)RDFutilitaires.resulpermutation[t])[p] + ",";
					}
					stereo = stereo.Trim(',');
					if (elt.StereotypeEx.Contains(stereo)) {
						res = true;
						foreach (string notstereo in notclassestereos) {
							if (elt.StereotypeEx.Contains(notstereo)) {
								res = false;
								break;
							}
						}
						break;
					}
				}
			}
			// A match is accepted only the first time; later groups see the element as already
			// taken.
			if (res) {
				if (!dejatrouvee.Contains(elt.ElementID)) {
					dejatrouvee.Add(elt.ElementID);
				} else {
					res = false;
				}
			}
			
			return res;
		}
		// does the element have a non class stereotype??
		public bool HasNotClassStereotype(EA.Element elt)
		{
			// True unless StereotypeEx contains one of the excluded stereotypes; an empty
			// stereotype is always accepted.
			bool res = true;
			if (elt.StereotypeEx == "") {
				res = true;
			}
			foreach (string t in notpureclasses) {
				if (elt.StereotypeEx.Contains(t)) {
					res = false;
					break;
				}
			}
			return res;
		}
		// the stereotypes are within the table InductStereos
		// loop on attribute to find out the good stereotype
		private string getAtrProfStereo(Attribute atr)
		{
			string res = "";
			
			// Returns the first sub-profile stereotype, longest first, that StereoExContainsStereo
			// finds in the attribute's stereotypes, or "".
			foreach (string indstereo in SubprofilesStereos) {
				if (RDFLAutilitaires.StereoExContainsStereo(atr.StereotypeEx,indstereo))
				{
					res = indstereo;
					break;
				}
			}
			return res;
		}
		
		private string getEltProfStereo(Element elt)
		{
			string res = "";
			// Same lookup as for attributes, applied to an element's stereotypes.
			foreach (string indstereo in SubprofilesStereos) {
				if (RDFLAutilitaires.StereoExContainsStereo(elt.StereotypeEx,indstereo))
				{
					res = indstereo;
					break;
				}
			}
			return res;
		}

		private string getAssocProfStereo(Connector con)
		{
			string res = "";
			// Same lookup, applied to a connector's stereotypes.
			foreach (string indstereo in SubprofilesStereos) {
				if (RDFLAutilitaires.StereoExContainsStereo(con.StereotypeEx,indstereo))
				{
					res = indstereo;
					break;
				}
			}
			return res;
		}
		
		
		/// <summary>
		/// Tells whether a sub-profile bucket holds an association that is worth a section. It
		/// accepts a far-end cardinality of "1", "1..1" or "0..1", or a navigable far end, without
		/// looking at this class's own end.
		/// </summary>
		bool ThereIsLegitimateConnexion(Element el, Dictionary<string, List<Connector>> consubprofiles, string stereo)
		{
			bool toreturn = false;
			if (consubprofiles.ContainsKey(stereo) && consubprofiles[stereo].Count > 0) {
				foreach (Connector con in consubprofiles[stereo]) {
					if ((con.Type == "Association") || (con.Type == "Aggregation")) {
						string cardi = getOtherEndCardinality(el,con);
						ConnectorEnd targetEnd = (ConnectorEnd)RDFutilitaires.getOtherend(el,con)[0];
						if (cardi == "1" || cardi == "1..1" || cardi == "0..1" || targetEnd.Navigable == "Navigable") {
							toreturn = true;
							break;
						}
					}
				}
			}
			return toreturn;
		}
		/// <summary>
		/// return the cardinality of the othereend
		/// ATTENTION, this method does not manage the navigableEnd
		/// That is to say if the cardinality is "" and you're navigable ...
		/// </summary>
		/// <param name="el"></param>
		/// <param name="con"></param>
		/// <returns>
		///  the cardinality of the other end
		/// </returns>
		string getOtherEndCardinality(Element el, Connector con)
		{
			string toRet = "";
			if ((con.Type == "Association") || (con.Type == "Aggregation")) {
				ConnectorEnd targetEnd = null;
				// Takes the end opposite to el; for a self-association both tests hold and the
				// client end is kept.
				if (con.ClientID == el.ElementID) {
					targetEnd = con.SupplierEnd;
				}
				if (con.SupplierID == el.ElementID) {
					targetEnd = con.ClientEnd;
				}
				toRet = targetEnd.Cardinality;
			}
			
			return toRet;
		}
		
		/// <summary>
		/// when one stereo is a polymorphismus of the other;
		/// </summary>
		/// <param name="stereo1"></param>
		/// <param name="stereo2"></param>
		/// <returns></returns>
		public bool CompareCompositeStereo(string stereo1, string stereo2)
		{
			
			// Different lengths cannot hold the same parts. Otherwise both are split on commas and
			// the sorted parts are compared, so "A,B" equals "B,A".
			if (stereo1.Length != stereo2.Length) {
				return false;
			}
			if (!stereo1.Contains(",") && !stereo2.Contains(",")) {
				return (stereo1 == stereo2);
			}
			string[] tt1 = stereo1.Split(',');
			List<string> tl1 = new List<string>(tt1);
			tl1.Sort();
			string[] tt2 = stereo2.Split(',');
			List<string> tl2 = new List<string>(tt2);
			tl2.Sort();
			
			if (tl1.Count != tl2.Count) {
				return false;
			}
			
			for (int z = 0; z < tl1.Count; z++) {
				if (tl1[z] != tl2[z]) {
					return false;
				}
			}
			return true;
		}
		
		string removestereo(string stereo, string ss)
		{
			string res="";
			// Removes the first occurrence and trims commas at both ends: ("A", "A,B") gives "B",
			// while ("B", "A,B,C") gives "A,,C".
			if (ss.Contains(stereo)) {
				int debsearch = stereo.Length;
				int pos = ss.IndexOf(stereo);		
				res = ss.Remove(pos,debsearch).Trim(',');
			}else{
				res=ss;
			}
			return res;
		}
		/// <summary>
		/// production of the associations of the ascendant classes
		/// </summary>
		private void newprodAssoc(Element elt, Connector con, string isabstract)
		{
			// pour erase la valeur de l'id des conexes
			CIMSchemaGenerator.ConexesID = 0;
			
			CIMSchemaGenerator.Connexion conx = new CIMSchemaGenerator.Connexion(con);
			ConnectorEnd dualend;
			Element dualelt;
			ConnectorEnd currend;
			
			
			if (conx.Source_element.ElementID == elt.ElementID) {
				dualend = conx.Target;
				dualelt = conx.Target_element;
				currend = conx.Source;
			} else {
				dualend = conx.Source;
				dualelt = conx.Source_element;
				currend = conx.Target;
			}
			
			string cardinality = dualend.Cardinality;
			bool rolefound = false;
			
			if (cardinality == "1") {
				cardinality = "1..1";
			}
			if (cardinality == "0..1" || cardinality == "1..1" || dualend.Navigable == "Navigable") {
				if (currend.Navigable != "Navigable") {
					rolefound = true;
				}
			}
			
			if (rolefound == true) {
				if (dualend.Role != "") {
					string line = "<tr>";
					ToDoc(line,isabstract);
					
					line = "<th>";
					ToDoc(line,isabstract);
					line = "<p class=\"name\" id=\"" + elt.Name + "." + dualend.Role + "\">" + dualend.Role + "</p>";
					ToDoc(line,isabstract);
					line = "</th>";
					ToDoc(line,isabstract);
					line = "<td>";
					ToDoc(line,isabstract);
					line = "<p class=\"cardinality\">" + cardinality + "</p>";
					ToDoc(line,isabstract);
					line = "</td>";
					ToDoc(line,isabstract);
					line = "<td class=\"type\">";
					ToDoc(line,isabstract);
					line = "<p class=\"type\">";
					ToDoc(line,isabstract);
					line = "<a href=\"#" + dualelt.Name + "\">" + dualelt.Name + "</a>";
					ToDoc(line,isabstract);
					line = "</p>";
					ToDoc(line,isabstract);
					line = "</td>";
					ToDoc(line,isabstract);
					line = "<td>";
					ToDoc(line,isabstract);
					line = "<p class=\"comment\">" + brNote(dualend.RoleNote) + "</p>";
					ToDoc(line,isabstract);
					line = "</td>";
					ToDoc(line,isabstract);
					line = "</tr>";
					ToDoc(line,isabstract);
				}
			}
		}
		/// <summary>
		/// Returns the name of the attribute's type and records that type in TypeList for a later
		/// section.
		/// </summary>
		string traitClassifierID(Int64 classifierid) {
			string toreturn = "";
			string warntext="";
			string errorCondition = "!!classifier error!!";
			// A zero classifier returns the error marker and logs a warning.
			if (classifierid==0) {
				toreturn = errorCondition;
				reportlog.WriteLine(" warning attempt to treat a classifier which is 0, check that the types of your attributes are properly bound to a valid class");
			} else {
				Element elclass = Main.Repo.GetElementByID((int)classifierid);
				string typelt  = getTypeElt(elclass);
				// Each type is recorded at most once, and only under one of the three known
				// categories.
				if (TypeList.ContainsKey(typelt)&& !TypeList[typelt].Contains(elclass.ElementID)) {
					TypeList[typelt].Add(elclass.ElementID);
				}
				// An already walked type returns at once, which ends recursion on cyclic
				// references.
				if (dejatraites.Contains(classifierid)) return elclass.Name;
				dejatraites.Add(classifierid);
				
				// Walks the type's own attributes so nested types are registered too: an attribute
				// typed by compound X whose member is typed by enumeration Y adds both X and Y.
				foreach(Attribute tatrb in elclass.Attributes ) {
					if (tatrb.ClassifierID == 0) {
						if (tatrb.ClassifierID == 0 && elclass.StereotypeEx.Contains(CD.GetEnumStereotype())==false
						    && elclass.StereotypeEx.Contains("Enumeration")==false && (elclass.Type=="Enumeration")==false) {
							warntext = errorCondition+ "the classifiet is 0 for " + tatrb.Name +" in classe="+elclass.Name;
							reportlog.WriteLine(warntext);
						} else if (elclass.StereotypeEx.Contains(CD.GetEnumStereotype())==false
						           && elclass.StereotypeEx.Contains("Enumeration")==false && (elclass.Type=="Enumeration")==false) {
							warntext = errorCondition+ "the classifier  for " + tatrb.Name +" in classe="+elclass.Name+" was not found";
							reportlog.WriteLine(warntext);
						}						
					} else {
						Element meele = Main.Repo.GetElementByID(tatrb.ClassifierID);
						warntext = traitClassifierID(tatrb.ClassifierID);
						if (warntext == errorCondition) {
							warntext = errorCondition+ "the classifiet in 0 fot "+ tatrb.Name+" in classe="+meele.Name;
							reportlog.WriteLine(warntext);
						}
					}
				}
			}
			// The result is the type's current name whenever the classifier is non-zero.
			if (toreturn != errorCondition) {
				toreturn = Main.Repo.GetElementByID((int)classifierid).Name;
			}
			return toreturn;
		}
	}
}

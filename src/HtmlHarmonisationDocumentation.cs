using System;
using System.IO;
using EA;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft;
using System.Text;

namespace CimSyntaxGen
{
   internal  class  HtmlHarmonisationDocumentation
 {
        private  static StringBuilder  AbstractsBuffer  = new StringBuilder();
        /// <summary>
        /// Prefix of every table and figure anchor name built by addSignetTable and
        /// addSignetFigure.
        /// </summary>
        private  static string basesignet = "ESMP_";
        /// <summary>
        /// Static counters for table and figure anchors; each call to the matching addSignet method
        /// increments its counter, and the counts carry over from one instance to the next.
        /// </summary>
        private  static int rgtable = 0;
        private static int rgfigure = 0;
        /// <summary>
        /// Holds the clock ticks of the latest anchor; the ticks and a counter together form the
        /// anchor name.
        /// </summary>
        private  static long compteursgnt = 0;
        private StreamWriter  reportlog;
        private  StreamWriter docfile;
        /// <summary>
        /// Static and reassigned by every constructor to the tree-selected package; crePack adds
        /// child packages to it.
        /// </summary>
        private  static Package ProfPack = null;
        private  string categorie = "";
        private  string nomfichier = "";
        private  string nomrepimages = "";
        private static List<Element> ProfileClasses;
        /// <summary>
        /// Buckets of element IDs keyed by the lowercase type categories that getTypeElt returns;
        /// traitClassifierID fills them and traitTypeList writes them at the end of the document.
        /// </summary>
        private Dictionary<string, List<long>>  TypeList;
        /// <summary>
        /// Package ID mapped to heading level, filled by buildDicPackLevel in depth-first order,
        /// parent before children.
        /// </summary>
        private Dictionary<long, int> dicPackLevel;
        private Dictionary<long, string> dicNoteforClass;
        /// <summary>
        /// Package ID mapped to the relative path of the first diagram image prodPackage exported
        /// for that package.
        /// </summary>
        private Dictionary<long, string> dicPackim;
        /// <summary>
        /// Writes into the static AbstractsBuffer, so text sent to the "1" buffer by any instance
        /// ends up in the same StringBuilder.
        /// </summary>
        private System.IO.StringWriter sw = new System.IO.StringWriter(AbstractsBuffer);
        private Repository repository;
        private Project project;
        /// <summary>
        /// Ancestors of the class being processed by prodHarmonisationClass; prodHarmonisationAssoc
        /// reads it to decide which end of a mapping is the class's own side, so it must be rebuilt
        /// before each class's rows.
        /// </summary>
        private Dictionary<long, Element> dicAscendants = new Dictionary<long, Element>();
        private  List<string> notpureclasses;
        private  List<string> notclassestereos;
        private  ConstantDefinition CD = new ConstantDefinition();
        private  string subprofilestereotype;
        private List<string> SubprofilesStereos;
        /// <summary>
        /// IDs already handled; reset per package by prodDocPack, and shared by HasClassStereotype
        /// and traitClassifierID, so each function's results depend on what the other has already
        /// recorded.
        /// </summary>
        private List<long> dejatrouvee;
        private List<string> newsections;
        private Boolean pourtest = false;
        /// <summary>
        /// Set only when the tree selection is a diagram; it then limits output to that diagram and
        /// its owning package.
        /// </summary>
        private Diagram SelectedDiag = null;
        private List<Diagram> SelectedDiagrams = new List<Diagram>();
        /// <summary>
        /// Element IDs of classes that may appear in mapping tables; a diagram object is documented
        /// only when its element ID is in this list.
        /// </summary>
        private List<long> PossibleClasses = new List<long>();
        private XMLParser XMLP;

        /// <summary>
        /// Reads the tree selection, the subprofile stereotype list and the output location, and
        /// opens the output file; any failure shows a message, closes the file if it was opened and
        /// rethrows, so no half-built instance is returned.
        /// </summary>
        public HtmlHarmonisationDocumentation(Repository repo)
        {
            repository = repo;
            project = repo.GetProjectInterface();
            ProfPack = repo.GetTreeSelectedPackage();
            SelectedDiag = null;
            // The selected object is cast to a diagram only when the tree reports a diagram
            // selection; otherwise SelectedDiag stays null and every diagram is processed.
            Object obtree = repo.GetTreeSelectedObject();
            if (repo.GetTreeSelectedItemType() == ObjectType.otDiagram)
            {
                SelectedDiag = (Diagram)obtree;
            }

            XMLP  =  new XMLParser();
            // With the namespace option checked, the profile data value is split on '|', so
            // "A|B,C" gives the two entries "A" and "B,C"; with the option unchecked the list is
            // empty and every subprofile lookup returns "".
            if (XMLP.GetXmlValueConfig("StereotypeNameSpaces") == "Checked")
            {
                string[] arrStereos = XMLP.GetXmlValueProfData("ListStereoNamespace").Split('|');
                SubprofilesStereos = new List<string>(arrStereos);
            }
            else
            {
                SubprofilesStereos = new List<string>();
            }

            // Sorts with CompareStringsByLength and then reverses. getAtrProfStereo,
            // getEltProfStereo and getAssocProfStereo return the first entry that matches, so this
            // order decides which entry wins when several entries match the same stereotype
            // string.
            SubprofilesStereos.Sort(RDFutilitaires.CompareStringsByLength); SubprofilesStereos.Reverse();

            try
            {
             // here we create html file 
                // get folder to store html file from the registry 
            Microsoft.Win32.RegistryKey key;
            key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Sparx Systems\\EAAddins\\CimSyntaxGen");
            // Using direct select to build because the user can create direcly new directories 

                nomfichier  =  RDFutilitaires.SelectFile("html");
                string appDataFolder = System.Environment.GetEnvironmentVariable("APPDATA");
                string parama = appDataFolder + Constants.CIMSYNTAXGEN_RES_PATH;
                // Overwrites any existing file at the chosen path with the header template, and
                // AppendText then adds the body after that header.
                File.Copy(parama + "\\DocHtmlIECHeader.txt", nomfichier, true);

                docfile = File.AppendText(nomfichier);

            // Then create repository to store images in the same directory
                char[] delimiterChars = { '.' };
                // The images folder takes the file name up to its first dot:
                // "C:\docs\report.v2.html" gives mots[0] = "report" and the folder
                // "C:\docs\report_images".
                string[] mots = System.IO.Path.GetFileName(nomfichier).Split(delimiterChars);
                nomrepimages = System.IO.Path.GetDirectoryName(nomfichier) + "\\" + mots[0] + "_images";
            // Purge the folder
                if (Directory.Exists(nomrepimages) == true)
                {
                    // Deletes the whole existing folder, so images left by an earlier run never
                    // mix with the new ones.
                    Directory.Delete(nomrepimages, true);
                }
                Directory.CreateDirectory(nomrepimages);


			// set reportlogs		

           reportlog = Main.reportlog;
           // Gives the helper class the same log writer, so its messages go to the same report.
           RDFutilitaires.reportlog = reportlog;

           ProfileClasses = new List<Element>();  

            Collection coll =  repo.Models;
            Package pack = null ;

            // After this loop pack holds the last model in repo.Models, or stays null when the
            // repository has no models.
            foreach(Package p  in coll)
            {
                pack = p;
            }

            // Called with that last model before any output is produced.
            RDFutilitaires.buildDicsElem(pack);
            dicPackim = new Dictionary<long, string>();

            
            dicPackLevel = new Dictionary<long, int>();
            // The four keys must match the strings getTypeElt returns; traitClassifierID checks
            // ContainsKey, so an element of any other category is not recorded.
            TypeList = new Dictionary<string, List<long>>();
            TypeList.Add("datatype", new List<long>());
            TypeList.Add("enumeration", new List<long>());
            TypeList.Add("compound", new List<long>());
            TypeList.Add("primitive", new List<long>());

            }   
            catch (Exception e)
            {
            System.Windows.Forms.MessageBox.Show("An exception occured while reading the DocHtmlIECHeader.txt :" + e.Message);
            if (docfile != null) docfile.Close();
            throw;
            }
        } // end of constructor



        /// <summary>
        /// Main entry point after construction; it uses the package selected in the tree when it is
        /// called, writes the whole body, then flushes and closes the file.
        /// </summary>
        public void prodDoc(Repository repo)
        {
            Package pack = repo.GetTreeSelectedPackage();

            // write document header
            docfile.WriteLine("<body>");
            // Level 1 for the selected package, 2 for its children and so on; these levels become
            // the heading numbers in prodDocPack.
            buildDicPackLevel(pack, 1);

            // Stereotypes that mark a class as a type rather than a plain class; prodDocPack
            // matches them by substring and HasNotClassStereotype rejects any element carrying
            // one.
            notpureclasses = new List<string>();
            notpureclasses.Add(CD.GetEnumStereotype());
            notpureclasses.Add("Datatype");
            notpureclasses.Add(CD.GetDatatypeStereotype());
            notpureclasses.Add(CD.GetPrimitiveStereotype());
            notpureclasses.Add(CD.GetCompoundStereotype());

           
           // Collected once for the selected package and its subpackages; majPossibleClasses can
           // add more while diagrams are processed.
           PossibleClasses = new List<long>();
           getHarmonisationPossibleClasses(pack,PossibleClasses);
          // build the list of possible classes. A class is possible if we find it in an haminisation diagrame 
           
           // build documentation packag by package starting with highest packages ie those with the lowest level values
           foreach (KeyValuePair<long, int> kvp in dicPackLevel)
            {
                // Dictionary keys are package IDs stored as long, so they are cast back to int for
                // the repository lookup; each package is documented at the level recorded for it.
                Package profpack = repo.GetPackageByID((int)kvp.Key);
                prodDocPack(repo, profpack, kvp.Value);
            }

            // Writes the types collected in TypeList after every package, under a single "Global
            // Used Datatypes" section whose headings start one level below 1.
            traitTypeList(1);

            docfile.WriteLine("</body>");
            docfile.WriteLine("</html>");
            docfile.Flush();
            // Closing here makes later calls on this instance fail, so prodDoc runs once per
            // instance.
            docfile.Close();
            reportlog.Flush();

        }




        /// <summary>
        /// Writes the heading, general section and notes of one package, then its harmonisation
        /// diagrams; child packages get their own call from prodDoc.
        /// </summary>
        public void prodDocPack(Repository repo, Package pack, int level)
        {
            //Write out the content of each package input in parameter 
            //including the harmonisation diagrams and the mappings of the classes in it
            // but not the children

		// Put an header to mark the beginning of each package  
            string str;
     
            str = pack.Name;

         //// if a diagram is selected dont treat other diagrams
            if ((SelectedDiag != null) && (SelectedDiag.PackageID != pack.PackageID))
            {
                // A selected diagram restricts output to its own package; every other package
                // returns here before writing anything.
                return;
            }



          // Elements are sorted into plain classes, typed classes and notes; each list keeps an
          // element once.
          List<Element> confs = new   List<Element>(); // to store pure classes   
		  Dictionary<string, List<Element>> elts;
	      newsections  = new List<string>(); 
          
          List<Element> notes = new List<Element>(); // to store notes   

          // Reset per package, so the duplicate checks in HasClassStereotype and traitClassifierID
          // start fresh for each package.
          dejatrouvee = new List<long>();

		// build the dictionary to store element by stereotype 
		
            elts = new Dictionary<string, List<Element>>();
            elts.Add("datatype", new List<Element>());
            elts.Add("enumeration", new List<Element>());
            elts.Add("compound", new List<Element>());
            elts.Add("primitive", new List<Element>());


            reportlog.WriteLine("Harmonisation:   package=" + pack.Name);
            
         // traverse the package to store all class names and their stereotypes 
            
            foreach (Element el in pack.Elements)
            {

                // build a list of concrete and abstract classes as well as 
                // given stereotypeed classes like enumerations, primitives, datatypes
                // and compounds

                if (el.Type == "Class")
                {
                    // Stays "class" unless StereotypeEx contains one of the notpureclasses
                    // entries; the first entry found wins.
                    string getit = "class";
                    foreach (string st in notpureclasses)
                    {
                        if (el.StereotypeEx.Contains(st))
                        {
                            getit = st.ToLower();
                            break;

                        }
                    }
                    if (getit == "class")
                    {
                        if (confs.Contains(el) == false)
                        {
                            confs.Add(el);
                        }
                    }
                    else
                    {
                        if (elts[getit].Contains(el)==false)
                        {
                          elts[getit].Add(el);
                        }
                    }

                }
                else if (el.Type == "Note")
                {
                    if (notes.Contains(el) == false)
                    {
                        notes.Add(el);
                    }
                }


            }

            // Level 1 gives "<h1>Name </h1  >"; the General heading below is one level deeper.
            str = "<h" + level.ToString() + ">" + pack.Name + " </h" + level.ToString() + "  >";
            ToDoc(str,"0");
            
         // Put an header to mark GENERAL  
            str = "<h" + (level + 1).ToString() + "  class=\"general\"> General  </h" + (level+1).ToString() + "  >";
            ToDoc(str, "0");

         
			// user comments relative to the package are in properties notes
            str = "<p class=\"myparagraph\">" + brNote(pack.Notes)+ "</p>";
            // brNote turns each newline of the package notes into "<br/>", so multi-line notes
            // stay on separate lines in one paragraph.
            ToDoc(str, "0");
          

        // process diagrams before classes to get images
         
            reportlog.Flush();


            reportlog.WriteLine("Harmonisation  ++++++  Debut de traitement des diagrammes du package" + pack.Name+" nombre de classes possibles="+PossibleClasses.Count.ToString()+" +++++");
            // Diagram images and mapping tables are written after the package text, so they appear
            // under this package's heading.
            prodHarmonisationDiagrams(pack,PossibleClasses,level);

            docfile.Flush();

            reportlog.Flush();

        } // end of prodDocPack

     /// <summary>
     /// Writes one class block: an anchored div, a heading marked abstract or concrete, notes,
     /// constraints, linked notes, diagrams, an attribute table and an association table.
     /// </summary>
     private void prodClass(EA.Element elt, int level)
         {
            string str = "";
             //Write out the properties of a specific class including the 
             // comments, inherited classe, associations it is involved in 
		     // diagrams it appears in, constraints
             // and attributes 

			  // create  a link to the class name
            str = "<div id=\"" + elt.Name + "\" class=\"group\">";
            // The div id and the named anchor both use the class name, so hyperlinks built
            // elsewhere as "#" plus a name can jump to it.
            ToDoc(str,"0");

            str = "<a name=" + elt.Name + "></a>";
            ToDoc(str,"0");


             // Then write out the class name
           

            categorie = getEltProfStereo(elt);
            categorie = (categorie != "") ? " (" + categorie + ") " : "";
            // EA stores the abstract flag as the string "1"; any other value is written with the
            // concrete style.
            if (elt.Abstract == "1")  //  abstract
            {
                str = "<h" + (level + 1).ToString() + " class=\"abstract\"  align=\"left\">" + categorie + elt.Name + " </h" + (level + 1).ToString() + "  >";
                docfile.WriteLine(str);

            }
            else
            {
                    
                str = "<h" + (level + 1).ToString() + " class=\"concrete\">" + categorie + elt.Name + " </h" + (level+1).ToString() + "  >";
                docfile.WriteLine(str);

            }

           // write comments

            str = "<p class=\"myparagraph\">" + brNote(elt.Notes)+ "</p>";
            ToDoc(str, "0");
          


      //  search for class constraint
          prodClassConstraint(elt,elt.Abstract);
      //  search for notes connected to the class
             if (elt.Connectors.Count > 0)
                {
             // donpar is set on the first NoteLink, so the opening paragraph tag is written once,
             // before the first linked note.
             bool donpar =false;
             foreach (Connector con in elt.Connectors)
                   {
                     if (con.Type  == "NoteLink")
                     {
                        if (donpar == false)
                        {
                           donpar = true;
                           str = "<p class=\"myparagraph\">";
                           ToDoc(str, "0");
                        }
                      prodNote(elt, con,"0");
                      if (donpar)
                      {
                          str = "</p>";
                          ToDoc(str, "0");
                      }


                  }
                   }
                }

           // search for diagrams and labels to be displayed for the current class
            prodClassDiags(elt);

         // search for inherited clases     
            List<long> mothers = new List<long>();
            // GetMothersClass fills mothers with the IDs of the classes elt inherits from; an
            // empty list means no inheritance rows are written.
            RDFutilitaires.GetMothersClass(elt.ElementID, mothers);
            Boolean HasMotherClass = false;
            
            if (mothers.Count > 0)
            {
                HasMotherClass = true;
                // The inheritance path line is written only when the corresponding configuration
                // flag is "Checked".
                if (XMLP.GetXmlValueConfig("NorberelKeepInheritancePath") == "Checked")
                {
                    str = "<p class=\"myparagraph\">Inheritance path: " + RDFutilitaires.GetInheritancePath(repository, elt.ElementID, mothers) + "</p>";
                    ToDoc(str, "0");
                }
            }

     //  create attributes  table with 4 columns
         Boolean newatt = false;
         if (elt.AttributesEx.Count >0)
             {
              newatt = true;  // true if we start a new table for attribute section

            str = "<p  class=\"myparagraph\"> !# shows all attributes of " + elt.Name + ".";
            ToDoc(str,"0");
                        
//  aline figure on a acenter 
str = "<p align=\"center\" class=\"mytable-title\">" + addSignetTable() + "Table  !#</a>";

// The table title names the owning package and the class, e.g. " - Attributes of Core::Terminal".
string name_pack = repository.GetPackageByID(elt.PackageID).Name;

str = str + " - Attributes of " + name_pack + "::" + elt.Name;
ToDoc(str,"0");

str = "<table align=\"center\" style=\"border-collapse: collapse\">";
ToDoc(str,"0");
prodAttributeEntete("0");
                  
// if the class contains attributes, then write them out
foreach (EA.Attribute at in elt.Attributes)
				{
				// attribute name
				prodAttribute(elt,at,"0"); 
				}

// examine inheritance 
 if (HasMotherClass)
          {
             // Each mother's own attributes follow elt's attributes in the same table, each row
             // pointing back to the mother in its comment column.
             foreach (long mom in mothers)
               {
                      Element ascendant = Main.Repo.GetElementByID((int)mom);
                      foreach (EA.Attribute at in ascendant.Attributes)
				          {
				            prodInheritedAttribute(ascendant,at,"0"); 
				          }

               }
                         
          }

// newatt is then reused to track the association table, which prodAssoc opens on its first written
// row.
if (newatt ==true)
    {
     str = "</table>";
     ToDoc(str, "0");
    }
 newatt =false;
// write out the Associations in which the class is involved

         List<Connector> consassoc = new List<Connector>();

            // Association and Aggregation connectors of elt are kept once each in consassoc and
            // written only after the list is complete.
            foreach (Connector con in elt.Connectors)
                {
                   if ((con.Type == "Association") || (con.Type == "Aggregation"))
                                {
                                // We cannot write out the relationships immediately as we will not know the 
                                // cardinalities for the whole class and so cannot produce a grammatically correct sentence
                                  if  (consassoc.Contains(con) == false)
                                      
                                     {consassoc.Add(con);}
                                 }
                }
           

                 
             
             if (consassoc.Count > 0)
                {
                foreach(Connector con in consassoc)
                   {
                     prodAssoc(elt,con,ref newatt,"0"); 
                   }
                 }
          
          if (HasMotherClass)
          {
                    // Keyed by connector, so a connector reached through several mothers is
                    // written once, attributed to the first mother that supplied it.
                    Dictionary<Connector,Element> consassocascend = new Dictionary<Connector,Element>();
                    foreach (long mom in mothers)
                     { 
                      Element mother = Main.Repo.GetElementByID((int)mom);
                   // write down associations this class may inherit from its mother

                    foreach (Connector con in mother.Connectors)
                        {
                        if ((con.Type == "Association") || (con.Type == "Aggregation"))
                            {
                                // We cannot write out the relationships immediately as we will not know the 
                                // cardinalities for the whole class and so cannot produce a grammatically correct sentence
                            if (consassocascend.ContainsKey(con) == false)
                                {
                                    consassocascend.Add(con, mother);
                                }
                      }
                    }
                   }
                        // prodInheritedAssoc shares newatt by reference with prodAssoc, so
                        // inherited rows join the table already opened, or open it themselves if
                        // no own row did.
                        if (consassocascend.Keys.Count >0)
                          {
                             foreach(Connector con_  in consassocascend.Keys)
                                 {
                                  prodInheritedAssoc(consassocascend[con_],con_,ref newatt,"0");
                                  }
                          }
          }
              // Closes the association table only when prodAssoc or prodInheritedAssoc opened one.
              if (newatt == true)
                {
                  str = "</table>";
                   ToDoc(str, "0");
                 }               
                 newatt =false;

         }

        str = "</div>";
        ToDoc(str, "0");
     }

    /// <summary>
    /// Writes one attribute row: name with subprofile label, multiplicity, type and description.
    /// </summary>
    private void prodAttribute(EA.Element elt, EA.Attribute at, string isabstract)
    {

        //Write out the attribute of a given class

        // attribute name
        string str = "<tr>";
        ToDoc(str,isabstract);
        str = "<th>";
        ToDoc(str,isabstract);
        // Check if there is a subprofile stereotype in the ownerelement stereotype
         categorie = getAtrProfStereo(at);
         // The attribute's own subprofile stereotype wins; otherwise the owning element's is used;
         // with neither the label is omitted.
         categorie = (categorie != "") ? categorie : (getEltProfStereo(elt)!="") ? getEltProfStereo(elt) : "";
                   
        categorie = (categorie != "") ? " (" + categorie + ") " : "";
        str = at.Name + " " + categorie;
        ToDoc(str, isabstract);
        str = "</th>";

        ToDoc(str, isabstract);

        // attribute mult
        str = "<td>";

        ToDoc(str, isabstract);

        // Multiplicity is the two bounds joined by "..", e.g. LowerBound "0" and UpperBound "*"
        // give "0..*".
        str = at.LowerBound + ".." + at.UpperBound;

        ToDoc(str, isabstract);
        str = "</td>";

       
        ToDoc(str, isabstract);

        // attribute type
        str = "<td class=\"type\">";
        ToDoc(str, isabstract);
        str = "<p class=\"type\">";
        ToDoc(str, isabstract);

        // A classifier ID of 0 is only logged for classes that are not enumerations;
        // traitClassifierID is still called below and returns its error marker for 0.
        if (!elt.StereotypeEx.Contains(CD.GetEnumStereotype()))
        {
            if (at.ClassifierID == 0)
            {
                reportlog.WriteLine("Error classifier=0 for attribute " + at.Name + " in " + elt.Name);
            }
        }

        // Besides returning the type name, this records the type in TypeList so traitTypeList can
        // document it at the end.
        str = traitClassifierID(at.ClassifierID);  // sert a impacter la liste des datatypes utilises 

        // With hyperlinks enabled the type name links to the anchor of the same name written for
        // that type.
        if (this.XMLP.GetXmlValueConfig("NorberelKeepHyperlinks") == "Checked")
        {
            str = "<a href=\"#" + str + "\">" + str + "</a>";
        }


        ToDoc(str, isabstract);
        str = "</p>";
        ToDoc(str, isabstract);
        str = "</td>";
        //[     COMMENTS      ]
        str = "<td>";
        ToDoc(str,isabstract);

        str = brNote(at.Notes);

        ToDoc(str,isabstract);
        str = "</td>";

        ToDoc(str, isabstract);
        str = "</tr>";

        ToDoc(str, isabstract);

    }
    /// <summary>
    /// Same row layout as prodAttribute for an attribute elt passes on to a subclass; the comment
    /// column refers back to elt.
    /// </summary>
    private void prodInheritedAttribute(EA.Element elt, EA.Attribute at, string isabstract)
    {
        //Write out the attribute of a given inherited class

        // attribute name
        string str = "<tr>";
        ToDoc(str,isabstract);
        //[     NAME      ]
        str = "<th>";
        ToDoc(str,isabstract);
        // Only the attribute's own subprofile stereotype is shown here; the owning element's
        // stereotype is not used as a fallback.
        string subprofstereo = getAtrProfStereo(at);
        if (subprofstereo == "")
        {
            str = at.Name;
        }
        else
        {
            str = at.Name + " (" + subprofstereo + ") ";
        }
        ToDoc(str,isabstract);
        str = "</th>";
        ToDoc(str,isabstract);
        // attribute mult
        //[MULT.      ]
        str = "<td>";
        ToDoc(str, isabstract);
        str = at.LowerBound + ".." + at.UpperBound;
        ToDoc(str,isabstract);
        str = "</td>";
        ToDoc(str,isabstract);
        // attribute type
        //[ TYPE      ]
        str = "<td class=\"mytable-cell\">";
        ToDoc(str,isabstract);

        // With no classifier the declared type text is used; otherwise the classifier element's
        // name.
        if (at.ClassifierID == 0)
        {
            str = at.Type;
        }
        else
        {
            str = Main.Repo.GetElementByID(at.ClassifierID).Name;
        }
        if (this.XMLP.GetXmlValueConfig("NorberelKeepHyperlinks") == "Checked")
        {
            str = "<a href=\"#" + str + "\">" + str + "</a>";
        }
        ToDoc(str,isabstract);
        str = "</td>";
        ToDoc(str,isabstract);
        // attribute notes
        //[     COMMENTS      ]
        str = "<td>";
        ToDoc(str, isabstract);
        // The comment cell names the class that defines the attribute, as a link when hyperlinks
        // are enabled.
        str = "see " + elt.Name;

        if (this.XMLP.GetXmlValueConfig("NorberelKeepHyperlinks") == "Checked")
        {
            str = "see <a class=\"mytable-cell\" href=\"#" + elt.Name + "\">" + elt.Name + "</a>";
        }
        ToDoc(str, isabstract);

        str = "</td>";
        ToDoc(str,isabstract);
        str = "</tr>";
        ToDoc(str,isabstract);

    }
        // Fonction pour produire les entetes du tableau des associations 
    private void prodAssocEntete(string isabstract)
    {
            // Writes the header row of the association table: two multiplicity columns, the
            // related class and a description.
            string str = "<tr>";
            ToDoc(str,isabstract);
            //[     MULT      ]
            str = "<td>";
            ToDoc(str,isabstract);
            str = "mult.";
            ToDoc(str,isabstract);
            str = "</td>";
            ToDoc(str,isabstract);
            str = "<td>";
            ToDoc(str,isabstract);
            str = "mult.";
            ToDoc(str,isabstract);
            str = "</td>";
            ToDoc(str,isabstract);
            //[    RELATED CLASS      ]
            str = "<td>";
            ToDoc(str, isabstract);
            str = "Class type name";
            ToDoc(str, isabstract);
            str = "</td>";
            ToDoc(str, isabstract);

        //[    DESCRIPTION      ]
            str = "<td>";
            ToDoc(str, isabstract);
            str = "Description";
            ToDoc(str, isabstract);
            str = "</td>";
            ToDoc(str, isabstract);

            str = "</tr>";
            ToDoc(str, isabstract);
    }
    /// <summary>
    /// Writes one row for an association seen from elt, if the end facing away from elt passes the
    /// filter below; tablewriten is shared with the caller so the first row opens the table.
    /// </summary>
    private void prodAssoc(EA.Element elt, EA.Connector con, ref bool tablewriten, string isabstract)
    {
        // Resets CIMSchemaGenerator's static ConexesID before building the Connexion wrapper.
        CIMSchemaGenerator.ConexesID = 0;//   
        CIMSchemaGenerator.Connexion conext = new CIMSchemaGenerator.Connexion(con);
        EA.ConnectorEnd cend;
        EA.ConnectorEnd eend;
        EA.Element clelt;

         string str = "";
        // cend and clelt describe the far end and its class, eend the end attached to elt; when
        // elt is not the source it is taken to be the target.
        if (conext.Source_element.ElementID == elt.ElementID)
        {
            cend = conext.Target;
            clelt = conext.Target_element;
            eend = conext.Source;
        }
        else
        {
            cend = conext.Source;
            clelt = conext.Source_element;
            eend = conext.Target;
        }
        // For more precision, force 1 to 1..1 
        // exept if the source is not navigable but the target is
        // This is a ugly patch to hande make artificial connectors in  context model 
        // to maintain a link beetween two otherwise unrelated packages
        // For instance : the intallation package and the ActivePower package

        string card = cend.Cardinality;
        // forcage decides whether the row is written at all.
        Boolean forcage = false;

        // A plain "1" is widened to "1..1" before the test, so both spellings behave the same.
        if (card == "1")
        {
            card = "1..1";
        }
        // The row qualifies when the far end is 0..1 or 1..1 or navigable, and elt's own end is
        // not navigable. Trace: far end "1" with own end "Unspecified" gives "1..1" and forcage
        // true; far end "0..*" navigable with own end also navigable gives forcage false and no
        // row.
        if ((card == "0..1") || (card == "1..1") || (cend.Navigable == "Navigable"))
        {
            if (eend.Navigable != "Navigable")
            {
                forcage = true;
            }
        }

        if (forcage)
        {
            // Ends without a role name are skipped even when they pass the filter.
            if (cend.Role != "")
            {
                // Only the first written row produces the explanatory paragraph, the table title
                // with its anchor, the table tag and the header row.
                if (tablewriten == false)
                {
                    tablewriten = true;
                    str = "<p  class=\"myparagraph\"> !#";
                    str = str + " shows all association ends of " + elt.Name + " with other classes.";
                    ToDoc(str, "0");

                    str = "<p align=\"center\" class=\"mytable-title\">" + addSignetTable() + "Table  !#</a>";
                    ToDoc(str, "0");
                    string name_pack = repository.GetPackageByID(elt.PackageID).Name;
                    str = " - Association ends of " + name_pack + "::" + elt.Name + " with other classes";
                    ToDoc(str, "0");

                    str = "<table align=\"center\" style=\"border-collapse: collapse\">";
                    ToDoc(str, "0");
                    prodAssocEntete("0");

                }
                str = "<tr>";

                ToDoc(str, isabstract);

                str = "<td class=\"type\">";

                ToDoc(str, isabstract);

                // The connector's subprofile stereotype wins; otherwise elt's is used.
                categorie = getAssocProfStereo(con);
                if (categorie == "")
                {
                    categorie = (getEltProfStereo(elt) != "") ? getEltProfStereo(elt) : "";
                }
                categorie = (categorie != "") ? " (" + categorie + ") " : "";

                str = cend.Role + categorie;


                ToDoc(str, isabstract);

                str = "</td>";

                ToDoc(str, isabstract);

				// write out source cardinality for the association

                str = "<td>";

                ToDoc(str, isabstract);
                str = "[" + card + "]";
                ToDoc(str, isabstract);

                str = "</td>";

                ToDoc(str, isabstract);
    // write out the associated class ..the class at the other end of the association
                str = "<td>";

                ToDoc(str, isabstract);
                str = clelt.Name;

                if (this.XMLP.GetXmlValueConfig("NorberelKeepHyperlinks") == "Checked")
                {
                    str = "<p class=\"table-cell\"><a href=\"#" + clelt.Name + "\">" + clelt.Name + "</a></p>";
                }

                ToDoc(str, isabstract);
                str = "</td>";

                ToDoc(str, isabstract);
                str = "<td>";

                ToDoc(str, isabstract);
				// write out role notes for the association
                str = brNote(cend.RoleNote);

                ToDoc(str, isabstract);

                str = "<br/>";

                ToDoc(str, isabstract);
                str = " Association Based On : <br/>";

                ToDoc(str, isabstract);
                // Now write the Based_On_Association in the current cell

                str = brNote(prodAssocIsBasedOn(this.repository, con)[0]);

                ToDoc(str, isabstract);
                str = "\t\t-----<br/>";

                ToDoc(str,isabstract);

                // prodAssocIsBasedOn returns the client end in [0] and the supplier end in [1]; it
                // is called once for each half, looking the base association up again each time.
                str = prodAssocIsBasedOn(this.repository, con)[1] +  "</p>";

                ToDoc(str, isabstract);
                str = "</td>";

                ToDoc(str, isabstract);
                str = "</tr>";

                ToDoc(str, isabstract);
			}
		}

    }
    /// <summary>
    /// Same filter and table handling as prodAssoc, for an association elt (a mother class) passes
    /// on to a subclass.
    /// </summary>
    private void prodInheritedAssoc(EA.Element elt, EA.Connector con,ref bool tablewriten, string isabstract)
    {
        //Write out the associations in which a class is involved

        //Because we do not have access to the source and target ends
        // directly in EA.Connector, we need to reference the bounding classes
        // and thence the connection ends
            string str = "";

        CIMSchemaGenerator.ConexesID = 0;//   

        CIMSchemaGenerator.Connexion conext = new CIMSchemaGenerator.Connexion(con);
        EA.ConnectorEnd cend;
        EA.Element clelt;
        EA.ConnectorEnd eend;
   
        

        // The orientation compares with the mother class, so cend is the end away from the mother.
        if (conext.Source_element.ElementID == elt.ElementID)
        {
            cend = conext.Target;
            clelt = conext.Target_element;
            eend = conext.Source;
           }
        else
         {
            cend = conext.Source;
            clelt = conext.Source_element;
            eend = conext.Target;
         }

        string card = cend.Cardinality;
        Boolean forcage = false;

        if (card == "1")
        {
            card = "1..1";
        }
        if ((card == "0..1") || (card == "1..1") || (cend.Navigable == "Navigable"))
        {
            if (eend.Navigable != "Navigable")
            {
                forcage = true;
            }
        }
        
        if (forcage)
        {
            if (cend.Role != "")
            {
                if (tablewriten == false)
                {
                    tablewriten = true;
                    str = "<p  class=\"myparagraph\"> !#";
                    str = str + " shows all association ends of " + elt.Name + " with other classes.";
                    ToDoc(str, "0");

                    str = "<p align=\"center\" class=\"mytable-title\">" + addSignetTable() + "Table  !#</a>";
                    ToDoc(str, "0");
                    string name_pack = repository.GetPackageByID(elt.PackageID).Name;
                    str = " - Association ends of " + name_pack + "::" + elt.Name + " with other classes";
                    ToDoc(str, "0");

                    str = "<table align=\"center\" style=\"border-collapse: collapse\">";
                    ToDoc(str, "0");
                    prodAssocEntete("0");

                }
                str = "<tr>";

                ToDoc(str,isabstract);

                str = "<th>";

                ToDoc(str,isabstract);
                // Label rule: with no subprofile on the mother only the role is shown; otherwise
                // the connector's subprofile is preferred and the mother's is used when the
                // connector has none.
                string subprofs = getEltProfStereo(elt);

                
                categorie = getAssocProfStereo(con);
                categorie = (categorie != "") ? " (" + categorie + ") " : "";

                if (subprofs == "")
                {
                    str = cend.Role;
                }
                else if (categorie != "")
                {
                    str = cend.Role + categorie;
                }
                else
                {
                    str = cend.Role + " (" + subprofs + ")";
                }
         ToDoc(str,isabstract);
                str = "</th>";

                ToDoc(str,isabstract);

				// write out source cardinality for the association

                str = "<td>";

                ToDoc(str,isabstract);
                str = card;
                ToDoc(str,isabstract);

                str = "</td>";

                ToDoc(str,isabstract);
				// write out the associated class ..the class at the other end of the association
                str = "<td class=\"type\">";

                ToDoc(str,isabstract);

                str = clelt.Name;
                if (this.XMLP.GetXmlValueConfig("NorberelKeepHyperlinks") == "Checked")
                {
                    str = "<a href=\"#" + clelt.Name + "\">" + clelt.Name + "</a>";
                }
                ToDoc(str,isabstract);
                str = "</td>";

                ToDoc(str,isabstract);
                str = "<td>";

                ToDoc(str,isabstract);

                str = "<br/>";

                ToDoc(str,isabstract);
                str =  " Inherited Association Based On : <br/>";
                ToDoc(str,isabstract);
                    // Now write the Based_On_Association in the current cell

                str = prodAssocIsBasedOn(this.repository, con)[0] + "<br/>";
                ToDoc(str,isabstract);
                str = "\t\t-----<br/>";
                ToDoc(str,isabstract);
                // Here brNote is applied to the supplier half, so its "::\n" becomes "::<br/>".
                str = brNote(prodAssocIsBasedOn(this.repository, con)[1]) + "</p>";

                ToDoc(str,isabstract);
                str = "</td>";

                ToDoc(str,isabstract);
                str = "</td>";

                ToDoc(str,isabstract);
                str = "</tr>";

                ToDoc(str,isabstract);
			}
		}
    }




    /// <summary>
    /// Writes an enumeration as an anchored block with its notes and a table of literal,
    /// description and default value per attribute.
    /// </summary>
    private void prodEnumeration(EA.Element enumelt, int level)
    {
        // This procedure is used when we need to document an element with an enumeration stereotype, that is
        // an enumeration infomation elements
		string str = "";
        // removestereo returns a new string and enumelt.Name is not changed by this call.
        removestereo(CD.GetEnumStereotype(), enumelt.Name);
        // Format is similar to that of a UML document class, with a table of attributes
        str = "<div class=\"group\">";
        docfile.WriteLine(str);

        str = "<A name=" + enumelt.Name + "></A>";
        docfile.WriteLine(str);

        // Based on name
        str = "<h" + level.ToString() + ">" + enumelt.Name + " </h" + level.ToString() + "  >";
        ToDoc(str,"0");

        str = "<p class=\"myparagraph\">" + brNote(enumelt.Notes) + "</p>";

        docfile.WriteLine(str);

        str = "<table align=\"center\" style=\"border-collapse: collapse\">";
        docfile.WriteLine(str);

        // Header columns are Literal, Description and Code, matching the three cells prodMember
        // writes per attribute.
        prodEnumEntete("0");
		// then process enumeration attributes, in contrast to class documentation this is quite simple as enumerations
		// are identified in LDM using their {enumeration} tag, all attributes are enums.
		foreach (EA.Attribute at in enumelt.Attributes)
				{
				prodMember(enumelt, at);  
				}
        str = "</table>";
        docfile.WriteLine(str);
        str = "</div>";
        docfile.WriteLine(str);

    }

    /// <summary>
    /// Writes a primitive as an anchored block holding only its heading and notes; no attribute
    /// table is produced.
    /// </summary>
    private void prodPrimitive(EA.Element enumelt, int level)
    {
        // This procedure is used when we need to document an element with a primitive stereotype
	 string str = "";
    removestereo(CD.GetEnumStereotype(),enumelt.Name);
    str = "<div  class=\"group\">";
    docfile.WriteLine(str);
    str = "<A name=" + enumelt.Name + "></A>";
    docfile.WriteLine(str);

    // Based on name
    str = "<h" + level.ToString() + ">" + enumelt.Name + " </h" + level.ToString() + "  >";
    ToDoc(str, "0");

    str = "<p class=\"myparagraph\">" + brNote(enumelt.Notes) + "</p>";

    docfile.WriteLine(str);
    str = "</div>";
    docfile.WriteLine(str);

    }

    /// <summary>
    /// Writes a datatype block: heading, notes as paragraphs, linked notes, then an attribute table
    /// built with prodAttribute, which records further types through traitClassifierID.
    /// </summary>
    private void prodDatatype(EA.Element dataelt, int level)
    {

        // This procedure is used when we need to document an element with an datatype stereotype	    
	    string str ="";
        // Format is similar to that of a UML document class, with a table of attributes
        str = "<div class=\"group\">";
        docfile.WriteLine(str);

        str = "<A name=" + dataelt.Name + "></A>";
        docfile.WriteLine(str);   

        // Based on name
        str = "<h" + level.ToString() + ">" + dataelt.Name + " </h" + level.ToString() + "  >";
        ToDoc(str, "0");
        // Now write out notes, note that EA processes the properties in "Properties" dialog (alt_enter)'
        
        str = brpNote(dataelt.Notes);

        // brpNote gives each line of the notes its own paragraph rather than joining lines with
        // "<br/>".
        docfile.WriteLine(str);
        // Now search the connectors for notes connectors
        if (dataelt.Connectors.Count > 0)
        {
            foreach (Connector con in dataelt.Connectors)
            {
                if (con.Type  == "NoteLink")
                {
                  prodNote(dataelt, con,"0");
               }
		     
          }
        }
      
        // Unlike the class table, this title and table are written even when the datatype has no
        // attributes.
        str ="<p class=\"myparagraph\"> !# shows all attributes of " + dataelt.Name + ".";
        docfile.WriteLine(str);
        // Write out a table with a row of properies for every attribute in the Class
        
        str = "<p class=\"mytable-title\">" + addSignetTable() + "Table  !#</a>";

        string name_pack = repository.GetPackageByID(dataelt.PackageID).Name;
        str = str + " - Attributes of " + name_pack + "::" + dataelt.Name + ".";        
        docfile.WriteLine(str);
        str = "<table align=\"center\" style=\"border-collapse: collapse\">";
        docfile.WriteLine(str);

        prodAttributeEntete("0");
         // if the class contains attributes, then write them out
        foreach (EA.Attribute at in dataelt.Attributes)
            {
                // attribute name
                prodAttribute(dataelt, at,"0");   
            }
          str = "</table>";
         docfile.WriteLine(str);

        str = "</div>";
        docfile.WriteLine(str);
    }
    /// <summary>
    /// Writes one enumeration row: literal name, its notes and its default value as the code
    /// column.
    /// </summary>
    private void prodMember(EA.Element enumelt,EA.Attribute at )
    {
        // This procedure does the processing of an attribute, which within the MSWord document we represent
        // as a table of properties
        string str = "";
        docfile.WriteLine("<tr>");
        docfile.WriteLine("<th>");
        str = "<p class=\"name\">" + at.Name + "</p>";
        docfile.WriteLine(str);
        docfile.WriteLine("</th>");
        docfile.WriteLine("<td>");
        str = "<p class=\"myparagraph\">" + brNote(at.Notes) + "</p>";

        docfile.WriteLine(str);

        docfile.WriteLine("</td>");

        str = "<td>";
       
        docfile.WriteLine(str);
        str = "<p class=\"myparagraph\">" + at.Default + "</p>";

        docfile.WriteLine(str);
        docfile.WriteLine("</td>");
        str = "</tr>";
        docfile.WriteLine(str);
    }




    // This procedure is used when we need to document an element with a compound stereotype	    
    private void prodCompoundtype(EA.Element dataelt, int level)
    {

	    // Same layout as prodDatatype for a compound type, without linked notes.
	    string str = "";
        // Format is similar to that of a UML document class, with a table of attributes
        str = "<div id=\"" + dataelt.Name + "\" class=\"group\">";
        docfile.WriteLine(str);

        str = "<A name=" + dataelt.Name + "></A>";
        docfile.WriteLine(str);   

        // Based on name
        str = "<h" + level.ToString() + ">" + dataelt.Name + " </h" + level.ToString() + "  >";
        ToDoc(str, "0");
        // Now write out notes, note that EA processes the properties in "Properties" dialog (alt_enter)'
        
        str = brpNote(dataelt.Notes);

        docfile.WriteLine(str);
      
        str ="<p class=\"myparagraph\"> !# shows all attributes of " + dataelt.Name + ".";
        docfile.WriteLine(str);
        // Write out a table with a row of properies for every attribute in the Class
        
        str = "<p align=\"center\" class=\"mytable-title\">" + addSignetTable() + "Table  !#</a>";

        string name_pack = repository.GetPackageByID(dataelt.PackageID).Name;
        str = str + " - Attributes of " + name_pack + "::" + dataelt.Name + ".";        
        docfile.WriteLine(str);
        docfile.WriteLine("<table style=\"border-collapse: collapse\">");

        prodAttributeEntete("0");
         // if the class contains attributes, then write them out
        foreach (EA.Attribute at in dataelt.Attributes)
            {
                // attribute name
                prodAttribute(dataelt, at,"0");   
            }
          str = "</table>";
         docfile.WriteLine(str);

        str = "</div>";
        docfile.WriteLine(str);
    }


 

/// <summary>
/// Writes the notes of the element at the far end of a NoteLink from elt.
/// </summary>
private void prodNote(EA.Element elt, EA.Connector con,string isabstract)
         {
          long id;
          // If elt is the client, the note is the supplier, otherwise the client.
          if (elt.ElementID == con.ClientID)
             {
                 id = con.SupplierID;
             }
          else
            {
                 id = con.ClientID;
           }

           // no problem for modele schema but problem for context model
           string temp ="";
            // An ID of 0 leaves temp empty, so an empty line is written.
            if (id != 0)
             {
            temp = Main.Repo.GetElementByID((int)id).Notes;
             }
            ToDoc(temp,isabstract);
         }


/// <summary>
/// Exports every diagram of a package to PNG, remembers the first image path in dicPackim, then
/// writes the package name and its diagrams through prodDiagrams.
/// </summary>
private void  prodPackage(long packid, string isabstract)
        {
          // This procedure processes Package grouppings (excluding the root package
          // Mainly it is used to provide a glossary to the table of contents, so that one can see the extent of the UML model
            
            Collection packdiag = Main.Repo.GetPackageByID((int)packid).Diagrams;
            // Packages without diagrams produce nothing, not even their name.
            if (packdiag.Count <= 0)
                {
                return;
                 }
       
            // Images are exported only the first time a package is seen; later calls skip straight
            // to the text.
            if (dicPackim.ContainsKey(packid) == false)
                {
                 string packname = Main.Repo.GetPackageByID((int)packid).Name;
                 string nomfichier = System.IO.Path.GetFileName(nomrepimages) + "\\" + packname + ".png";

                 if (packdiag.Count > 0)
                      {
                         for (short i = 0; i < packdiag.Count; i++)
                        {
                           nomfichier = nomrepimages + "\\" + packname + "_" + ((Diagram)packdiag.GetAt(i)).Name + ".png";
                           if (i == 0)
                           {
                             // The stored path is relative to the document's folder (images folder
                             // name plus file name), so the HTML can reference it from beside the
                             // images folder.
                             string nomfichierpourvisu = System.IO.Path.GetFileName(nomrepimages) + "\\" + packname + "_" + ((Diagram)packdiag.GetAt(i)).Name + ".png";
                             dicPackim.Add(packid, nomfichierpourvisu);
                           }
                              

                           // Each diagram is written as "<folder>\<package>_<diagram>.png" and
                           // closed afterwards.
                           project.PutDiagramImageToFile(((Diagram)packdiag.GetAt(i)).DiagramGUID, nomfichier, 1);
                           repository.CloseDiagram(((Diagram)packdiag.GetAt(i)).DiagramID);
                        }
                    }
                 }


            // Any failure while writing the package name or its diagrams is reported in a message
            // box and the call ends without rethrowing.
            try
            {
                
                string str = "<p class=\"package\">";
                
                str = str + repository.GetPackageByID((int)packid).Name + "</p>";
                ToDoc(str, isabstract);

                prodDiagrams(repository.GetPackageByID((int)packid));
           }
           catch (Exception X)
           {
             MessageBox.Show("problem acces of dicPackim or dicPackid du package " + repository.GetPackageByID((int)packid).Name + "," + X.Message) ;

           }

        }

        /// <summary>
        /// Exports each diagram listing elt as a member to a BMP file and writes it as a figure;
        /// the same image can appear under several classes.
        /// </summary>
        private void  prodClassDiags(EA.Element elt)
        {
        // This precedure processes all the diagrams that an element is a member of, note that this may mean that the same image may be
        // output multiple times within a single document
            string str ="";
            string nomrepack = "";
            string nomfich = "";
            // Does nothing unless the class diagram configuration flag is "Checked".
            if (XMLP.GetXmlValueConfig("NorberelKeepClassDiagrams") != "Checked")
            {
                return;
            }

          // If the package lookup fails, nomrepack stays "" and the file names start with "_".
          try
          {
           nomrepack = Main.Repo.GetPackageByID(elt.PackageID).Name;
          }
          catch (Exception X)
          {
             MessageBox.Show("problem acces of  dicPackid du package " + repository.GetPackageByID(elt.PackageID).Name + "," + X.Message) ;

          }

          Collection coldia = elt.Diagrams;


          if (coldia.Count > 0)
            {
                for (short i = 0; i < coldia.Count; i++)
                {
                    // File name pattern "<images>\<package>_<class>_<diagram>.bmp"; the img tag
                    // below rebuilds the same path, so both must stay identical.
                    nomfich = nomrepimages + "\\" + nomrepack + "_" + elt.Name + "_" + ((Diagram)coldia.GetAt(i)).Name + ".bmp";

                    project.PutDiagramImageToFile(((Diagram)coldia.GetAt(i)).DiagramGUID, nomfich, 1);
                    repository.CloseDiagram(((Diagram)coldia.GetAt(i)).DiagramID);
                }

           }

            // Unlike prodDiagrams, these img tags use the absolute images folder path.
            foreach (Diagram dia in elt.Diagrams)
                {
                    docfile.WriteLine("<p class=\"myparagraph\">!#  </p> " );
                    docfile.WriteLine("<p  align=\"center\" >");

                    // run image in Associations diagrams

                    str = "<img src=\"" + nomrepimages + "\\" + nomrepack + "_" + elt.Name + "_" + dia.Name + ".bmp\" border=\"0\"  width=\"80%\"  alt=\"\">";
                    ToDoc(str, "0");
                    docfile.WriteLine("</p>");
                    docfile.WriteLine("<p class=\"myparagraph\">  </p>");
                    docfile.WriteLine("<p align=\"center\" class=\"myfigure-title\">" + addSignetFigure() + "Figure !#</a>  - figure " + dia.Name + "</p>");
                    str = "<p class=\"myparagraph\">" + brNote(dia.Notes) + "</p>";
                    ToDoc(str, "0");

                }
        }

          /// <summary>
          /// Single output point: "1" sends text to the shared in-memory buffer, any other value to
          /// the document file.
          /// </summary>
          private void  ToDoc (string texte, string typbuf)
          {
              if (typbuf == "1")
              {
                  sw.WriteLine(texte);
                  return;
          }
          docfile.WriteLine(texte);
          }

    /// <summary>
    /// Returns the attributes of col ordered by name.
    /// </summary>
    private List<EA.Attribute> SortAttributesByName(Collection col)
    {
        List<EA.Attribute> sortedatts = new List<EA.Attribute>();
        Dictionary<string, EA.Attribute> attout = new Dictionary<string, EA.Attribute>();
        foreach (EA.Attribute att in col)
        {
            // Keyed by name, so two attributes with the same name make Dictionary.Add throw
            // ArgumentException.
            attout.Add(att.Name, att);
        }
        var keys = attout.Keys;
        string[] tri = new string[keys.Count];
        keys.CopyTo(tri, 0);
        // Array.Sort on strings uses the default comparer, which follows the current culture's
        // ordering.
        Array.Sort(tri);


        for (int i = 0; i < tri.Length; i++)
        {

            sortedatts.Add(attout[tri[i]]);

        }

        return sortedatts;
    }

        /// <summary>
        /// Writes a cell holding the attribute's default or fixed value and its OCL or invariant
        /// constraints.
        /// </summary>
        private void  prodRestrict(EA.Element elt, EA.Attribute at, string isabstract)
         {
		 // write out attribute restrictions
		 // write out and constraints applied at the attribute level
            string str = "<td>";
         	ToDoc(str,isabstract);

            bool isconstForAttr = at.IsConst;
            bool isstaticForAttr = at.IsStatic;
            if (at.Default != "")
            { 
                string str1 = "DefaultValue=";
                // A const or static attribute labels its default "FixedValue=", any other
                // "DefaultValue=".
                if (isconstForAttr || isstaticForAttr)
                { str1 = "FixedValue="; }
                str = "<p class=\"restriction\">" + str1 + at.Default + "</p>";
                ToDoc(str,isabstract);
            }

             if (at.Constraints.Count > 0)
             {
             string namec = "";
             string rcp = "";
              foreach (EA.AttributeConstraint  ratt in at.Constraints )
                    {
                         namec = ratt.Notes;
                         if (ratt.Type == "OCL")
                           {
                               // find the XOCL constaint
                               // xorc_1:{OCLType=weaker, AttrConst=INV,  RuleCont0=>self.value>30,MessageCont0=The temperature range must be greater than 30 degrees}
                               // find position of the closing parenthesis
                               int i = namec.IndexOf("->");
                               int j = namec.IndexOf('(');
                               int k = namec.IndexOf(')');
                               // Takes the text from just after "->" up to and including the first
                               // ')'. For "self.v->notEmpty()", i = 6 and k = 17, so Substring(7,
                               // 11) gives ">notEmpty()". Without "->", i is -1 and the text from
                               // the start through ')' is taken; without ')', the negative length
                               // makes Substring throw.
                               rcp = namec.Substring(i + 1, k - i);
                           }
                         else
                             if ((ratt.Type == "INV") || (ratt.Type == "Invariant"))
                             {
                                // Invariants get the same leading ">" as the OCL result above.
                                rcp = ">" + namec; ;
                             }
                     if (rcp != "")
                        {
                           str = "<p class=\"restriction\"> Constraint=" + rcp + "</p>";
                           ToDoc(str,isabstract);
                        }
                        }
             }

            str = "</td>";

            ToDoc(str,isabstract);
         }

	
		
	   /// <summary>
	   /// Returns the category string used as a TypeList key, or "" when no stereotype matches.
	   /// </summary>
	   private string getTypeElt(Element el)
      // this procedure takes an element in entry and returns its type category (enumeration, datatype, compound or primitive) from its stereotype
	   {
         string str = "";
          
         
         // The checks run in sequence and each overrides the previous one, so the last match wins;
         // an element carrying both the enumeration and primitive stereotypes is reported as
         // "primitive".
         if (el.StereotypeEx.Contains(CD.GetEnumStereotype()))
            {
              str = "enumeration";
            }
         
         if (el.StereotypeEx.Contains(CD.GetDatatypeStereotype()))
            {
              str = "datatype";
            }
        
         if (el.StereotypeEx.Contains (CD.GetCompoundStereotype()))
            {
              str = "compound";
            }
         if (el.StereotypeEx.Contains(CD.GetPrimitiveStereotype()))
            {
             str = "primitive";
            }

	     // A literal lowercase "datatype" in StereotypeEx overrides every earlier match.
	     if (el.StereotypeEx.Contains("datatype"))
            {
              str = "datatype";
            }      



         return str;

	   }

    /// <summary>
    /// Writes only constraints of type "Invariant", as "constraint:Name={notes}".
    /// </summary>
    private void  prodClassConstraint(EA.Element elt, string isabstract)

{
 
  string str ="";
   foreach (EA.Constraint con  in  elt.Constraints)
      {
         if (con.Type == "Invariant")
            {
             str = "<p class=\"note\"><b>constraint:</b>" + con.Name + "={" + con.Notes + "}</p>";
             ToDoc(str, isabstract);
            }
      }


}

   /// <summary>
   /// Joins the lines of ss with "&lt;br/&gt;": "a\nb\nc" gives "a&lt;br/&gt;b&lt;br/&gt;c", and ""
   /// stays "". A "\r\n" line end leaves the "\r" before each "&lt;br/&gt;".
   /// </summary>
   private string  brNote(string ss)
       {
         // remplace de retour a la ligne par <br/>

          string tt = "";
          string[] mots = ss.Split('\n');
         
          for (int i=0; i < mots.Length; i++)
          {
          if (i != 0)
              { tt = tt + "<br/>" + mots[i];}
          else
              {
              tt = tt + mots[i];
              }
         }

        return tt;
}


    /// <summary>
    /// Tells whether elt carries the stereotype set in subprofilestereotype and none of
    /// notclassestereos; it needs those fields and dejatrouvee set before it is called.
    /// </summary>
    public Boolean HasClassStereotype(EA.Element elt)
    {
        Boolean rest = false;
        // With the value "Class", an element with no stereotype or one containing "Class" counts,
        // before the general test below runs.
        if (this.subprofilestereotype == "Class")
        {
            if ((elt.StereotypeEx == "") || (elt.StereotypeEx.Contains("Class")))
            {
                rest = true;
            }
        }



        // A single stereotype is matched as a substring of StereotypeEx.
        if (subprofilestereotype.Contains(",") == false)
        {
            if (elt.StereotypeEx.Contains(subprofilestereotype))
            {
                rest = true;
                foreach (string s in notclassestereos)
                {
                    if (elt.StereotypeEx.Contains(s))
                    {
                        rest = false;
                        break;
                    }

                }
            }
        }
        else
        {
            // For a comma-separated list, each ArrayList setper leaves in
            // RDFutilitaires.resulpermutation is joined with commas, and the element matches when
            // StereotypeEx contains one of the joined strings.
            RDFutilitaires.setper(new ArrayList(subprofilestereotype.Split(new Char[] { ',' })));
            int i = RDFutilitaires.resulpermutation.Count;
            for (int k = 0; k < i; k++)
            {

                string comp1 = "";
                for (int l = 0; l < ((ArrayList)RDFutilitaires.resulpermutation[k]).Count; l++)
                {
                    comp1 = comp1 + (string)((ArrayList)RDFutilitaires.resulpermutation[k])[l] + ",";
                }
                // Joining leaves a trailing comma, e.g. "A,B,", so the Trim restores "A,B".
                comp1 = comp1.Trim(new char[] { ',' });

                if (elt.StereotypeEx.Contains(comp1))
                {
                    rest = true;
                    foreach (string s in notclassestereos)
                    {
                        if (elt.StereotypeEx.Contains(s))
                        {
                            rest = false;
                            break;
                        }
                    }
                    break;
                }

            }
        }



        if (rest == true)
        {
            // An element answers true only the first time; later calls for the same ID return
            // false until dejatrouvee is reset.
            if (dejatrouvee.Contains(elt.ElementID) == false)
            {
                dejatrouvee.Add(elt.ElementID);
            }
            else
            {
                rest = false;
            }
        }


        return rest;


    }

    /// <summary>
    /// True when StereotypeEx contains none of the notpureclasses entries; notpureclasses must have
    /// been built by prodDoc first.
    /// </summary>
    public Boolean HasNotClassStereotype(EA.Element elt)
    {
        Boolean rest = true;
        
        if (elt.StereotypeEx == "")
        {
            rest = true;
        }


            // An empty stereotype matches none of the entries, so it keeps the default true.
            foreach (string s in notpureclasses)
        {
            if (elt.StereotypeEx.Contains(s))
            {
                rest = false;
                break;
            }
        }

        return rest;
    }


        /// <summary>
        /// Returns the first SubprofilesStereos entry found in the attribute's stereotypes, or ""
        /// when none match or the list is empty.
        /// </summary>
        private string getAtrProfStereo(EA.Attribute atr)
    {
        // get the name of the subprofile under which the atr was created 
        string rest = "";
        foreach (string s in SubprofilesStereos)
        {
            if (RDFLAutilitaires.StereoExContainsStereo(atr.StereotypeEx, s))
            {
                rest = s;
                break;
            }
        }
        return rest;
    }

        /// <summary>
        /// Same lookup as getAtrProfStereo, on an element's stereotypes.
        /// </summary>
        private string getEltProfStereo (EA.Element elt)
        {
        // get the name of the subprofile under which the element was created 
        string rest = "";
        foreach (string s in SubprofilesStereos)
        {           
             if (  RDFLAutilitaires.StereoExContainsStereo(elt.StereotypeEx,s))
              {
                rest = s;
                break;
                 }
        }
        return rest;
        }

        /// <summary>
        /// Same lookup as getAtrProfStereo, on a connector's stereotypes.
        /// </summary>
        private string getAssocProfStereo(EA.Connector con)
      {
        // get the name of the subprofile under which the association was created 
           string rest = "";
           foreach (string s in SubprofilesStereos)
           {
             if (  RDFLAutilitaires.StereoExContainsStereo(con.StereotypeEx,s))
               {
                rest  = s;
                 break;
               }
           }
        return rest;

      }

           /// <summary>
           /// True when the connectors listed under stereo include an association or aggregation
           /// whose far end from el is 1, 1..1 or 0..1, or is navigable; a missing key or an empty
           /// list gives false.
           /// </summary>
           private Boolean ThereIsLegitimateConnexion(EA.Element el, Dictionary<string, List<Connector>> consubprofiles, string stereo)
           {
           // determine if there is not a moidification attempt of a mono connector class
           // case for instance Terminal which participate to only one association and is A to_be_also conditionned by another
           // association
           // it would be an error!!
               Boolean rest = false;
                if (consubprofiles.ContainsKey(stereo))
                {
                  if (consubprofiles[stereo].Count > 0 )
                    {
                        foreach (Connector con in consubprofiles[stereo]) // pour l'intant con est censée être une association
                        {
                            // No problem with an association TO_BE_ given the aclass is not mono connector
                            // detect connexion
                            if ((con.Type == "Association") || (con.Type == "Aggregation"))
                            {
                                string card = getOtherEndCardinality(el, con);
                                EA.ConnectorEnd conend = (EA.ConnectorEnd)RDFutilitaires.getOtherend(el, con)[0];

                                // Uses the same cardinality and navigability test on the far end
                                // as prodAssoc, without checking el's own end.
                                if ((card == "1") || (card == "1..1") || (card == "0..1") || (conend.Navigable == "Navigable"))
                                {
                                 rest = true;
                                 break;
                                }
                            }
                        }
                    }
                }
                return rest;
           }

           /// <summary>
           /// Returns the cardinality of the end away from el, or "" for any connector that is not
           /// an association or aggregation.
           /// </summary>
           private string getOtherEndCardinality(EA.Element el,EA.Connector con)
           {
               string rest = "";
               if ((con.Type == "Association") || (con.Type == "Aggregation"))
                   {
                   EA.ConnectorEnd otherend = null;
                   if (con.ClientID == el.ElementID)
                         {
                         // Client and Supplier are the boundries of a connector and do not preview the direction of the connector
                         otherend = con.SupplierEnd;
                         }
                   // For a self-association el is both client and supplier, so this second test
                   // wins and the client end is used.
                   if (con.SupplierID == el.ElementID)
                         {
                             otherend = con.ClientEnd;
                         }
                   rest = otherend.Cardinality;
                   }

               return rest;

           }
           /// <summary>
           /// True when two comma-separated stereotype lists hold the same parts in any order.
           /// </summary>
           public Boolean CompareCompositeStereo(string stereo1, string stereo2)
           {
               // Different lengths are rejected at once; for "A,B" against "B,A" the lengths
               // match, both sort to [A, B] and the result is true.
               if (stereo1.Length != stereo2.Length)
               {
                   return false;
               }
               if ((stereo1.Contains(",") == false) && (stereo2.Contains(",") == false))
               {
                   return (stereo1 == stereo2);
               }
               // Parts are compared exactly after splitting, so spaces after commas count as part
               // of a name.
               string[] parts1 = stereo1.Split(',');
               List<string> bb = new List<string>(parts1);
               bb.Sort();
               string[] parts2 = stereo2.Split(',');
               List<string> bb1 = new List<string>(parts2);
               bb1.Sort();

               if (bb.Count != bb1.Count)
               {
                   return false;
               }
               for (int i = 0; i < bb.Count; i++)
               {
                   if (bb[i] != bb1[i])
                   {
                       return false;
                   }
               }
               return true;

           }

           /// <summary>
           /// Removes the first occurrence of stereo from ss and trims commas from both ends; ss
           /// without stereo comes back unchanged.
           /// </summary>
           private string removestereo(string stereo, string ss)
           {
               if (ss.Contains(stereo) == false)
               {
               return ss;
           }

           int i1 = stereo.Length;
           int i=ss.IndexOf(stereo);


		   // Example: removing "Enumeration" from "Enumeration,X" leaves ",X", and the trim gives
		   // "X".
		   return ss.Remove(i, i1).Trim(new Char[] { ',' });

           
           }




        /// <summary>
        /// Writes one association row with the same far-end filter as prodAssoc, but never opens a
        /// table, so the caller must have written the table tag and header.
        /// </summary>
        private void newprodAssoc(EA.Element elt, EA.Connector con, string isabstract)
        {
            CIMSchemaGenerator.ConexesID = 0;//   
            CIMSchemaGenerator.Connexion conext = new CIMSchemaGenerator.Connexion(con);
            EA.ConnectorEnd cend;
            EA.ConnectorEnd eend;
            EA.Element clelt;


            if (conext.Source_element.ElementID == elt.ElementID)
            {
                cend = conext.Target;
                clelt = conext.Target_element;
                eend = conext.Source;
            }
            else
            {
                cend = conext.Source;
                clelt = conext.Source_element;
                eend = conext.Target;
            }
            // For more precision, force 1 to 1..1 
            // exept if the source is not navigable but the target is
            // This is a ugly patch to hande make artificial connectors in  context model 
            // to maintain a link beetween two otherwise unrelated packages
            // For instance : the intallation package and the ActivePower package

            string card = cend.Cardinality;
            Boolean forcage = false;

            if (card == "1")
            {
                card = "1..1";
            }
            if ((card == "0..1") || (card == "1..1") || (cend.Navigable == "Navigable"))
            {
                if (eend.Navigable != "Navigable")
                {
                    forcage = true;
                }
            }

            if (forcage)
            {
                if (cend.Role != "")
                {

                string str = "<tr>";

                ToDoc(str,isabstract);

                str = "<th>";

                ToDoc(str,isabstract);

                // The id "Class.role" gives each association end its own anchor.
                str = "<p class=\"name\" id=\"" + elt.Name + "." + cend.Role + "\">" + cend.Role + "</p>";

                ToDoc(str,isabstract);

                str = "</th>";

                ToDoc(str,isabstract);
				// write out source cardinality for the association

                str = "<td>";

                ToDoc(str,isabstract);
                str = "<p class=\"cardinality\">" + card + "</p>";
                ToDoc(str,isabstract);

                str = "</td>";

                ToDoc(str,isabstract);
				// write out the associated class ..the class at the other end of the association
                str = "<td class=\"type\">";

                ToDoc(str,isabstract);

                str = "<p class=\"type\">";

                ToDoc(str,isabstract);
                str = "<a href=\"#" + clelt.Name + "\">" + clelt.Name + "</a>";

                ToDoc(str,isabstract);
                str = "</p>";

                ToDoc(str,isabstract);
                str = "</td>";

                ToDoc(str,isabstract);
                str = "<td>";

                ToDoc(str,isabstract);
				// write out role notes for the association
                str = "<p class=\"comment\">" + brNote(cend.RoleNote) + "</p>";

                ToDoc(str,isabstract);
                str = "</td>";

                ToDoc(str,isabstract);
                str = "</tr>";

                ToDoc(str,isabstract);
			}
		}
    }

    /// <summary>
    /// Resolves a classifier ID to the element's name, records it in TypeList, and the first time
    /// it is seen walks its attributes so nested types are recorded too; 0 returns the marker
    /// "!!classifier error!!".
    /// </summary>
    private string traitClassifierID(long classifierid)
    {
          string ss = "";
          string messer = "";
          string erraction = "!!classifier error!!";


      // A zero ID is logged as a warning and returned as the marker, so callers can compare
      // against it.
      if (classifierid == 0)
        {
          ss = erraction;
          reportlog.WriteLine(" warning attempt to treat a classifier which is 0, check that the types of your attributes are properly bound to a valid class");
        }
      else
         {
          Element ele = Main.Repo.GetElementByID((int)classifierid);
          string typ = getTypeElt(ele);

          // Elements whose category is not a TypeList key, including "", are not recorded.
          if (TypeList.ContainsKey(typ) && TypeList[typ].Contains(ele.ElementID) == false) 
            {
              TypeList[typ].Add(ele.ElementID);
            }

          // dejatrouvee limits the attribute walk to once per element per package, which also
          // stops the recursion when types refer to each other.
          if (dejatrouvee.Contains(classifierid) == false)
              {
                 dejatrouvee.Add(classifierid);
                 // Enumeration attributes are literals, so their classifiers are not followed.
                 if (ele.StereotypeEx.Contains(CD.GetEnumStereotype())==false)

                {
                    foreach (EA.Attribute at in ele.Attributes)
                      {

                          if (at.ClassifierID == 0)
                             {
                                if ((at.ClassifierID == 0) && (ele.StereotypeEx.Contains(CD.GetEnumStereotype()) == false))
                                    {
                                       messer = erraction + "the classifiet is 0 for " + at.Name + " in classe=" + ele.Name;
                                       reportlog.WriteLine(messer);
                                    }
                              else
                                    if (ele.StereotypeEx.Contains(CD.GetEnumStereotype()) == false)
                                    {
                                        messer = erraction + "the classifier  for " + at.Name + " in classe=" + ele.Name + " was not found";
                                        reportlog.WriteLine(messer);
                                    }
                      }
                      else
                      {
                            Element ele1 = Main.Repo.GetElementByID(at.ClassifierID);
                            // Recursion: a datatype D with an attribute typed by primitive P
                            // records D under "datatype" and then P under "primitive".
                            messer = traitClassifierID(at.ClassifierID);
                         if (messer == erraction)
                            {
                            messer = erraction + "the classifiet in 0 fot " + at.Name + " in classe=" + ele1.Name;
                            reportlog.WriteLine(messer);
                            }
                        }
                    }
                }

            }
          }
      // Any non-error result is replaced by the element's name.
      if (ss != erraction)
         {
         Element tempelt = Main.Repo.GetElementByID((int)classifierid);
         ss = tempelt.Name;
         }

      return ss;
    }


       /// <summary>
       /// Writes every collected type under a "Global Used Datatypes" heading, grouped by category
       /// in TypeList key order: datatype, enumeration, compound, primitive.
       /// </summary>
       private void traitTypeList(int level)
        {
        // Reset so each category heading appears once within this section, even if a package
        // already used the same heading text.
        newsections  = new List<string>(); 

         // how many elements
            int nb = 0;
            foreach (string type in TypeList.Keys)
            {
            nb = nb + TypeList[type].Count;
        

             }

         // With no collected types no section is written at all.
         if (nb == 0)
            {
               return;
            }
            
            // With level 1 this is an h2; category headings become h3 and each type heading h4.
            newsection("Global Used  Datatypes", level + 1);

        // get element 


       Element ele = null;
       // An ID of 0 keeps the previously fetched element in ele.
       foreach (string type in TypeList.Keys)
            {
               foreach (long val in TypeList[type])
                 {
                  if (val != 0)
                     {
                      ele = repository.GetElementByID((int)val);
                     }
               

                // newsection writes each category heading once, before the first element of that
                // category.
                if (type == "primitive")
                {
                    newsection("Primitives", level + 2);
                    prodPrimitive(ele, level + 3);
                }
                if (type == "enumeration")
                {
                    newsection("Enumerations", level + 2);
                    prodEnumeration(ele, level + 3);
                }
                if (type == "datatype")
                {
                        newsection("Datatypes", level + 2);
                        prodDatatype(ele, level + 3);
                    }
                    if (type == "compound")
                    {
                        newsection("Compounds", level + 2);
                        prodCompoundtype(ele, level + 3);
                    }
                }
            }

           

        }
        /// <summary>
        /// Wraps each line of ss in its own paragraph: "a\nb" gives two myparagraph paragraphs.
        /// </summary>
        private string brpNote(string ss)
        {
            // remplace de retour a la ligne par des paragraphes

            string tt = "";
            string[] mots = ss.Split('\n');

            for (int i = 0; i < mots.Length; i++)
            {
                if (i != 0)
                { tt += "<p class=\"myparagraph\">" + mots[i] + "</p>"; }
                else
                {
                    tt = tt + "<p class=\"myparagraph\">" + mots[i] + "</p>"; ;
                }
            }
            tt.Replace("\n", " ");
            return tt;
        }

    /// <summary>
    /// Returns an opening anchor tag; callers close it with "&lt;/a&gt;".
    /// </summary>
    private static string addSignetTable()
        {
            rgtable= rgtable + 1;

            compteursgnt = System.DateTime.Now.Ticks ;
             // The name is the prefix, the current ticks and the counter concatenated, e.g. ticks
             // 638000000000000000 with rgtable 3 gives "ESMP_6380000000000000003".
             return "<a name=\"" + basesignet + compteursgnt.ToString() + rgtable.ToString() + "\">";
        }
    /// <summary>
    /// Same as addSignetTable with the figure counter.
    /// </summary>
    private static string addSignetFigure()
        {
                    rgfigure= rgfigure+ 1;

            compteursgnt = System.DateTime.Now.Ticks ;
             return "<a name=\"" + basesignet + compteursgnt.ToString() + rgfigure.ToString() + "\">";
        }


      // Fonction pour produire les entetes du tableau des attributs 
    private void prodAttributeEntete(string isabstract)
    {
            // Writes the four column titles of the attribute table used by prodAttribute rows.
            string str = "<tr>";
            ToDoc(str,isabstract);
            str = "<td>";
            ToDoc(str,isabstract);
            str = "<p class=\"mytable-col-heading\">Attribute name </p>";
            ToDoc(str,isabstract);
            str = "</td>";
            ToDoc(str,isabstract);
            str = "<td>";
            ToDoc(str,isabstract);
            str = "<p class=\"mytable-col-heading\">mult. </p>";
            ToDoc(str,isabstract);
            str = "</td>";
            ToDoc(str,isabstract);
            str = "<td>";
            ToDoc(str,isabstract);
            str = "<p class=\"mytable-col-heading\">Attribute type </p>";
            ToDoc(str,isabstract);
            str = "</td>";
            ToDoc(str,isabstract);
            str = "<td>";
            ToDoc(str,isabstract);
            str = "<p class=\"mytable-col-heading\">Description </p>";
            ToDoc(str,isabstract);
            str = "</td>";
            ToDoc(str,isabstract);
    }
        // Fonction pour produire les entetes du tableau des Enumerations 
    private void prodEnumEntete(string isabstract)
    {
        // Writes the three column titles of the enumeration table used by prodMember rows.
        string str = "<tr>";
        ToDoc(str,isabstract);
        str = "<td>";
        ToDoc(str,isabstract);
        str = "<p class=\"mytable-col-heading\">Literal </p>";
        ToDoc(str,isabstract);
        str = "</td>";
        ToDoc(str,isabstract);
        str = "<td>";
        ToDoc(str,isabstract);
        str = "<p class=\"mytable-col-heading\">Description </p>";
        ToDoc(str,isabstract);
        str = "</td>";
        ToDoc(str,isabstract);
        str = "<td>";
        ToDoc(str,isabstract);
        str = "<p class=\"mytable-col-heading\"> Code  </p>";
        ToDoc(str,isabstract);
        str = "</td>";
        ToDoc(str,isabstract);
    }


    

        /// <summary>
        /// Exports the diagrams of pack and, recursively, of every subpackage to BMP files and
        /// writes each as a figure; packages is only passed down the recursion.
        /// </summary>
        private void prodDiagrams(Package pack, List<Package> packages)
        {
        // This method processes all Diagrams attached to objects in a package and outputs them as Bitmap images to the document
        try
         {
            string str = "";
            // Get the path where the document is being produced and use a sub-folder "images"
            
            string packname = pack.Name;
            string nomfichier = "";

        // Process pack diagrams
            if (pack.Diagrams.Count != 0)
                {
                 // write out a table containing of the contents of the UML model
                 // the table size is based on the size of the elemnt collection that
                 // has been output so far
                 str = "<h2> Diagram  " + pack.Name + "</h2>";
                 ToDoc( str,"0");

                foreach (Diagram dia in pack.Diagrams)
                   {
                    string guid = dia.DiagramGUID;
                    // File name pattern "<images>\<package>_<diagram>.bmp"; the img tag repeats
                    // the same absolute path.
                    nomfichier = nomrepimages + "\\" + packname + "_" + dia.Name + ".bmp";
                        project.PutDiagramImageToFile(guid, nomfichier, 1);
                        repository.CloseDiagram(dia.DiagramID);
                    
                    // force Output Refresh 
                    docfile.WriteLine("<p class=\"myparagraph\">!# shows the diagram. </p> ");
                    docfile.WriteLine("<p align=\"center\" >");
                    // Run Image in Model harmonisation diagram
                    str = "<img  src=\"" + nomrepimages + "\\" + packname + "_" + dia.Name + ".bmp\" border=\"0\"  width=\"80%\"  alt=\"\">";
                    ToDoc(str, "0");
                  
                    docfile.WriteLine("</p>");
                    docfile.WriteLine("<p class=\"myparagraph\">  </p>");
                    docfile.WriteLine("<p align=\"center\"  class=\"myfigure-title\">" + addSignetFigure() + "Figure !#</a>  - diagram " + dia.Name + "</p>");

                }
            }


            // process subordinate packages

           foreach (Package subpack in pack.Packages)
           {
               // An exception in any subpackage is caught at the level where it occurs, so its
               // siblings are still processed.
               prodDiagrams(subpack,packages);
           }
            }

             catch (Exception X)
             {
                 MessageBox.Show(" Isuues in creating profile diagrame files :\n " + X.Message);
             }

        }
        // process the diagrams of a single package
        private void prodDiagrams(Package pack)
        {
        // This method processes all Diagrams attached to objects in a package and outputs them as images to the document
        

            if (XMLP.GetXmlValueConfig("NorberelKeepUMLDiagrams") != "Checked")
            {
                return;
            }

            // Exports the diagrams of one package, without its subpackages, to PNG and writes each
            // as a figure with its notes; it does nothing unless the UML diagram configuration
            // flag is "Checked".
            try
            {
                string str = "";
                // Get the path where the document is being produced and use a sub-folder "images"

                string packname = pack.Name;
                string nomfichier = "";

                // Process pack diagrams
                //Transparence des diagrammes sans diagrammes
                if (pack.Diagrams.Count == 0)
                {
                    return;
                }
                
                    foreach (Diagram dia in pack.Diagrams)
                    {
                        string guid = dia.DiagramGUID;
                        // Pattern "<images>\<package>_<diagram>.png", matching the src written
                        // below.
                        nomfichier = nomrepimages + "\\" + packname + "_" + dia.Name + ".png";
                          
                        project.PutDiagramImageToFile(guid, nomfichier, 1);
                        
                        // force Output Refresh 
                        docfile.WriteLine("<p> shows the diagram. </p> ");
                        docfile.WriteLine("<p  align=\"center\">");
                        // Run image in Model harmonisation diagram
                        int i = nomrepimages.LastIndexOf("\\");
                        // Keeps only the folder name, so "C:\docs\report_images" gives
                        // "report_images" and the img src stays relative to the HTML file's
                        // folder.
                        string mss = nomrepimages.Substring(i + 1);
                        str = "<img  src=\"" + mss + "\\" + packname + "_" + dia.Name + ".png\" border=\"0\"  width=\"80%\"  alt=\"\">";
                        ToDoc(str, "0");

                        docfile.WriteLine("</p>");
                        docfile.WriteLine("<p class=\"myparagraph\">  </p>");
                        docfile.WriteLine("<p align=\"center\" class=\"myfigure-title\">" + addSignetFigure() + "Figure </a>  - diagram " + dia.Name + "</p>");
                        
                            str = "<p class=\"myparagraph\">" + brNote(dia.Notes) + "</p>";
                            ToDoc(str, "0");

                        // The diagram is closed after its figure is written; an exception skips
                        // the remaining diagrams of the package.
                        repository.CloseDiagram(dia.DiagramID);

                    }
            }

            catch (Exception X)
            {
                MessageBox.Show(" Isuues in creating package diagram files "+pack.Name+ " :\n " + X.Message);
            }

        }

        /// <summary>
        /// Records level for pack and level + 1, level + 2 and so on for its descendants, parent
        /// before children.
        /// </summary>
        private void buildDicPackLevel(Package pack, int level)
        {
            
            
          int nextlevel = level + 1;
          // A package already recorded keeps its first level and its subtree is not walked again.
          if (dicPackLevel.ContainsKey(pack.PackageID))
              return;
          
          dicPackLevel.Add(pack.PackageID, level);
          foreach (Package subpack in pack.Packages)
              {
                if (dicPackLevel.ContainsKey(subpack.PackageID) == false)
                {
                    buildDicPackLevel(subpack, nextlevel);
                }
              }
        }




        /// <summary>
        /// Describes the association con is based on: [0] is the client end and [1] the supplier
        /// end, each as "Package::\nClass.role[cardinality]".
        /// </summary>
        private string[] prodAssocIsBasedOn (EA.Repository repo,EA.Connector con)
            //  this procedure extract the names and role names of the association of which con is based-on
            // this association cam be got from the relationship GUID in the con TaggedValues

        {
         // get the GUID of the association from whom con is based_on
            string guid_ = RDFutilitaires.getBasedOnConnectoryGUID(repo, con.ConnectorGUID);

         // get the association
            Connector con_ = repo.GetConnectorByGuid(guid_);
            // Both entries start empty, so the caller still gets two strings when no base
            // association is found.
            string[] bres= new string[]{"",""};

            // The GUID comes from RDFutilitaires.getBasedOnConnectoryGUID; if no connector is
            // found a message box warns and the empty pair is returned.
            if (con_ != null)
            {
            Element Client = repo.GetElementByID(con_.ClientID);
            Element Supplier = repo.GetElementByID(con_.SupplierID);
            EA.ConnectorEnd Cend = con_.ClientEnd;
            EA.ConnectorEnd Send = con_.SupplierEnd;
            // form the result
            bres[0] = repo.GetPackageByID(Client.PackageID).Name + "::\n" + Client.Name + "." + Cend.Role;
            // Example: client class A in package P with role r and cardinality 0..1 gives
            // "P::\nA.r[0..1]"; brNote later turns the newline into "<br/>".
            bres[0] = bres[0] + "[" + Cend.Cardinality + "]";
            // second ConnectorEnd
            bres[1] = repo.GetPackageByID(Supplier.PackageID).Name + "::\n" + Supplier.Name + "." + Send.Role;
            bres[1] = bres[1] + "[" + Send.Cardinality + "]";
            return bres;
            }
            else
            {
                MessageBox.Show("WARNING there is a problem in the model the association de roles: ClientRole=" + con.ClientEnd.Role +",SupplierRole=" + con.SupplierEnd.Role+"\n\r modele not build with CimContextor");
            }


         return bres;
        }

        /// <summary>
        /// Adds a child package named nompack to the tree-selected package, saving it in the model,
        /// and writes its heading only when no child with that name existed.
        /// </summary>
        private void crePack(string nompack, int level)
        {
            string str = "";
            Boolean fou =  false; 
            Package repack = null;

            // The name check scans every child and uses exact equality.
            foreach(Package pr in ProfPack.Packages)
            {
                if (pr.Name == nompack)
                {
                 fou = true;
                }
            }

            if (fou == false)
            {
                // write the Package name in the documentation as a banner
                repack= (Package)ProfPack.Packages.AddNew(nompack, "Package") ;
                // Update saves the new package and Refresh reloads the collection so later scans
                // see it.
                repack.Update();
                ProfPack.Packages.Refresh();  
            
                str = "<h" + (level + 1).ToString() + ">" + repack.Name + " </h" + level.ToString() + "  >";
                ToDoc(str,"0");
            }
            
            return;

        }
        /// <summary>
        /// Writes a heading for nompack once; a repeated name is skipped until newsections is
        /// reset.
        /// </summary>
        private void newsection(string nompack, int level)
        {
            string str = "";

            if (newsections.Contains(nompack) == false)
            {
                newsections.Add(nompack);
                
                str = "<h" + level.ToString() + ">" + nompack + " </h" + level.ToString() + "  >";
                ToDoc(str,"0");
            }
            return;
        }


        // creation of a list of classes that will be documented through the report of harmonisation diagrams

        private void getHarmonisationPossibleClasses(Package pack, List<long> possibleclasses)
        {
            // list to store possible documentation classes

            List< Package> packages = new  List<Package>();

            // Collects pack's own elements first, then repeats for each package getAllPackages
            // returned other than pack itself; possibleclasses keeps each ID once.
            RDFutilitaires.getAllPackages(pack, packages);
            foreach (Element el  in pack.Elements)
                {
                    // Exact comparison against the whole StereotypeEx, so an element carrying one
                    // of these stereotypes together with another, e.g. "Primitive,X", is still
                    // added.
                    if (((el.StereotypeEx != "Primitive") &&
                        (el.StereotypeEx != "CimDatatype") &&
                        (el.StereotypeEx != "Datatype") &&
                        (el.StereotypeEx != "Compound") &&
                        (el.StereotypeEx != "SAS") &&
                        (el.StereotypeEx != "61850")) &&
                        (possibleclasses.Contains(el.ElementID) == false))
                    {
                        possibleclasses.Add(el.ElementID);
                    }
                    
                }
            

            foreach(Package ppck in packages) 
            {
                if ( ppck.PackageID !=  pack.PackageID)
                {
                   getHarmonisationPossibleClasses(ppck, possibleclasses);
                }
            }


        }


        // writes the table of the mappings of a class appearing in a harmonisation diagram
        private void prodHarmonisationClass(EA.Element elt, int level)
        {
            // Writes the mapping table of one class shown in a harmonisation diagram, covering the
            // mapping associations of the class and of its ancestors.
            string str = "<div class=\"group\">";
            ToDoc(str, "0");
           
            List<Connector> consassoc = new List<Connector>();

            // Rebuilt for each class because prodHarmonisationAssoc reads it to orient every row.
            dicAscendants = new Dictionary<long, Element>();

           
            RDFutilitaires.getInheritanceEltById(this.repository, elt, dicAscendants);
            
            // recupere la liste de toutes les associations de mapping qui connectent elt 
            foreach (Connector con in elt.Connectors)
            {
                // Only associations stereotyped exactly "Mapping" are kept; each connector once.
                if ((con.Type == "Association") && (con.Stereotype == "Mapping"))
                {
                    if (consassoc.Contains(con) == false)

                    {
                        consassoc.Add(con);
                    }

                }
            } //end of for

            // recupere la liste de toutes les associations de mapping qui connectent les classes dont herite elt 

          foreach (long ss in dicAscendants.Keys)
            {
                // Mappings attached to ancestors appear in the same table as the class's own.
                foreach (Connector con in dicAscendants[ss].Connectors)
                {
                    if ((con.Type == "Association") && (con.Stereotype == "Mapping"))
                    {
                        if (consassoc.Contains(con) == false)

                        {
                            consassoc.Add(con);
                        }

                    }

                }

            }

		if (consassoc.Count > 0)
		      {
              // prodHarmonisationAssoc opens the table on its first row; the flag tells whether
              // there is a table to close.
              bool tablewriten = false;
		       foreach (Connector con in consassoc)
		           {
		              prodHarmonisationAssoc(elt, con, ref tablewriten, "0");
		            }
                if (tablewriten )
                  {
		             str = "</table>";
                     ToDoc(str, "0");
                  }
            }
		str = "</div>";
        ToDoc(str, "0");
     }

        // Fonction pour produire les entetes du tableau des mappings 
        private void prodHarmonisationAssocEntete(string isabstract)
        {
            // Writes the four column titles of the mapping table.
            string str = "<tr>";
            ToDoc(str, isabstract);
            str = "<td  style=\"text-align: center\">";
            ToDoc(str, isabstract);
            str = "<p class=\"name\" >Mapped from </p>";
            ToDoc(str, isabstract);
            str = "</td>";
            ToDoc(str, isabstract);
            str = "<td style=\"text-align: center\">";
            ToDoc(str, isabstract);
            str = "<p class=\"name\" >Mapped to </p>";
            ToDoc(str, isabstract);
            str = "</td>";
            ToDoc(str, isabstract);
            str = "<td style=\"text-align: center\">";
            ToDoc(str, isabstract);
            str = "<p class=\"name\" >Rules to be applied </p>";
            ToDoc(str, isabstract);
            str = "</td>";
            ToDoc(str, isabstract);
            str = "<td style=\"text-align: center\">";
            ToDoc(str, isabstract);
            str = "<p class=\"name\" >Comment </p>";
            ToDoc(str, isabstract);
            str = "</td>";
            ToDoc(str, isabstract);
            str = "</tr>";
            ToDoc(str, isabstract);
        }

        /// <summary>
        /// Writes one mapping row; unlike prodAssoc every connector passed in produces a row.
        /// </summary>
        private void prodHarmonisationAssoc(EA.Element elt, EA.Connector con, ref bool tablewriten, string isabstract)
        {
            CIMSchemaGenerator.ConexesID = 0;//   
            CIMSchemaGenerator.Connexion conext = new CIMSchemaGenerator.Connexion(con);
            EA.Element clelt;
            EA.Element ownelt;
            string str = "";
            // If the source element is one of the keys in dicAscendants, the source is shown as
            // the mapped-from side and the target as the mapped-to side; otherwise the roles are
            // swapped.
            if (dicAscendants.ContainsKey(conext.Source_element.ElementID))
            {
                clelt = conext.Target_element;
                ownelt = conext.Source_element;
            }
            else
            {
                clelt = conext.Source_element;
                ownelt = conext.Target_element;
            }

            // The first row writes the anchored table title, the table tag and the header row.
            if (tablewriten == false)
            {
                tablewriten = true;
                str = "<p align=\"center\" class=\"mytable-title\">" + addSignetTable() + "Table ";
                string name_pack = repository.GetPackageByID(elt.PackageID).Name;
                str = str + " - Mappings of  " + name_pack + "::" + elt.Name + "</p>";
                ToDoc(str, "0");
                str = "<table align=\"center\" style=\"border: thin solid gray \">";
                ToDoc(str, "0");
                prodHarmonisationAssocEntete("0");
            }
            str = "<tr>";
            ToDoc(str, isabstract);
            str = "<td class=\"type\">";
            ToDoc(str, isabstract);
            str = ownelt.Name;
            ToDoc(str, isabstract);
            str = "</td>";
            ToDoc(str, isabstract);

            str = "<td class=\"type\">";
            ToDoc(str, isabstract);
            str = "(" + clelt.Stereotype + ") " + clelt.Name;
            ToDoc(str, isabstract);
            str = " </td>";
            ToDoc(str, isabstract);

            // rules to be applied
            str = "<td class=\"type\">";
            ToDoc(str, isabstract);
            // The rules cell lists the names of constraints of type "harmonisation", each followed
            // by "<br/>"; other constraint types are left out.
            foreach (EA.ConnectorConstraint cc in con.Constraints)
            {
                if (cc.Type == "harmonisation")
                {
                    str = cc.Name;
                    ToDoc(str, isabstract);
                    str = "<br/>";
                    ToDoc(str, isabstract);
                }
            }
            str = " </td>";
            ToDoc(str, isabstract);

            // comment
            str = "<td class=\"type\">";
            ToDoc(str, isabstract);
            str = brNote(con.Notes);
            ToDoc(str, isabstract);
            str = " </td>";
            ToDoc(str, isabstract);

            str = "</tr>";
            ToDoc(str, isabstract);
        }

        /// <summary>
        /// Writes mapping rows for every association of elt, without the Mapping stereotype test or
        /// ancestors, then closes the div.
        /// </summary>
        private void prodHarmonisationClassV1(EA.Element elt, int level)
        {
            string str = "";

            List<Connector> consassoc = new List<Connector>();

            foreach (Connector con in elt.Connectors)
            {
                if (con.Type == "Association")
                {
                    if (consassoc.Contains(con) == false)
                    {
                        consassoc.Add(con);
                    }
                }
            }

            if (consassoc.Count > 0)
            {
                bool tablewriten = false;
                foreach (Connector con in consassoc)
                {
                    prodHarmonisationAssoc(elt, con, ref tablewriten, "0");
                }
                if (tablewriten)
                {
                    str = "</table>";
                    ToDoc(str, "0");
                }
            }
            str = "</div>";
            ToDoc(str, "0");
        }

        /// <summary>
        /// Compares by DiagramID, so two different Diagram objects for the same diagram count as
        /// equal.
        /// </summary>
        private Boolean DiagContains(List<Diagram> diagrams, Diagram diag)
        {
            Boolean rest = false;
            foreach (Diagram d in diagrams)
            {
                if (d.DiagramID == diag.DiagramID)
                {
                    rest = true;
                    break;
                }
            }
            return rest;
        }

        // process the harmonisation diagrams of a package and the mappings of the classes they show
        private void prodHarmonisationDiagrams(Package pack, List<long> PossibleClasses, int level)
        {
            // Exports each harmonisation diagram of pack that shows at least one possible class,
            // then writes one mapping table per such class; any exception is shown in a message
            // box and ends the package.
            try
            {
                string str = "";
                string packname = pack.Name;
                string nomfichier = "";

                // A package without diagrams returns before PossibleClasses is extended.
                if (pack.Diagrams.Count == 0)
                {
                    return;
                }

                // May add more IDs to PossibleClasses before the diagram objects are tested.
                majPossibleClasses(pack);

                List<Element> harmoclasses = new List<Element>();
                foreach (Diagram dia in pack.Diagrams)
                {
                    // if a diagram is selected only this one is processed
                    if ((SelectedDiag == null) || (SelectedDiag.DiagramID == dia.DiagramID))
                    {
                        // Reset per diagram, so a class shown in two diagrams gets a table under
                        // each.
                        harmoclasses = new List<Element>();
                        reportlog.WriteLine("Harmonisation:  diadramme=" + dia.Name);
                        foreach (DiagramObject dobj in dia.DiagramObjects)
                        {
                            Element objelt = repository.GetElementByID(dobj.ElementID);
                            Package objpack = repository.GetPackageByID(objelt.PackageID);
                            reportlog.WriteLine("Harmonisation:    pack::Ojectelem=" + objpack.Name + "::" + objelt.Name);
                            // Only diagram objects whose element ID is in PossibleClasses are
                            // kept, every object being logged first.
                            if (PossibleClasses.Contains(dobj.ElementID))
                            {
                                Element possible = repository.GetElementByID(dobj.ElementID);
                                reportlog.WriteLine("Harmonisation:    element retenu=" + possible.Name);
                                // Elements whose stereotypes contain "SAS" or "61850" are
                                // excluded, and each element is kept once per diagram.
                                if ((possible.StereotypeEx.Contains("SAS") == false) &&
                                    (possible.StereotypeEx.Contains("61850") == false) &&
                                    (harmoclasses.Contains(possible) == false))
                                {
                                    harmoclasses.Add(possible);
                                }
                            }
                        }

                        // Diagrams with no kept class produce no image and no text.
                        if (harmoclasses.Count != 0)
                        {
                            string guid = dia.DiagramGUID;
                            nomfichier = nomrepimages + "\\" + packname + "_" + dia.Name + ".png";

                            // Exports to "<images>\<package>_<diagram>.png", the name the img tag
                            // below refers to.
                            project.PutDiagramImageToFile(guid, nomfichier, 1);

                            docfile.WriteLine("<p> shows the diagram. </p> ");
                            docfile.WriteLine("<p  align=\"center\">");
                            // Folder name only, so the src is relative, e.g.
                            // "report_images\Pkg_Main.png".
                            int i = nomrepimages.LastIndexOf("\\");
                            string mss = nomrepimages.Substring(i + 1);
                            str = "<img  src=\"" + mss + "\\" + packname + "_" + dia.Name + ".png\" border=\"0\"  width=\"80%\"  alt=\"\">";
                            ToDoc(str, "0");

                            docfile.WriteLine("</p>");
                            docfile.WriteLine("<p class=\"myparagraph\">  </p>");
                            docfile.WriteLine("<p align=\"center\" class=\"myfigure-title\">" + addSignetFigure() + "Figure </a>  - diagram " + dia.Name + "</p>");

                            str = "<p class=\"myparagraph\">" + brNote(dia.Notes) + "</p>";
                            ToDoc(str, "0");

                            repository.CloseDiagram(dia.DiagramID);

                            // Tables follow the figure in the order the classes were met in the
                            // diagram.
                            foreach (Element el in harmoclasses)
                            {
                                prodHarmonisationClass(el, level);
                            }
                        }
                    }
                }
            }
            catch (Exception X)
            {
                MessageBox.Show(" Isuues in creating package diagram files " + pack.Name + " :\n " + X.Message);
            }
        }

        // complete the list of possible classes with the classes of the nearest package holding elements
        private void majPossibleClasses(Package pack)
        {
            // Adds to PossibleClasses the classes of pack when it holds named elements, then
            // climbs from pack towards the root and adds the classes of the first package having a
            // direct subpackage with named elements.
            Boolean cherche = true;
            Package curpack = null;

            // hasElements also looks into subpackages, so a package whose only named elements are
            // deeper still qualifies.
            if (hasElements(pack))
            {
                getHarmonisationPossibleClasses(pack, PossibleClasses);
            }

            curpack = pack;
            // The first pass examines pack itself; each later pass moves to the parent.
            while (cherche)
            {
                foreach (Package subpack in curpack.Packages)
                {
                    if (hasElements(subpack))
                    {
                        cherche = false;
                        getHarmonisationPossibleClasses(curpack, PossibleClasses);
                        break;
                    }
                }
                // A ParentID of 0 marks the root, where the climb stops even if nothing was found.
                if (curpack.ParentID == 0) break;
                curpack = repository.GetPackageByID(curpack.ParentID);
            }
        }

        /// <summary>
        /// True when pack or any package below it contains an element with a non-empty name.
        /// </summary>
        private Boolean hasElements(Package pack)
        {
            Boolean rest = false;
            foreach (Element el in pack.Elements)
            {
                if (el.Name != "")
                {
                    rest = true;
                    break;
                }
            }
            // Recursion stops at the first subpackage that has named elements.
            foreach (Package subpack in pack.Packages)
            {
                if (hasElements(subpack))
                {
                    rest = true;
                    break;
                }
            }
            return rest;
        }

        /// <summary>
        /// Writes the four column titles of the attribute-oriented mapping table used by
        /// prodHarmonisationAssocV1.
        /// </summary>
        private void prodHarmonisationAssocEnteteV1(string isabstract)
        {
            string str = "<tr>";
            ToDoc(str, isabstract);
            str = "<td>";
            ToDoc(str, isabstract);
            str = "<p class=\"name\" >Mapped Attribute </p>";
            ToDoc(str, isabstract);
            str = "</td>";
            ToDoc(str, isabstract);
            str = "<td>";
            ToDoc(str, isabstract);
            str = "<p class=\"name\" >Mapped with </p>";
            ToDoc(str, isabstract);
            str = "</td>";
            ToDoc(str, isabstract);
            str = "<td>";
            ToDoc(str, isabstract);
            str = "<p class=\"name\" >Rules to be applied </p>";
            ToDoc(str, isabstract);
            str = "</td>";
            ToDoc(str, isabstract);
            str = "<td>";
            ToDoc(str, isabstract);
            str = "<p class=\"name\" >      Comment </p>";
            ToDoc(str, isabstract);
            str = "</td>";
            ToDoc(str, isabstract);
            str = "</tr>";
            ToDoc(str, isabstract);
        }

        /// <summary>
        /// Writes one mapping row naming the roles at both ends, only when the far end from elt has
        /// a role; it uses the same far-end orientation as prodAssoc.
        /// </summary>
        private void prodHarmonisationAssocV1(EA.Element elt, EA.Connector con, ref bool tablewriten, string isabstract)
        {
            CIMSchemaGenerator.ConexesID = 0;//   
            CIMSchemaGenerator.Connexion conext = new CIMSchemaGenerator.Connexion(con);
            EA.ConnectorEnd cend;
            EA.ConnectorEnd eend;
            EA.Element clelt;
            string str = "";
            if (conext.Source_element.ElementID == elt.ElementID)
            {
                cend = conext.Target;
                clelt = conext.Target_element;
                eend = conext.Source;
            }
            else
            {
                cend = conext.Source;
                clelt = conext.Source_element;
                eend = conext.Target;
            }

            // Connectors whose far end has no role produce no row and do not open the table.
            if (cend.Role != "")
            {
                if (tablewriten == false)
                {
                    tablewriten = true;
                    str = "<p align=\"center\" class=\"mytable-title\">" + addSignetTable() + "Table ";
                    string name_pack = repository.GetPackageByID(elt.PackageID).Name;
                    str = str + " - Mappings of  " + name_pack + "::" + elt.Name + "</p>";
                    ToDoc(str, "0");
                    str = "<table align=\"center\" style=\"border: thin solid gray \">";
                    ToDoc(str, "0");
                    prodHarmonisationAssocEntete("0");
                }
                str = "<tr>";
                ToDoc(str, isabstract);
                str = "<td class=\"type\">";
                ToDoc(str, isabstract);
                str = eend.Role;
                ToDoc(str, isabstract);
                str = "</td>";
                ToDoc(str, isabstract);
                str = "<td class=\"type\">";
                ToDoc(str, isabstract);
                str = "(" + clelt.Stereotype + ") " + clelt.Name + "." + cend.Role;
                ToDoc(str, isabstract);
                str = "<td class\"type\">";
                ToDoc(str, isabstract);
                foreach (EA.ConnectorConstraint cc in con.Constraints)
                {
                    if (cc.Type == "harmonisation")
                    {
                        ToDoc(str, isabstract);
                        str = cc.Notes;
                        ToDoc(str, isabstract);
                        str = "<br/>";
                        ToDoc(str, isabstract);
                    }
                }
                str = "<td class=\"type\">";
                ToDoc(str, isabstract);
                str = brNote(con.Notes);
                ToDoc(str, isabstract);
                str = "</tr>";
                ToDoc(str, isabstract);
            }
        }
}

}

/*
 * Writes an HTML documentation file for the package selected in the repository tree. The
 * constructor picks the output path, either from the config in batch mode or from a file dialog,
 * and copies a header template over that file. It then opens the file for appending and recreates
 * a sibling "<name>_images" folder for exported diagrams. prodDoc first records every package
 * under the selection with its nesting level through buildDicPackLevel, then calls prodDocPack
 * once per package. Each package section gets headings, notes, diagrams, attribute and association
 * tables, and its type elements. Every attribute type met along the way is collected in TypeList
 * and written afterwards as a trailing types section, before prodDoc closes the body, the html
 * element and the file. The methods share mutable fields (docfile, newsections, dejatrouvee,
 * categorie) and static anchor counters, and prodDoc can run only once per instance because it
 * closes docfile.
 */
namespace CimSyntaxGen
{
  using System;
  using System.Collections.Generic;
  using System.Text;
  using System.IO;
  using System.Collections;
  using System.Windows.Forms;
  using EA;
  
  
  /// <summary>
  /// Holds the open output writer, the configuration reader and the bookkeeping collections that
  /// the production methods fill and read while the document is written in one pass.
  /// </summary>
  internal class HtmlNORBERELDocumentation
  {
    /// <summary>
    /// Log writer taken from Main.reportlog in the constructor and also handed to RDFutilitaires;
    /// classifier errors go here, and it is flushed after each package and at the end of prodDoc
    /// but not closed by this class.
    /// </summary>
    StreamWriter reportlog;
    StreamWriter docfile;
    static StringBuilder AbstractsBuffer = new StringBuilder();
    StringWriter sw = new StringWriter(AbstractsBuffer);
    // permet de creer unant generer un  signet et d'en r√©cup√©rer le nom dans la m√™me expression 
    static string basesignet = "ESMP_";
    /// <summary>
    /// Running count of table anchors, incremented by addSignetTable; static, so numbering
    /// continues across instances within one process.
    /// </summary>
    static int rgtable = 0;
    /// <summary>
    /// Running count of figure anchors, incremented by addSignetFigure; static like rgtable.
    /// </summary>
    static int rgfigure = 0;
    /// <summary>
    /// Tick value used by the most recent anchor; addSignetFigure compares against it so that a new
    /// figure anchor never reuses the previous tick.
    /// </summary>
    static long compteursgnt=0;
    /// <summary>
    /// Reset to an empty list by the constructor.
    /// </summary>
    static List<Element> ProfileClasses;
    /// <summary>
    /// Scratch string overwritten by prodClass, prodAttribute, prodAssoc and prodInheritedAssoc;
    /// after formatting it holds either "" or " (stereotype) ", and its value carries no meaning
    /// from one call to the next.
    /// </summary>
    string categorie = "";
    /// <summary>
    /// Maps the four type categories returned by getTypeElt ("datatype", "enumeration", "compound",
    /// "primitive") to the element IDs of attribute types met while writing; traitClassifierID adds
    /// each ID once per category and traitTypeList turns the lists into the trailing types section.
    /// </summary>
    Dictionary<string, List<long>> TypeList;
    /// <summary>
    /// Package ID to heading level, filled by buildDicPackLevel with the selected package at level
    /// 1; prodDoc walks it to produce one section per package.
    /// </summary>
    Dictionary<long,int> dicPackLevel;
    Dictionary<long, string> dicNoteforClass;
    /// <summary>
    /// Full path of the output HTML file chosen in the constructor.
    /// </summary>
    private string nomfichier = "";
    /// <summary>
    /// Full path of the images folder, built as "&lt;output folder&gt;\&lt;output name before the
    /// first dot&gt;_images"; all diagram exports are written inside it.
    /// </summary>
    private string nomrepimages = "";
    /// <summary>
    /// Package ID to the relative path of that package's first diagram image, filled by prodPackage
    /// so each package's diagrams are exported only once.
    /// </summary>
    private Dictionary<long, string> dicPackim;
    // le package selectionn√© dans l'arbre
    static Package ProfPack = null;
    Repository repository =null;
    Project project;
    /// <summary>
    /// Source of the stereotype names that mark enumerations, datatypes, primitives and compounds.
    /// </summary>
    ConstantDefinition CD = new ConstantDefinition();
    /// <summary>
    /// Stereotypes that make a Class element a type rather than a plain class, rebuilt at the start
    /// of prodDoc; prodDocPack uses the first entry found, lower-cased, as a key into its four
    /// category lists, so each entry lower-cased has to equal one of those four keys.
    /// </summary>
    List<string> notpureclasses;
    List<string> notclassestereos;
    /// <summary>
    /// HasClassStereotype reads this together with notclassestereos, so both have to be assigned
    /// before that method runs; a value with commas switches it to permutation matching.
    /// </summary>
    string subprofilestereotype;
    /// <summary>
    /// Profile stereotype names from the config, split on '|', sorted with
    /// RDFutilitaires.CompareStringsByLength and then reversed; getAtrProfStereo and
    /// getAssocProfStereo return the first name that matches, so this order decides which name is
    /// reported when several would match.
    /// </summary>
    List<string> SubprofilesStereos;
    /// <summary>
    /// Element IDs already handled; reset for each package by prodDocPack, it stops
    /// traitClassifierID from walking the same classifier twice, which also ends its recursion on
    /// cyclic type references, and HasClassStereotype uses it to accept an element only once.
    /// </summary>
    List<long> dejatrouvee;
    /// <summary>
    /// Section titles already written; newsection emits a heading only for a title not in this
    /// list, and the list is reset per package and at the start of traitTypeList.
    /// </summary>
    List<string> newsections;
    bool pourtest;
    /// <summary>
    /// Configuration reader queried on every option check ("Checked" means an option is on),
    /// including the image extension and the Norberel* switches that decide which parts are
    /// written.
    /// </summary>
    XMLParser XMLP;
    /// <summary>
    /// Builds the stereotype list, chooses and prepares the output file and the images folder, and
    /// creates the empty type lists; any failure in the prepared part shows a message, closes the
    /// file if it was opened, and rethrows to the caller.
    /// </summary>
    public HtmlNORBERELDocumentation(Repository repo)
    {
      this.repository = repo;
      // Publishes the repository on the static CIMSchemaGenerator.Repos, which other code reads.
      CIMSchemaGenerator.Repos = repo;
      this.project = repository.GetProjectInterface();
      this.XMLP = new XMLParser();
      // Records the package currently selected in the tree as the root of the profile.
      ProfPack = repo.GetTreeSelectedPackage();
      this.XMLP = new XMLParser();
       // The stereotype namespace list is read only when the StereotypeNameSpaces option is
       // checked; otherwise it stays empty, and getAtrProfStereo and getAssocProfStereo then
       // always return "".
       if (XMLP.GetXmlValueConfig("StereotypeNameSpaces") =="Checked")
      {
        // A config value "a|bb" gives the two entries "a" and "bb".
        string[] stereos = XMLP.GetXmlValueProfData("ListStereoNamespace").Split('|');
        SubprofilesStereos = new List<string>(stereos);
      }
      else SubprofilesStereos = new List<string>();
      // Sort and reverse run in this order, so the list ends up in the reverse of the order
      // CompareStringsByLength gives.
      SubprofilesStereos.Sort(RDFutilitaires.CompareStringsByLength);
        SubprofilesStereos.Reverse();
      try
      {
        {
          // Batch mode must not prompt, so the path comes from HtmlDocumentationFilePath and an
          // empty or missing value stops construction with an exception.
          if (XMLP.GetXmlValueConfig("ModeBatch") == "Checked")
          {
            // si mode Batch
            nomfichier = XMLP.GetXmlValueProfData("HtmlDocumentationFilePath");
            if (nomfichier == null || nomfichier == "")
            {
              throw new Exception(" Error in the configfile for HtmlDocumentationFilePath ");
            }
          }
          else
          {
            // si mode docummentation on demande le nom du fichier
            nomfichier = RDFutilitaires.SelectFile("html");
           }
          // The header template under APPDATA is copied over the chosen file with overwrite on, so
          // the output always starts with the template and any earlier content is lost.
          System.IO.File.Copy(System.Environment.GetEnvironmentVariable("APPDATA") + Constants.CIMSYNTAXGEN_RES_PATH + "\\DocHtmlIECHeader.txt", nomfichier, true);
          // Everything written later lands after the copied header.
          docfile = System.IO.File.AppendText(nomfichier);
          // Only the part before the first dot names the images folder: "report.v2.html" gives
          // "report" and so a "report_images" folder.
          string[] nomgen = System.IO.Path.GetFileName(nomfichier).Split('.');

          // r√©pertoire des images
          nomrepimages = System.IO.Path.GetDirectoryName(nomfichier) + "\\" + nomgen[0] + "_images";
          // An existing images folder is deleted with all its content, so images left by an
          // earlier run never remain next to the new document.
          if (System.IO.Directory.Exists(nomrepimages))
          {
            System.IO.Directory.Delete(nomrepimages, true);
            }
          System.IO.Directory.CreateDirectory(nomrepimages);
          
        }
        // The log must be taken before any production method runs, because they write errors to
        // it.
        reportlog = Main.reportlog;
        RDFutilitaires.reportlog = this.reportlog;
        ProfileClasses = new List<Element>();
        EA.Collection mcol = repo.Models;
        EA.Package outermodel = null;
        // Only the last model in repo.Models is kept, and that one is passed to buildDicsElem;
        // with no models, null is passed.
        foreach (EA.Package model in mcol)
        {
          outermodel = model; string mod = model.Name;
        }
        RDFutilitaires.buildDicsElem(outermodel);
        dicPackim= new Dictionary<long, string>();
        dicPackLevel = new Dictionary<long, int>();
        TypeList = new Dictionary<string, List<long>>();
        // The four category keys here are the only values of getTypeElt that traitClassifierID
        // records; an empty category is ignored.
        TypeList.Add("datatype", new List<long>());
        TypeList.Add("enumeration", new List<long>());
        TypeList.Add("compound", new List<long>());
        TypeList.Add("primitive", new List<long>());
      }
      catch (Exception e)
      {
        // Any exception in the try reaches this handler, not only one raised while copying the
        // header.
        MessageBox.Show("An exception occured while reading the DocHtmlIECHeader.txt :" + e.Message);
        if (docfile != null) docfile.Close();
        // Rethrowing lets the caller see that construction failed after the partial file was
        // closed.
        throw;
      }
    }
    /// <summary>
    /// Drives the whole document: body start, package sections in recorded order, the trailing
    /// types section, then the closing tags; docfile is closed at the end.
    /// </summary>
    public void prodDoc(Repository repo)
    {
      // Reads the tree selection again into a local that hides the static ProfPack, so the
      // document follows the selection at the time of this call.
      EA.Package ProfPack = repo.GetTreeSelectedPackage();
      // entete document ouverture du body
      docfile.WriteLine("<body>");
      // remplissage de la table des niveaux des packages
      this.buildDicPackLevel(ProfPack, 1);

      // Rebuilt on each call; the order matters because prodDocPack stops at the first stereotype
      // an element contains.
      notpureclasses = new List<string>();
      notpureclasses.Add(CD.GetEnumStereotype());
      notpureclasses.Add("Datatype");
      notpureclasses.Add(CD.GetDatatypeStereotype());
      notpureclasses.Add(CD.GetPrimitiveStereotype());
      notpureclasses.Add(CD.GetCompoundStereotype());
      // production du document
      foreach (KeyValuePair<long,int> paquetlevel in this.dicPackLevel)
      {
        this.prodDocPack(repo,repo.GetPackageByID((int)paquetlevel.Key), paquetlevel.Value);
      }
      // torche la liste des types si il y en a
      this.traitTypeList(1);
      // shiba du body
      docfile.WriteLine("</body>");
      // fin du fichier html
      docfile.WriteLine("</html>");
      // Flushing before Close pushes out the last lines; the log is flushed but left open for its
      // owner.
      docfile.Flush();
      docfile.Close();
      reportlog.Flush();
    }
    /// <summary>
    /// fonction recursive de production des documents HTML
    /// </summary>
    public void prodDocPack(Repository repo,Package pack, int level)
    {

      // Writes one package section: it sorts the package's Class elements into plain classes and
      // the four type categories, then writes the package heading, a General subheading with the
      // notes and diagrams, each plain class, and each type under a category subheading.
      string s = pack.Name;
      List<Element> classNotesElements = new List<Element>();
      Dictionary<string, List<Element>> packPureTypeElements = new Dictionary<string, List<Element>>();
      // Reset so that each package gets its own category subheadings.
      newsections = new List<string>();
      List<EA.Element> notes = new List<Element>();
      // Reset per package, so a classifier already walked in an earlier package is walked again;
      // TypeList itself is not reset and still keeps one entry per ID.
      dejatrouvee = new List<long>();
      string line = "";
    
      // The four keys must match the lower-cased stereotypes in notpureclasses, since they are
      // looked up by that value.
      packPureTypeElements = new Dictionary<string,List<Element>>();
      packPureTypeElements.Add("datatype", new List<Element>());
      packPureTypeElements.Add("enumeration", new List<Element>());
      packPureTypeElements.Add("compound", new List<Element>());
      packPureTypeElements.Add("primitive", new List<Element>());
      foreach (EA.Element elt in pack.Elements)
      {
        // Only Class elements are sorted here; an element of type Enumeration, for example, does
        // not appear in its package section and is written only if it reaches TypeList.
        if (elt.Type == "Class")
        {
          string key = "class";
          foreach (string scat in notpureclasses)
          {
            // A substring test on the full stereotype string: "A,Enumeration" contains
            // "Enumeration", so the element goes to "enumeration" if that name is listed before
            // any other that also matches.
            if (elt.StereotypeEx.Contains(scat))
            {
              key = scat.ToLower();
              break;
            }
          }
          if (key == "class")
          {
            if (!classNotesElements.Contains(elt))
            {
              classNotesElements.Add(elt);
            }
          }
          else
          {
            if (!packPureTypeElements[key].Contains(elt))
            {
              packPureTypeElements[key].Add(elt);
            }
          }
        }
        if (elt.Type == "Note")
        {
          if (!notes.Contains(elt))
          {
            notes.Add(elt);
          }
        }
      }
      // At level 2 a package named P gives "<h2>P </h2  >".
      line = "<h"+level.ToString()+">"+pack.Name+" </h"+level.ToString()+"  >";
      ToDoc(line,"0"); 
      
      //  production de la partie g√©n√©rale
      //------------------------------
      
      string[] hstring= new string[5];
      hstring[0] = "<h";
      hstring[1] = (level + 1).ToString();
      
      hstring[2] = "  class=\"general\"> General  </h";
      hstring[3] = (level + 1).ToString();
      hstring[4] = "  >";
      // The General subheading sits one level below the package heading.
      line = string.Concat(hstring);
      this.ToDoc(line,"0");
      //==============

      line = "<p class=\"myparagraph\">" + brNote(pack.Notes) + "</p>";
      this.ToDoc(line,"0");
      
      // Writes the package's diagrams only if NorberelKeepUMLDiagrams is checked.
      this.prodDiagrams(pack);

      // Plain classes come first, in the order of the package's element collection.
      foreach (EA.Element elt in classNotesElements)
      {
        this.prodClass(elt,level);
      }
      
      // newsection writes each category heading once per package, so three enumerations give one
      // "Enumerations" heading at level+1 followed by three entries at level+2.
      foreach ( string type in packPureTypeElements.Keys)
      {
        foreach(Element elt in packPureTypeElements[type])
        {
          if (type == "primitive")
          {
            this.newsection("Primitives", level + 1);
            this.prodPrimitive(elt , level+2);
          }
          if (type == "enumeration")
          {
            this.newsection("Enumerations", level + 1);
            this.prodEnumeration(elt, level+2);
          }
          if (type == "datatype")
          {
            this.newsection("Datatypes", level + 1);
            this.prodDatatype(elt,level+2);
          }
          if (type == "compound")
          {
            this.newsection("Compounds", level + 1);
            this.prodCompoundtype( elt,level+2);
          }
        }
      }
      // Flushing per package keeps what was written so far on disk.
      docfile.Flush();
      reportlog.Flush();
    }
    /// <summary>
    /// Writes one class block: anchor, heading, notes, constraints, linked notes, diagrams,
    /// optional inheritance path, an attribute table (own and then inherited rows) and an
    /// association table (own and then inherited ends).
    /// </summary>
    private void prodClass(Element elt,int level)
    {
      string line = "";
      // affichage infos generales sur la classe
      //------------------------------
      line="<div id=\""+elt.Name+"\" class=\"group\">";
      ToDoc(line, "0");
      line = "<a name="+elt.Name + "></a>";
      ToDoc(line, "0");
      // The stereotype text becomes a prefix such as " (S) " in the heading, or nothing when the
      // class has no stereotype.
      categorie = this.getEltProfStereo(elt);
      // Abstract classes get the "abstract" heading style and a "(Abstract)" suffix unless their
      // stereotype already contains "Abstract", so an abstract class Foo without stereotype is
      // titled "Foo(Abstract)".
      if (elt.Abstract == "1")
      {
        string x = "";
        if (!elt.StereotypeEx.Contains("Abstract"))
        {
          x = "(Abstract)";
        }
        this.categorie = categorie != "" ? " (" + categorie + ") " : "";
        line = "<h"+(level+1).ToString()+ " class=\"abstract\"  align=\"left\">" + this.categorie + elt.Name + x + " </h" + (level+1).ToString() + "  >";
        docfile.WriteLine(line);
      }
      else
      {
        this.categorie = categorie != "" ? " (" + categorie + ") " : "";
        line = "<h" + (level + 1).ToString() + " class=\"concrete\">" + this.categorie + elt.Name + " </h" + (level+1).ToString()+ "  >";
        docfile.WriteLine(line);
      }
      line = "<p class=\"myparagraph\">" + brNote(elt.Notes) + "</p>";
      this.ToDoc(line, "0");
      //  les contraintes
      this.prodClassConstraint(elt,elt.Abstract);
      // les notes elt atachees aux classes
      if (elt.Connectors.Count > 0)
      {
        bool firstnote = false; 
        foreach (EA.Connector origincon in elt.Connectors)
        {
          if (origincon.Type == "NoteLink")
          {
            if (!firstnote)
            {
              firstnote = true;
              line = "<p class=\"myparagraph\">";
              this.ToDoc(line, "0");
            }
            
            this.prodNote(elt, origincon, "0");
            if (firstnote)
            {
              line = "</p>";
              this.ToDoc(line, "0");
            }
          }
        }
      }
      // les images de la classes
      this.prodClassDiags(elt);
      List<long> MothersStack = new List<long>();
      // Fills MothersStack with ancestor element IDs; a non-empty stack is what turns on the
      // inherited rows below.
      RDFutilitaires.GetMothersClass(elt.ElementID, MothersStack);
      bool inh=false;
      if (MothersStack.Count > 0)
      {
        inh = true;
        // The path is computed only when NorberelKeepInheritancePath is checked.
        if(XMLP.GetXmlValueConfig("NorberelKeepInheritancePath")=="Checked"){
        line = "<p class=\"myparagraph\">Inheritance path: " + RDFutilitaires.GetInheritancePath(this.repository, elt.ElementID, MothersStack) + "</p>";
        this.ToDoc(line, "0"); }
      }
      // production des tables d'attributs
      bool attcontent = false;
      EA.Element elem = null;

      // The attribute table, including the inherited rows, is written only when AttributesEx is
      // not empty.
      if (elt.AttributesEx.Count > 0)
      {
        attcontent = true;
        line = "<p  class=\"myparagraph\"> !# shows all attributes of "+elt.Name +".</p>";
        this.ToDoc(line, "0");
        // addSignetTable returns only an opening anchor tag, which the "</a>" after "Table  !#"
        // closes.
        line = "<p align=\"center\" class=\"mytable-title\">" + addSignetTable()+"Table  !#</a>";
        
        string nompack = this.repository.GetPackageByID(elt.PackageID).Name;
        line +=" - Attributes of " + nompack + "::" + elt.Name;
        line += "</p>";
        this.ToDoc(line, "0");
        line = "<table align=\"center\" style=\"border-collapse: collapse\">";
        ToDoc(line, "0");
        this.prodAttributeEntete("0");
        // Own attributes come in collection order, one row each through prodAttribute.
        foreach (EA.Attribute at in elt.Attributes)
        {
          this.prodAttribute(elt, at,"0");
        }
        // on produit les attributs herites
        if (inh)
        {
          // Inherited rows follow in MothersStack order, each pointing back to the ancestor that
          // declares the attribute.
          foreach (long gen in MothersStack)
          {
            elem = Main.Repo.GetElementByID((int)gen);
            foreach (EA.Attribute attrib in elem.Attributes)
            {
              this.prodInheritedAttribute(elem, attrib,"0");
            }
          }
        }

        if (attcontent)
        {
          line = "</table>";
          ToDoc(line,"0");
        }
      }
        // From here the flag means that the association table is open; prodAssoc and
        // prodInheritedAssoc set it through ref when they write the first row, so the caption and
        // header appear only once.
        attcontent = false;
        //============================================
        // on produit la table des association de la classes
        //-----------------------------
        List<EA.Connector> assocroles = new List<EA.Connector>();
        // Collects each association or aggregation connector once, in connector order.
        foreach (EA.Connector con in elt.Connectors)
        {
          if (con.Type == "Association" || con.Type == "Aggregation")
          {
            if (!assocroles.Contains(con))
            {
              assocroles.Add(con);
            }
          }
        }
        if (assocroles.Count > 0)
        {
          foreach (EA.Connector con in assocroles)
          {
            this.prodAssoc(elt, con, ref attcontent, "0");
          }
        }
        // production des ends d'associations des classes g√©n√©rales
        if (inh)
        {
          // Keyed by connector, so a connector reachable from two ancestors is listed once, tied
          // to the first ancestor in MothersStack that has it.
          Dictionary<EA.Connector, EA.Element> associnher= new Dictionary<EA.Connector,Element>();
          foreach (long gen in MothersStack)
          {
            elem = Main.Repo.GetElementByID((int)gen);
            string eltname = elem.Name;
            foreach (EA.Connector con in elem.Connectors)
            {

              if (con.Type == "Association" || con.Type == "Aggregation")
              {
                if (!associnher.ContainsKey(con))
                {
                  associnher.Add(con,elem);
                }
              }
            }
          }
          if (associnher.Keys.Count > 0)
          {
            foreach (EA.Connector scon in associnher.Keys)
            {
              // The ancestor, not this class, is passed so that the far end is worked out relative
              // to the element that owns the connector.
              this.prodInheritedAssoc(  associnher[scon],scon,  ref attcontent, "0");
            }
          }
        }
        // The table is closed only if some end passed the filter and opened it.
        if (attcontent)
        {
          line = "</table>";
          ToDoc(line,"0");
        }
      // shiba de la table des attributs
      //-------------------------------

      line ="</div>";
      ToDoc(line, "0");
    }
    /// <summary>
    /// Writes one attribute row with four cells: name with stereotype, multiplicity, type name
    /// (optionally linked) and description; the type lookup also registers the type in TypeList for
    /// the trailing section.
    /// </summary>
    private void prodAttribute(Element elt, EA.Attribute at,string isabstract)
    {
      string line = "";
      line = "<tr>";
      ToDoc(line,isabstract);
      line = "<th>";
      ToDoc(line,isabstract);
      // The attribute's own profile stereotype wins, then the owning element's; an attribute with
      // none in a class stereotyped "S" is shown as "name  (S) ".
      categorie = this.getAtrProfStereo(at) != "" ? this.getAtrProfStereo(at) : this.getEltProfStereo(elt) != "" ? this.getEltProfStereo(elt) : "";
      categorie = categorie != "" ? " (" + categorie + ") " : "";
      line = "" + at.Name + " " + categorie ;
      ToDoc(line,isabstract);
      line = "</th>";
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      // multiplicit√©s des attributs
      line = "" + at.LowerBound + ".." + at.UpperBound + "";
      ToDoc(line,isabstract);
      line = "</td>";

      // le type
      ToDoc(line,isabstract);
      line = "<td class=\"type\">";
      ToDoc(line,isabstract);
      line = "<p class=\"type\">";
      ToDoc(line,isabstract);
      // Enumeration literals normally have no classifier, so a zero classifier is logged only for
      // other owners.
      if (!(elt.StereotypeEx.Contains(CD.GetEnumStereotype()) || elt.StereotypeEx.Contains("Enumeration") || elt.Type == "Enumeration"))
      {
        if (at.ClassifierID == 0)
        {
          reportlog.WriteLine("Error classifier=0 for attribute "+ at.Name + " in " + elt.Name);
        }
      }
      // Returns the classifier's name, or "!!classifier error!!" for classifier 0, and records the
      // classifier in TypeList and dejatrouvee.
      line =this.traitClassifierID(at.ClassifierID);
      // The link targets the anchor that carries the type's name; for the error marker no such
      // anchor exists.
      if (XMLP.GetXmlValueConfig("NorberelKeepHyperlinks") == "Checked")
      {
        line = "<a href=\"#" + line + "\">" + line + "</a>";
      }
      ToDoc(line,isabstract);
      line = "</p>";
      ToDoc(line,isabstract);
      line = "</td>";
      ToDoc(line,isabstract);
      // description de l'attribut
      line = "<td>";
      ToDoc(line,isabstract);
      // si la class de l'attribut n'est pas une classe primitive pas de pb
      if (at.ClassifierID != 0)
      {
        string s = elt.Name + "|" + this.repository.GetElementByID(at.ClassifierID).Name + "|" + this.repository.GetElementByID(at.ClassifierID).Stereotype;
        if (at.Default != "")
        {
            // Constant attributes label their default as ConstantValue, others as DefaultValue.
            if (at.IsConst)
            {
                line = " ConstantValue=";
            }
            else
            {
                line = " DefaultValue=";
            }
            // keep our hyperlinks
            string def = at.Default;
            // A default containing "http" becomes a blue underlined link whose target and label
            // are both the default text.
            if (def.Contains("http"))
            {
                def = "<a href=\"" + def + "\"><font color=\"#0000ff\"><u>" + def + "</u></font></a>";
            }
            line = line + " " + def + " <br/>";
            ToDoc(line,isabstract);
        }
         

      }
      // Notes close the description cell, with line breaks turned into <br/>.
      line = this.brNote( at.Notes);
      ToDoc(line,isabstract);
      line = "</td>";
      ToDoc(line,isabstract);
      line = "</tr>";
      ToDoc(line,isabstract);
    }
    /// <summary>
    /// Writes a row for an attribute declared on an ancestor; unlike prodAttribute it shows only
    /// the attribute's own profile stereotype, does not register the type in TypeList, and its
    /// description only refers to the ancestor.
    /// </summary>
    private void prodInheritedAttribute(Element elt, EA.Attribute at , string isabstract)
    {
      string line = "";
      line = "<tr>";
      ToDoc(line,isabstract);
      line = "<th>";
      ToDoc(line,isabstract);
      string profstereo = getAtrProfStereo(at);
      if (profstereo == "")
      {
        line = "" + at.Name + "";
      }
      else
      {
        line = "" + at.Name + " (" + profstereo + ") ";
      }
      ToDoc(line,isabstract);
      line = "</th>";
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      line = "" + at.LowerBound + ".." + at.UpperBound + "";
      ToDoc(line,isabstract);
      line = "</td>";
      // le type
      ToDoc(line,isabstract);
      line = "<td class=\"mytable-cell\">";
      ToDoc(line,isabstract);
      // Without a classifier the attribute's declared type text is shown; otherwise the
      // classifier's name.
      if (at.ClassifierID == 0)
      {
        line = at.Type;
      }
      else
      {
        line = Main.Repo.GetElementByID(at.ClassifierID).Name;
      }
      if (XMLP.GetXmlValueConfig("NorberelKeepHyperlinks") == "Checked")
      {
        line = "<a href=\"#" + line + "\">" + line + "</a>";
      }
      ToDoc(line,isabstract);
      line = "</td>";
      // description de l'attribut
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      // The reference becomes a link to the ancestor's anchor when NorberelKeepHyperlinks is
      // checked.
      line = "see " + elt.Name;
      if (XMLP.GetXmlValueConfig("NorberelKeepHyperlinks") == "Checked")
      {
        line = "see <a class=\"mytable-cell\" href=\"#" + elt.Name + "\">" + elt.Name + "</a>";
      }
      ToDoc(line,isabstract);
      line = "</td>";
      ToDoc(line,isabstract);
      line = "</tr>";
      ToDoc(line,isabstract);
    }
    /// <summary>
    /// Writes the header row of the association table; its four cells line up with the four cells
    /// that prodAssoc writes per end.
    /// </summary>
    private void prodAssocEntete( string isabstract)
    {
      string line = "<tr>";
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      line = "mult.";
      ToDoc(line,isabstract);
      line = "</td>";
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      line = "mult.";
      ToDoc(line,isabstract);
      line = "</td>";
      // le type
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      line = "Class type name";
      ToDoc(line,isabstract);
      line = "</td>";
      // description de l'attribut
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      line = "Description";
      ToDoc(line,isabstract);
      line = "</td>";
      ToDoc(line,isabstract);
      line = "</tr>";
      ToDoc(line,isabstract);
    }

    /// <summary>
    /// Writes one row for the far end of a connector when that end passes the filter below, first
    /// writing the caption, opening the table and writing its header row if tablewriten is still
    /// false.
    /// </summary>
    private void prodAssoc(Element elt, Connector con , ref bool tablewriten , string isabstract)
    {
      // The shared static CIMSchemaGenerator.ConexesID is reset before each connector is wrapped
      // in a Connexion.
      CIMSchemaGenerator.ConexesID = 0;
      CIMSchemaGenerator.Connexion connexion = new CIMSchemaGenerator.Connexion(con);
      ConnectorEnd cone;
      Element oelt;
      ConnectorEnd coneR;
      string line = "";
      // The end away from elt is the one documented: if elt is the source, cone and oelt are the
      // target side and coneR is elt's own end.
      if (connexion.Source_element.ElementID == elt.ElementID)
      {
        cone = connexion.Target;
        oelt = connexion.Target_element;
        coneR = connexion.Source;
      }
      else
      {
        cone = connexion.Source;
        oelt = connexion.Source_element;
        coneR = connexion.Target;
      }
      string card = cone.Cardinality;
      bool conproper = false;
      // A bare "1" is shown and tested as "1..1".
      if (card == "1")
      {
        card = "1..1";
      }
      // An end qualifies when it is single-valued ("0..1" or "1..1") or navigable, and only when
      // elt's own end is not navigable; a navigable far end "0..*" with a non-navigable near end
      // qualifies, while "1" with a navigable near end does not.
      if (card == "0..1" || card == "1..1" || cone.Navigable == "Navigable")
      {
        if (coneR.Navigable != "Navigable")
        {
          conproper = true;
        }
      }
      if (conproper )
      {
        // Ends without a role name are left out even if they pass the filter.
        if (cone.Role != "")
        {
          // The first qualifying end writes the intro paragraph, a caption with a new table
          // anchor, the table start and the header; setting the ref flag tells the caller to close
          // the table later.
          if (!tablewriten)
          {
          tablewriten = true;
            // entete de paragraphe
          line = "<p  class=\"myparagraph\"> !#";
          line += " shows all association ends of " + elt.Name + " with other classes.";
          line += "</p>";
          this.ToDoc(line, "0");
        
            line = "<p align=\"center\" class=\"mytable-title\">"+addSignetTable()+"Table  !#</a>";
            string nompack = this.repository.GetPackageByID(elt.PackageID).Name;
            line += " - Association ends of " + nompack + "::"+ elt.Name +" with other classes"; 
            line +="</p>";
            this.ToDoc(line, "0");

            line = "<table align=\"center\" style=\"border-collapse: collapse\">";
            
            ToDoc(line,"0");
            this.prodAssocEntete("0");
          }
              
          // il y a une association simple et hierarchique
          line = "<tr>";
          ToDoc(line,isabstract);
          line = "<td class=\"type\">";
          ToDoc(line,isabstract);
          line = "<a href=\"#" + oelt.Name + "\">" + oelt.Name + "</a>";
          // The association's profile stereotype wins; otherwise the class's stereotype text is
          // used.
          categorie = this.getAssocProfStereo(con);
          if (categorie == "")
            categorie = this.getEltProfStereo(elt) != "" ? this.getEltProfStereo(elt) : "";
          categorie = categorie != "" ? " (" + categorie + ") " : "";
          line = "" + cone.Role + "" + categorie + "";
          ToDoc(line,isabstract);
          line = "</td>";
          ToDoc(line,isabstract);
          line = "<td>";
          ToDoc(line,isabstract);
          // "mult."
          line = "[" + card + "]";
          ToDoc(line,isabstract);
          line = "</td>";
          // le classe type de l'attribut
          ToDoc(line,isabstract);
          line = "<td>";
          ToDoc(line,isabstract);
          line = "" + oelt.Name + "";
          if (XMLP.GetXmlValueConfig("NorberelKeepHyperlinks") == "Checked")
          {
            line = "<p class=\"table-cell\"><a href=\"#" + oelt.Name + "\">" + oelt.Name + "</a></p>";
          }
          ToDoc(line,isabstract);
          line = "</td>";
          // la description de l'attribut 
          ToDoc(line,isabstract);
          line = "<td>";
          ToDoc(line,isabstract);
          // The description is the far end's role note followed by the two ends of the connector
          // this one is based on, client side first and then supplier side.
          line = brNote(cone.RoleNote);
          ToDoc(line,isabstract);
          line = "<br/>";
          ToDoc(line,isabstract);
          line = " Association Based On : <br/>";
          ToDoc(line,isabstract);
          line = brNote(this.prodAssocIsBasedOn(repository,con)[0]);
          ToDoc(line,isabstract);
          line = "\t\t-----<br/>";
          ToDoc(line,isabstract);
          line = "" + this.prodAssocIsBasedOn(repository, con)[1] + "</p>";
          ToDoc(line,isabstract);
          // fin de la description de l'attribut
          line = "</td>";
          ToDoc(line,isabstract);
          line = "</tr>";
          ToDoc(line,isabstract);
        }
      }
    }
    /// <summary>
    /// Same filter and table handling as prodAssoc, but elt is the ancestor that owns the
    /// connector, and the name cell shows the association's stereotype or, failing that, the
    /// ancestor's.
    /// </summary>
    private void prodInheritedAssoc(Element elt, EA.Connector con,ref bool tablewriten, string isabstract)
    {
      CIMSchemaGenerator.ConexesID = 0;
      string line="";
      CIMSchemaGenerator.Connexion connexion = new CIMSchemaGenerator.Connexion(con);

      ConnectorEnd cone;
      Element oelt;
      ConnectorEnd coneR;
      if (connexion.Source_element.ElementID == elt.ElementID)
      {
        cone = connexion.Target;
        oelt = connexion.Target_element;
        coneR = connexion.Source;
      }
      else
      {
        cone = connexion.Source;
        oelt = connexion.Source_element;
        coneR = connexion.Target;
      }

      // on s'assure que l'association  est hierarchique que le role n'est pas vide
      string card = cone.Cardinality;
      bool conproper = false;
      if (card == "1")
      {
        card = "1..1";
      }
      if (card == "0..1" || card == "1..1" || cone.Navigable == "Navigable")
      {
        if (coneR.Navigable != "Navigable")
        {
          conproper = true;
        }
      }
      if(conproper )
      {
          // il y a une association simple et hierarchique
          if (cone.Role != "")
          {
            if (!tablewriten)
            {    tablewriten = true;
            // entete de paragraphe
            line = "<p  class=\"myparagraph\"> !#";
            line += " shows all association ends of " + elt.Name + " with other classes.";
            line += "</p>";
            this.ToDoc(line, "0");
           
            line = "<p align=\"center\" class=\"mytable-title\">"+addSignetTable()+"Table  !#</a>";
            string nompack = this.repository.GetPackageByID(elt.PackageID).Name;
            line += " - Association ends of " + nompack + "::" + elt.Name + " with other classes";
            line += "</p>";
            this.ToDoc(line, "0");
            
            line = "<table align=\"center\" style=\"border-collapse: collapse\">";
            ToDoc(line,"0");
            this.prodAssocEntete("0");
            }
            line = "<tr>";
            
            ToDoc(line,isabstract);
            line = "<th>";
            ToDoc(line,isabstract);
            string part = this.getEltProfStereo(elt);
            this.categorie = this.getAssocProfStereo(con);
            this.categorie = categorie != "" ? " (" + categorie + ") " : "";
            // With role r: no ancestor stereotype gives "r"; an association stereotype A gives "r
            // (A) "; otherwise the ancestor stereotype S gives "r (S)".
            if (part == "")
            {
              line = "" + cone.Role + "";
            }
            else if (categorie != "")
            {
              line = "" + cone.Role + "" + categorie + "";
            }
            else
            {
              line = "" + cone.Role + " (" + part + ")";
            }
            ToDoc(line,isabstract);
            line = "</th>";
            ToDoc(line,isabstract);
            line = "<td>";
            ToDoc(line,isabstract);
            // strcard de la balise card
            line = "" + card + "";
            ToDoc(line,isabstract);
            line = "</td>";


            // le classe type de l'attribut
            ToDoc(line,isabstract);
            line = "<td class=\"type\">";
            ToDoc(line,isabstract);
            line = "" + oelt.Name + "";
            if (XMLP.GetXmlValueConfig("NorberelKeepHyperlinks") == "Checked")
            {
              line = "<a href=\"#" + oelt.Name + "\">" + oelt.Name + "</a>";
            }
            ToDoc(line,isabstract);
            line = "</td>";
            // la description de l'attribut 
            ToDoc(line,isabstract);
            line = "<td>";
            ToDoc(line,isabstract);
            line = "<br/>";
            ToDoc(line,isabstract);
            line = " Inherited Association Based On : <br/>";
            ToDoc(line,isabstract);
            // Here the client side is written as is and only the supplier side goes through
            // brNote.
            line = "" + this.prodAssocIsBasedOn(repository, con)[0] +"<br/>";
            ToDoc(line,isabstract);
            line = "\t\t-----<br/>";
            ToDoc(line,isabstract);
            line = "" + brNote(this.prodAssocIsBasedOn(repository, con)[1]) + "</p>";
            ToDoc(line,isabstract);
            line = "</td>";
            ToDoc(line,isabstract);
         
            // fin de la description de l'attribut
            line = "</td>";
            ToDoc(line,isabstract);
            line = "</tr>";
            ToDoc(line,isabstract);
          }
      }

    }

    /// <summary>
    /// Produit la description des enumerations 
    /// </summary>
    /// <param name="enumelt">element EA d'une enumeration</param>
    private void prodEnumeration(Element enumelt,int level)
    {
      // Writes an enumeration block: anchor, heading, notes and a three-column table with one row
      // per literal through prodMember.
      string line = "";
      string nomx = this.removestereo(this.CD.GetEnumStereotype(), enumelt.Name).ToString();
      line = "<div class=\"group\">";
      docfile.WriteLine(line);
      line = "<A name=" + enumelt.Name + "></A>";
      docfile.WriteLine(line);
      line = "<h" + level.ToString() + ">" + enumelt.Name + " </h" + level.ToString() + "  >";
      ToDoc(line,"0");
      // notes de l'enumeration
      line = "<p class=\"myparagraph\">" + brNote(enumelt.Notes) + "</p>";
      docfile.WriteLine(line);
      // entete de tableau des literaux
      //----------------------
      line = "<table align=\"center\" style=\"border-collapse: collapse\">";
      docfile.WriteLine(line);
      // The header columns Literal, Description and Code match the cells of prodMember.
      this.prodEnumEntete("0");
      foreach (EA.Attribute mbr in enumelt.Attributes)
      {
        this.prodMember(enumelt,  mbr);
      }
      // fin du tableu
      //..............
      line = "</table>";
      docfile.WriteLine(line);
      line = "</div>";
      docfile.WriteLine(line);
    }

    /// <summary>
    /// Produit la description des primitives
    /// </summary>
    /// <param name="enumelt">element EA d'une primitive</param>
    private void prodPrimitive(Element enumelt,int level)
    {
      // Writes a primitive as an anchor, a heading and its notes only; no table is produced.
      string line = "";
      string nomx = this.removestereo(this.CD.GetEnumStereotype(), enumelt.Name).ToString();
      line = "<div  class=\"group\">";
      docfile.WriteLine(line);
      line = "<A name=" + enumelt.Name + "></A>";
      docfile.WriteLine(line);
      line = "<h" + level.ToString() + ">" + enumelt.Name + " </h" + level.ToString() + "  >";
      ToDoc(line, "0"); 
      // notes de la primitive
      line = "<p class=\"myparagraph\">" + brNote(enumelt.Notes) + "</p>";
      docfile.WriteLine(line);
      line = "</div>";
      docfile.WriteLine(line);
    }
    /// <summary>
    /// Produit la description des datatypes
    /// </summary>
    /// <param name="dataelt">element EA d'un datatype</param>
    private void prodDatatype(Element dataelt,int level)
    {
      // Writes a datatype block: anchor, heading, notes as one paragraph per line, linked notes,
      // and an attribute table whose rows go through prodAttribute and so also register their
      // types in TypeList.
      string line = "";
      line = "<div class=\"group\">";
      docfile.WriteLine(line);
      line = "<A name=" + dataelt.Name + "></A>";
      docfile.WriteLine(line);
      line = "<h" + level.ToString() + ">" + dataelt.Name + " </h" + level.ToString() + "  >";
      ToDoc(line,"0");
      // notes du datatype
      line = "" + brpNote(dataelt.Notes) + "";
       docfile.WriteLine(line);
      // notes attachees au datatype
      if (dataelt.Connectors.Count > 0)
      {
        foreach (EA.Connector origincon in dataelt.Connectors)
        {
          if (origincon.Type == "NoteLink")
          {
            this.prodNote(dataelt, origincon, "0");
          }
        }
      }
      line = "<p class=\"myparagraph\"> !# shows all attributes of "+ dataelt.Name + ".";
      string nompack = this.repository.GetPackageByID(dataelt.PackageID).Name;
      line +="</p>";
      docfile.WriteLine(line);
      // The caption starts with a new table anchor that "</a>" closes after "Table  !#".
      line = "<p class=\"mytable-title\">" + addSignetTable()+"Table  !#</a>";
      
      line += " - Attributes of " + nompack + "::" + dataelt.Name +".";
      line += "</p>";
      docfile.WriteLine(line);

      // entete de tableau des literaux
      //----------------------
      line = "<table align=\"center\" style=\"border-collapse: collapse\">";
      docfile.WriteLine(line);
      this.prodAttributeEntete("0");
      foreach (EA.Attribute dtyp in dataelt.Attributes)
      {
        this.prodAttribute(dataelt, dtyp,"0");
      }
      // fin du tableu
      //..............
      line = "</table>";
      docfile.WriteLine(line);
      line = "</div>";
      docfile.WriteLine(line);
    }
    /// <summary>
    /// One enumeration literal row: the name, its notes, and its default value in the Code column.
    /// </summary>
    private void prodMember(Element enumelt,EA.Attribute at)
    {
      docfile.WriteLine("<tr>");
      docfile.WriteLine("<th>");
      docfile.WriteLine("<p class=\"name\">" + at.Name +"</p>");
      docfile.WriteLine("</th>");
      docfile.WriteLine("<td>");
      docfile.WriteLine("<p class=\"myparagraph\">"+this.brNote(at.Notes) + "</p>");
      docfile.WriteLine("</td>");
      docfile.WriteLine("<td>");
      docfile.WriteLine("<p class=\"myparagraph\">" + at.Default  + "</p>");
      docfile.WriteLine("</td>");
      docfile.WriteLine("</tr>");
    }
    /// <summary>
    /// Produit la description d'un compound 
    /// </summary>
    /// <param name="dataelt"></param>
    private void prodCompoundtype( Element dataelt,int level)
    {
      // Writes a compound the same way as a datatype, minus linked notes; the div carries the name
      // as id and the table is not centred.
      string line = "";
      line = "<div id=\""+dataelt.Name+"\" class=\"group\">";
      docfile.WriteLine(line);
      line = "<A name=" + dataelt.Name + "></A>";
      docfile.WriteLine(line);
      // creation du hashtag
      line = "<h" + level.ToString() + ">" + dataelt.Name + " </h" + level.ToString()+ "  >";
      ToDoc(line,"0");

      // notes du compound
      line = "" + brpNote(dataelt.Notes) + "" ;
      docfile.WriteLine(line);
      line = "<p class=\"myparagraph\"> !# shows all attributes of " + dataelt.Name + ".";
      string nompack = this.repository.GetPackageByID(dataelt.PackageID).Name;
      line += "</p>";
      docfile.WriteLine(line);
      line = "<p align=\"center\" class=\"mytable-title\">" + addSignetTable()+"Table  !#</a>";
      
      line += " - Attributes of " + nompack + "::" + dataelt.Name + ".";
      line += "</p>";
      docfile.WriteLine(line);

      // entete de tableau des literaux
      //----------------------
      line = "<table style=\"border-collapse: collapse\">";
      docfile.WriteLine(line);
      this.prodAttributeEntete("0");
      foreach (EA.Attribute dtyp in dataelt.Attributes)
      {
        this.prodAttribute(dataelt, dtyp,"0");
      }
      // fin du tableu
      //..............
      line = "</table>";
      docfile.WriteLine(line);
      line = "</div>";
      docfile.WriteLine(line);
    }
    /// <summary>
    /// Produit les nates qui sont attach√©es aux class√©s par NoteLink
    /// </summary>
    /// <param name="elt">la classe concern√©e</param>
    /// <param name="con">le connecteur qui r√©f√©rence la note</param>
    private void prodNote(Element elt, EA.Connector con ,string  isabstract)
    {
      // Writes the notes of the element at the other end of a NoteLink: when elt is the client the
      // supplier is read, otherwise the client; the text is written unchanged, and an ID of 0
      // writes an empty line.
      long noteclassleid=0;
      if (elt.ElementID == con.ClientID)
      {
        noteclassleid = con.SupplierID;
      }
      else
      {
        noteclassleid = con.ClientID;
      }
      string line = "";
      if (noteclassleid != 0)
      {
        line = Main.Repo.GetElementByID((int)noteclassleid).Notes;
      }
      line.ToCharArray();
      string s = line;
      ToDoc(s,isabstract);
    }
    /// <summary>
    /// fonction deproduction des diagrams d'un package 
    /// un diagramme = diagrame EA resu√©t bmp 
    /// une vue =  diagrame EA resu√©t emf 
    /// </summary>
    private void prodPackage(long packid, string isabstract)
    {
      // Exports every diagram of a package once, guarded by dicPackim, then writes a paragraph
      // with the package name followed by the package diagrams through prodDiagrams; a package
      // without diagrams writes nothing.
      string packname = this.repository.GetPackageByID((int)packid).Name;
      EA.Collection mycol = Main.Repo.GetPackageByID((int)packid).Diagrams;
      if (mycol.Count <= 0)
      {
        return;
      }
      // on stocke les bmps
      if (!this.dicPackim.ContainsKey(packid))
      {
        string pname = Main.Repo.GetPackageByID((int)packid).Name;
        string imageName = System.IO.Path.GetFileName(nomrepimages) + "\\" + pname + this.XMLP.GetXmlValueConfig("ImageExt");

        if (mycol.Count > 0)
        {
          // on ramene le premier diagramme du package
          string pguid = ((EA.Diagram)mycol.GetAt(0)).DiagramGUID;
          // Each file is named "<package>_<diagram><ImageExt>" in the images folder; only the
          // first diagram's path, relative to the output folder, is kept in dicPackim.
          for (short idiag = 0; idiag < mycol.Count; idiag++)
          {
            imageName = nomrepimages + "\\" + pname + "_"+((EA.Diagram)mycol.GetAt(idiag)).Name + this.XMLP.GetXmlValueConfig("ImageExt");
            if (idiag == 0)
            {
              string ns = System.IO.Path.GetFileName(nomrepimages) + "\\" + pname + "_" + ((EA.Diagram)mycol.GetAt(idiag)).Name + this.XMLP.GetXmlValueConfig("ImageExt");
              dicPackim.Add(packid,ns);
            }
            
            // The format flag passed to the export is 0 for ".emf" and 1 for any other extension.
            if (this.XMLP.GetXmlValueConfig("ImageExt") == ".emf")
            {
              this.project.PutDiagramImageToFile(((EA.Diagram)mycol.GetAt(idiag)).DiagramGUID, imageName, 0);
            }
            else
            {
              this.project.PutDiagramImageToFile(((EA.Diagram)mycol.GetAt(idiag)).DiagramGUID, imageName, 1);
            }
            // Each diagram is closed after export.
            this.repository.CloseDiagram(((EA.Diagram)mycol.GetAt(idiag)).DiagramID);
          }
        }
      }
      // on ecrit dans le document final
      try
      {
        //ecriture des images de paquets
        string line = "<p class=\"package\">";
          line += Main.Repo.GetPackageByID((int)packid).Name + "</p>";
          ToDoc(line,isabstract);
        this.prodDiagrams(Main.Repo.GetPackageByID((int)packid));
      }
      catch (Exception e)
      {
        MessageBox.Show("problem acces of dicPackim or dicPackid du package " + Main.Repo.GetPackageByID((int)packid).Name + "," + e.Message);
      }
    }
    // produit les bmp de toutes les classes
    private void prodClassDiags(Element elt)
    {
      // Exports each diagram of a class and writes it into the document with a caption, a figure
      // anchor and its notes; nothing happens unless NorberelKeepClassDiagrams is checked.
      string fullname="";
      string pn="";
      if (XMLP.GetXmlValueConfig("NorberelKeepClassDiagrams") != "Checked")
      {
        return;
      }
      {
       // estimation du nom du diagramme de la class consideree
        try {
          pn = Main.Repo.GetPackageByID(elt.PackageID).Name;
          }
        catch (Exception e)
      {
        MessageBox.Show("problem acces of  dicPackid du package " + Main.Repo.GetPackageByID(elt.PackageID).Name + "," + e.Message);
      }
      // recup des diagrames
      EA.Collection mycol = elt.Diagrams;
      if (mycol.Count > 0)
      {
        string pguid = ((EA.Diagram)mycol.GetAt(0)).DiagramGUID;
        for (short idiag = 0; idiag < mycol.Count; idiag++)
        {
          // Class diagrams are always exported as bmp whatever ImageExt says: package P, class C
          // and diagram D give "<images folder>\P_C_D.bmp".
          fullname = nomrepimages + "\\" + pn + "_" + elt.Name + "_" + ((EA.Diagram)mycol.GetAt(idiag)).Name + ".bmp";
          this.project.PutDiagramImageToFile(((EA.Diagram)mycol.GetAt(idiag)).DiagramGUID, fullname, 1);
          this.repository.CloseDiagram(((EA.Diagram)mycol.GetAt(idiag)).DiagramID);
        }
      }
      }
      //----------------------------------------
      // on ecrit dans le document final
        foreach (EA.Diagram dia in elt.Diagrams)
        {

          docfile.WriteLine("<p class=\"myparagraph\">!#  class diagram</p> ");
          docfile.WriteLine("<p  align=\"center\" >");
          // The image source uses the full images-folder path, not a path relative to the HTML
          // file, so the file name must match the export above exactly.
          fullname = "<img src=\"" + nomrepimages + "\\" + pn + "_" + elt.Name + "_" + dia.Name + ".bmp\" border=\"0\"  width=\"80%\"  alt=\"\">";
          ToDoc(fullname, "0");
          docfile.WriteLine("</p>");
          docfile.WriteLine("<p class=\"myparagraph\">  </p>");
          
          docfile.WriteLine("<p align=\"center\" class=\"myfigure-title\">" + addSignetFigure()+"Figure !#</a>  - figure " + dia.Name + "</p>");
        fullname = "<p class=\"myparagraph\">" + brNote(dia.Notes) + "</p>";
          ToDoc(fullname, "0");
          

        }
    }
  
    /// <summary>
    /// envoi de textes à un buffer : sw ou directement dans docfile  
    /// </summary>
    /// <param name="typbuf"> la destination du texte 0 : directement dans docfile 1 dans le buffer</param>
    private void ToDoc(string texte, string  typbuf)
    {
      // Any destination other than "1" writes straight to the output file.
      if (typbuf == "1") {
          sw.WriteLine(texte);
          return;
      }
      this.docfile.WriteLine(texte);
    }
    /// <summary>
    /// cette fonction creer une table de EA.Attribute triee selon l'ordre alphab√©tique
    /// </summary>
    /// <param name="col">la collection des objets dont on veut la table ordonnee</param>
    /// <returns></returns>
    private List<EA.Attribute> SortAttributesByName(EA.Collection col)
    {
      // Returns the attributes ordered by name with the default string comparison of Array.Sort;
      // names are dictionary keys, so two attributes with the same name make Add throw.
      List<EA.Attribute> els = new List<EA.Attribute>();
      Dictionary<string, EA.Attribute> atts = new Dictionary<string, EA.Attribute>();
      foreach (EA.Attribute el in col)
      {
        atts.Add(el.Name, el);
      }
      Dictionary<string, EA.Attribute>.KeyCollection keyColl = atts.Keys;
      string[] keys = new string[keyColl.Count];
      keyColl.CopyTo(keys, 0);
      Array.Sort(keys);
      for (int i = 0; i < keys.Length; i++)
      {
        els.Add(atts[keys[i]]);
      }
      return els;
    }
    /// <summary>
    /// production des carct√®ris√©s des attribits par des conracontraintes
    /// </summary>
    /// <param name="elt"></param>
    /// <param name="at"></param>
    private void prodRestrict(Element elt, EA.Attribute at ,string isabstract)
    {
      // Writes one table cell with the attribute's default value, labelled FixedValue for constant
      // or static attributes and DefaultValue otherwise, followed by one line per OCL or invariant
      // constraint.
      string line = "<td>";
      ToDoc(line,isabstract);
      string fixed1 = "";
      fixed1 = "DefaultValue=";
        if (at.IsConst || at.IsStatic)
        {
            fixed1 = "FixedValue=";
        }
      if (at.Default != "")
      {
        line = "<p class=\"restriction\">" + fixed1 + at.Default + "</p>";
        ToDoc(line,isabstract);
      }
      if (at.Constraints.Count > 0)
      {
        string sp = "";
        string restr = "";
        foreach (EA.AttributeConstraint ct in at.Constraints)
        {
          sp = ct.Notes;
          if (ct.Type == "OCL")
          {
            // For OCL the text from just after the '-' of "->" through the first ')' is kept:
            // "self.x->size(3)" gives ">size(3)".
            int jj = sp.IndexOf("->");
            int jh = sp.IndexOf('(');
            int ih = sp.IndexOf(')');
            restr = sp.Substring(jj + 1, ih - jj);
          }
          else if (ct.Type == "INV" || ct.Type == "Invariant")
          {
            // Invariant text is prefixed with ">".
            restr = ">" + sp;
          }
          if (restr != "")
          {
            line = "<p class=\"restriction\"> Constraint=" + restr + "</p>";
            ToDoc(line,isabstract);
          }
        }
      }
      line = "</td>";
      ToDoc(line,isabstract);
    }
    /// <summary>
    /// revoit le type de l'element seckectionn√© il sser de flag pour ranger les types dans certains diagramme 
    /// si on passe non pas une eleent mais une string on recupassem le type selon le stereotype de la meta classe 
    /// </summary>
    /// <param name="el">EA element</param>
    /// <returns></returns>
    private string getTypeElt(Element el)
    {
      // Returns the type category of an element, or "" when none applies; the tests run in
      // sequence and a later match overwrites an earlier one, so a stereotype containing both
      // "Enumeration" and "datatype" yields "datatype".
      string typestr = "";
      if (el.StereotypeEx.Contains(this.CD.GetEnumStereotype()))
      {
        typestr = "enumeration";
      }
      if (el.StereotypeEx.Contains("Enumeration"))
      {
        typestr = "enumeration";
      }
      if (el.StereotypeEx.Contains(this.CD.GetDatatypeStereotype()))
      {
        typestr = "datatype";
      }
      if (el.StereotypeEx.Contains(CD.GetCompoundStereotype()))
      {
        typestr = "compound";
      }
      if (el.StereotypeEx.Contains(this.CD.GetPrimitiveStereotype()))
      {
        typestr = "primitive";
      }
      if (el.StereotypeEx.Contains("datatype"))
      {
        typestr = "datatype";
      }
      // Only when no stereotype matched does the element type, or a Class whose MetaType is
      // Enumeration, make it an enumeration.
      if (typestr == "")
      {
        if ((el.Type == "Enumeration") || ((el.Type == "Class") && (el.MetaType == "Enumeration")))
        {
          typestr = "enumeration";
        }

      }
      return typestr;
    }
    /// <summary>
    /// production des contraintes du modele
    /// </summary>
    /// <param name="elt">element sous revue</param>
    private void prodClassConstraint(Element elt,string isabstract)
    {
      // Writes each Invariant constraint as "name={notes}" and each OCL constraint by name only;
      // any other constraint type is skipped.
      string line;
      foreach(EA.Constraint con in elt.Constraints)
      {
        if (con.Type == "Invariant")
        {
          line = "<p class=\"note\"><b>constraint:</b>" + con.Name + "={" + con.Notes + "}</p>";
          ToDoc(line,"0");
        }
        if(con.Type == "OCL")
        {
          line = "<p class=\"note\"><b>OCL constraint:</b>" + con.Name + "</p>";
          ToDoc(line,"0");
        }
      }
    }
    /// <summary>
    /// remplace les caractres <p> HTL </p> par des <brp> dans un texte collect√© des metacolnnes notes
    /// </summary>
    /// <param name="ss"> chan√Æne √†a mod√©if√©e</param>
    /// <returns></returns>
    private string brNote(String ss)
    {
      // Turns note text into HTML: lines are joined with "<br/>" except once the text built so far
      // contains "<ul>" or "</li>", when lines are joined without a break so list markup is not
      // split; "a\nb" gives "a<br/>b", and ss must not be null.
      string chaine = "";
      string schaine = ss;

      // Notes containing the special link prefix are rewritten by modifrefs before splitting.
      if (ss.Contains("<a href=\"{??"))
      {
        // on teste et corrige le lien vers n'impote quoi dans les doc
        schaine = modifrefs(ss, "<a href=\"{??");
      }
      // Only '\n' separates lines, so a '\r' from "\r\n" stays at the end of each part.
      string[] lines = schaine.Split('\n');
      for (int ii = 0; ii < lines.Length; ii++)
      {
        if (ii != 0)
        {
          if(chaine.Contains("<ul>") || chaine.Contains("</li>"))
          {
            chaine += lines[ii];
          }
          else
          {
            chaine =chaine+ "<br/>" +lines[ii];
          }
        }
        else
        {
          chaine += lines[ii];
        }
      }
      return chaine;
    }
    /// <summary>
    /// fonction qui renvoie true si l'element contient le stereotype transmis false si ce n'est pas le cas 
    /// </summary>
    /// <param name="elt"></param>
    /// <returns></returns>
    public bool HasClassStereotype(Element elt)
    {
      // Decides whether an element carries subprofilestereotype and none of notclassestereos, and
      // accepts each element ID only once per package through dejatrouvee; with the value "Class",
      // an empty stereotype or one containing "Class" is accepted.
      bool retour = false;
      if (this.subprofilestereotype == "Class")
      {
        if ((elt.StereotypeEx == "") || elt.StereotypeEx.Contains("Class"))
        {
          retour = true;
        }
      }
      // A single stereotype is a plain substring test, cancelled when any excluded stereotype is
      // also present.
      if (!(this.subprofilestereotype.Contains(","))) 
      {
        if (elt.StereotypeEx.Contains(this.subprofilestereotype))
        {
          retour = true;
          foreach (string xclasse in notclassestereos)
          {
            if (elt.StereotypeEx.Contains(xclasse))
            {
              retour = false;
              break;
            }
          }
        }
      }
      else
      {
        // For a comma list, each entry of RDFutilitaires.resulpermutation built by setper from the
        // parts is joined with commas and tested as a substring; the first entry found decides and
        // ends the search.
        RDFutilitaires.setper(new ArrayList(this.subprofilestereotype.Split(',')));
        for (int ii = 0; ii < RDFutilitaires.resulpermutation.Count; ii++)
        {
          string permut = "";
          for (int j =0; j < ((ArrayList)RDFutilitaires.resulpermutation[ii]).Count ;j++ )
          {
            permut +=(string)((ArrayList)RDFutilitaires.resulpermutation[ii])[j]+",";
          }
          permut = permut.Trim(',');
          if (elt.StereotypeEx.Contains(permut))
          {
            retour = true;
            foreach (string xclasse in notclassestereos)
            {
              if (elt.StereotypeEx.Contains(xclasse))
              {
                retour = false;
                break;
              }
            }
            break;
          }
        }
      }
      // A second acceptance of the same element in one package returns false, since dejatrouvee
      // already holds its ID.
      if (retour)
      {
        if (!this.dejatrouvee.Contains(elt.ElementID))
        {
          this.dejatrouvee.Add(elt.ElementID);
        }
        else
        {
          retour = false;
        }
      }
       return retour;
    }
    /// <summary>
    /// return true if st counter the stereo in the class notcalsses collection
    /// </summary>
    /// <param name="elt"></param>
    /// <returns></returns>
    public bool HasNotClassStereotype(Element elt)
    {
      // Returns false as soon as the stereotype string contains any entry of notpureclasses, and
      // true otherwise, including for an empty stereotype.
      bool retour = true;
      if (elt.StereotypeEx == "")
      {
        retour = true;
      }
      foreach (String st in notpureclasses)
      {
        if (elt.StereotypeEx.Contains(st))
        {
          retour = false;
          break;
        }
      }
      return retour;
    }

    /// <summary>
    /// renvoie le stereotype de profil d'un attributs elle peut etre utiliser pour trouver les attributs que l'on veut onmettre
    /// </summary>
    /// <param name="atr"></param>
    /// <returns> le stereotype de l'attributs sous forme de string si il es tvalide et "" sinon</returns>

    private string getAtrProfStereo(EA.Attribute atr)
    {
      // Returns the first entry of SubprofilesStereos that RDFLAutilitaires.StereoExContainsStereo
      // finds in the attribute's stereotypes, or "" when none is found or the list is empty.
      string categorie = "";
      foreach (string un in SubprofilesStereos)
      {
        if(RDFLAutilitaires.StereoExContainsStereo(atr.StereotypeEx, un)){
            categorie = un;
            break;  
        }
      }
      return categorie;
    }
    /// <summary>
    /// renvoie le stereotype de profil d'un element
    /// </summary>
    /// <param name="elt"></param>
    /// <returns> le stereotype de l'element sous forme de string si il es tvalide et "" sinon</returns>

    private string getEltProfStereo(Element elt)
    {
      // Shows an error and logs it whenever a configured namespace entry contains a comma, then
      // returns the comma-separated parts of StereotypeEx rejoined with commas, so "A,B" gives
      // "A,B" whether or not A or B is in SubprofilesStereos.
      string categorie = "";
      foreach(string kun in this.SubprofilesStereos)
      {
        if(kun.Contains(","))
        {
          reportlog.WriteLine(" ERROR   the configuration data \"ListStereoNamespace\" is composed");
          MessageBox.Show(" ERROR   the configuration data \"ListStereoNamespace\" is composed ");
          categorie = "";
          break;
        }
      }
      if (elt.StereotypeEx != "")
      {
        string[] sparts = elt.StereotypeEx.Split(',');
        for (int ii = 0; ii < sparts.Length; ii++)
        {
          if (this.SubprofilesStereos.Contains(sparts[ii]))
          {
          }
          if (ii > 0)
          {
            categorie += "," + sparts[ii];
          }
          else
          {
            
            categorie += sparts[ii];
            
          }
        }
      }
      return categorie;
    }
    /// <summary>
    /// renvoie le stereotype de profil d'une association
    /// </summary>
    /// <param name="con"></param>
    /// <returns> le stereotype de l'association sous forme de string si il es tvalide et "" sinon</returns>
    private string getAssocProfStereo(Connector con)
    {
      // Same search as getAtrProfStereo, applied to the connector's stereotypes.
      string categorie = "";
      foreach (string un in SubprofilesStereos)
      {
        if(RDFLAutilitaires.StereoExContainsStereo(con.StereotypeEx, un)){
            categorie = un;
            break;  
        }
      }
      return categorie;
    }
    /// <summary>
    /// verifie que l'element a une ou plusierus connexions jusifiantes d'un et non prouduites dans une association 
    /// </summary>
    /// <param name="el"></param>
    /// <param name="consubprofiles"></param>
    /// <param name="stereo"></param>
    /// <returns></returns>
    private bool ThereIsLegitimateConnexion(Element el, Dictionary<string, List<Connector>> consubprofiles, string stereo)
    {
      // True when the list stored for the stereotype holds an association or aggregation whose far
      // end is single-valued ("1", "1..1", "0..1") or navigable; unlike the filter in prodAssoc,
      // the near end's navigability is not tested.
      bool retour = false;
      if (consubprofiles.ContainsKey(stereo)){
        if (consubprofiles[stereo].Count > 0)
        {
          foreach (EA.Connector con in consubprofiles[stereo])
          {
            if (con.Type == "Association" || con.Type == "Aggregation")
            {
              string card = this.getOtherEndCardinality(el, con);
              EA.ConnectorEnd cone = (EA.ConnectorEnd)RDFutilitaires.getOtherend(el, con)[0];
              if (card == "1" || card == "1..1" || card == "0..1" || cone.Navigable == "Navigable")
                {
                retour = true;
                break;
              }
            }
          }
        }
      }
      return retour;
    }
    /// <summary>
    /// renvoie la cardinalit√© de l'association cot√© oppose a l'element du connecteur
    /// </summary>
    /// <param name="el"></param>
    /// <param name="con"></param>
    /// <returns></returns>
    private string getOtherEndCardinality( Element el, Connector con)
    {
      // Returns the cardinality at the end opposite el for an association or aggregation and ""
      // for other types; for a self-association the client end is returned, and el must be one of
      // the two ends.
      string retour = "";
      if (con.Type == "Association" || con.Type == "Aggregation")
      {
        ConnectorEnd otherend = null;
        if (con.ClientID == el.ElementID)
        {
          otherend = con.SupplierEnd;
        }
        if (con.SupplierID == el.ElementID)
        {
          otherend = con.ClientEnd;
        }
        retour = otherend.Cardinality;
      }
      return retour;
    }
    /// <summary>
    /// verifie que les deux stereotypes composites sont identiques quelque soit l'ordre dans lequel ils sont collecte
    /// </summary>
    /// <param name="stereo1"></param>
    /// <param name="stereo2"></param>
    /// <returns></returns>
    public bool CompareCompositeStereo(string stereo1, string stereo2)
    {
      // Compares two comma-separated stereotype lists regardless of order: "A,B" and "B,A" are
      // equal; different total lengths are rejected before any split.
      if (!(stereo1.Length == stereo2.Length))
      {
        return false;
      }
      if (!stereo1.Contains(",") && !stereo2.Contains(","))
      {
        return stereo1 == stereo2;
      }
      string[] part1 = stereo1.Split(',');
      List<string> parts1 = new List<string>(part1);
      parts1.Sort();
      string[] part2 = stereo2.Split(',');
      List<string> parts2 = new List<string>(part2);
      parts2.Sort();
      if (parts1.Count != parts2.Count)
      {
        return false;
      }
      for (int ii = 0; ii < parts1.Count; ii++)
      {
        if (parts1[ii] != parts2[ii])
        {
          return false;
        }
      }
      return true;
    }
    /// <summary> 
    /// cherche  si le stereotype donnee est contenu dans ss et si oui le retire 
    /// </summary>
    /// <param name="stereo">stereotype a chercher </param>
    /// <param name="ss">chaine ou chercher</param>
    /// <returns>ss sans le stereotpe</returns>
    private string removestereo(string stereo, string ss)
    {
      // Removes the first occurrence of stereo from ss and trims commas at both ends: ("X", "A,X")
      // gives "A" and ("X", "X,A") gives "A", while a middle match such as "A,X,B" leaves "A,,B".
      if (!ss.Contains(stereo))
      {
        return ss;
      }
      else
      {
        int lenssext = stereo.Length;
        int ell = ss.IndexOf(stereo);
        return ss.Remove(ell, lenssext).Trim(',');
      }
    }

    /// <summary>
    /// produit les description des association quelque soit la classe garantit que le discours parle du celui du voisin 
    /// </summary>
    /// <param name="elt">la classe a traiter</param>
    /// <param name="con">la association a produire</param>
    /// <param name="isabstract">ncessaire pour singfier qu'<on produit dans le buffer </param>
    private void newprodAssoc(Element elt, Connector con, string isabstract)
    {
      // Writes a connector end row with the same filter as prodAssoc, but opens no table and
      // writes no header, so the caller must already have opened one; the name cell gets the id
      // "Class.role" as an anchor.
      CIMSchemaGenerator.ConexesID = 0;
      CIMSchemaGenerator.Connexion connexion = new CIMSchemaGenerator.Connexion(con);
      ConnectorEnd cone;
      Element oelt;
      ConnectorEnd coneR;
      string line = "";

      if (connexion.Source_element.ElementID == elt.ElementID)
      {
        cone = connexion.Target;
        oelt = connexion.Target_element;
        coneR = connexion.Source;
      }
      else
      {
        cone = connexion.Source;
        oelt = connexion.Source_element;
        coneR = connexion.Target;
      }
      // on s'assure que l'association  est hierarchique que le role n'est pas vide
      string card = cone.Cardinality;
      bool conproper = false;
      if (card == "1")
      {
        card = "1..1";
      }
      if (card == "0..1" || card == "1..1" || cone.Navigable == "Navigable")
      {
        if (coneR.Navigable != "Navigable")
        {
          conproper = true;
        }
      }
      if (conproper )
      {
        if (cone.Role != "")
        {
          // il y a une association simple et hierarchique
          line = "<tr>";
          ToDoc(line,isabstract);
          line = "<th>";
          ToDoc(line,isabstract);
          line = "<p class=\"name\" id=\"" + elt.Name + "." + cone.Role + "\">" + cone.Role + "</p>";
          ToDoc(line,isabstract);
          line = "</th>";
          ToDoc(line,isabstract);
          line = "<td>";
          ToDoc(line,isabstract);
          // role et multiplicit√©
          line = "<p class=\"cardinality\">" + card + "</p>";
          ToDoc(line,isabstract);
          line = "</td>";
          // le classe type de l'attribut
          ToDoc(line,isabstract);
          line = "<td class=\"type\">";
          ToDoc(line,isabstract);
          line = "<p class=\"type\">";
          ToDoc(line,isabstract);
          line = "<a href=\"#" + oelt.Name + "\">" + oelt.Name + "</a>";
          ToDoc(line,isabstract);
          line = "</p>";
          ToDoc(line,isabstract);
          line = "</td>";
          // la description de l'attribut 
          ToDoc(line,isabstract);
          line = "<td>";
          ToDoc(line,isabstract);
          line = "<p class=\"comment\">" + brNote(cone.RoleNote) + "</p>";
          ToDoc(line,isabstract);
          line = "</td>";
          ToDoc(line,isabstract);
          line = "</tr>";
          ToDoc(line,isabstract);
        }
      }
    }
    /// <summary>
    /// renvoie le stereo du type du classifiant de l'attributs
    /// </summary>
    /// <param name="classifierid"></param>
    /// <returns></returns>
    private string traitClassifierID(long classifierid)
    {
      // Returns a classifier's name, or the error marker for ID 0; on the way it files the
      // classifier under its category in TypeList and, the first time it is met in the package,
      // walks its attributes, logging zero classifiers and recursing into the others, unless it is
      // an enumeration.
      string retour = "";
      string consolemessage = "";
      string erreur = "!!classifier error!!";
      if (classifierid == 0)
      {
        retour = erreur;
        this.reportlog.WriteLine(" warning attempt to treat a classifier which is 0, check that the types of your attributes are properly bound to a valid class");
      }
      else
      {
        EA.Element ell = Main.Repo.GetElementByID((int)classifierid);
        string ss = ell.Name + " || " + ell.StereotypeEx;
        string typestr = this.getTypeElt(ell);
        // Only the four known categories are recorded, each ID once; a classifier with category ""
        // is not listed in the trailing section.
        if (this.TypeList.ContainsKey(typestr) && !(this.TypeList[typestr].Contains(ell.ElementID)))
        {
          this.TypeList[typestr].Add(ell.ElementID);
        }
        // Marking the classifier before recursing is what stops the walk on types that refer back
        // to each other.
        if (!(this.dejatrouvee.Contains(classifierid)))
        {
          this.dejatrouvee.Add(classifierid);
          // on traite lee type et pas les alias qui n'ont pas de type en general. ou alors c'est une erreur
          if ((!(ell.StereotypeEx.Contains(CD.GetEnumStereotype()) || ell.StereotypeEx.Contains("Enumeration") || ell.Type == "Enumeration")))
          {
            foreach (EA.Attribute at in ell.Attributes)
            {
              if (at.ClassifierID == 0)
              {
                //si le type est null on repport une erreur si l'element n'est pas une enumeration dans le model
                if (at.ClassifierID == 0 &&
                   ((!(ell.StereotypeEx.Contains(CD.GetEnumStereotype()) || ell.StereotypeEx.Contains("Enumeration") || ell.Type == "Enumeration")))
                   )
                {
                  string tm = "classe=" + ell.Name + " at="+at.Name;
                  consolemessage = erreur + "the classifiet is 0 for " + at.Name + " in classe=" + ell.Name;
                  this.reportlog.WriteLine(consolemessage);
                }
                // si on n'a pas trouve le type on reporte une erreur 
                else if ((!(ell.StereotypeEx.Contains(CD.GetEnumStereotype()) || ell.StereotypeEx.Contains("Enumeration") || ell.Type == "Enumeration")))
                {
                  string tm = "classe=" + ell.Name + " at=" + at.Name;
                  consolemessage = erreur + "the classifier  for " + at.Name + " in classe=" + ell.Name + " was not found";
                  this.reportlog.WriteLine(consolemessage);
                }
              }
              else
              {
                // With D a datatype whose attribute has type P, a call for D records D, then this
                // recursion records P under its own category.
                Element xm = Main.Repo.GetElementByID(at.ClassifierID);
                string cp = traitClassifierID(at.ClassifierID);
                if (cp == erreur)
                {
                 consolemessage = erreur + "the classifiet in 0 fot " + at.Name + " in classe=" + xm.Name;
                 this.reportlog.WriteLine(consolemessage);
                }
              }
            }
          }
        }
      }
      //-----------------------------------------------------------------------------
      if (retour != erreur)
      {
        // The name is read again from the repository for any non-error result.
        retour = Main.Repo.GetElementByID((int)classifierid).Name;
      }
      return retour;
    }
    /// <summary>
    /// producction des pages de types en fins de document si il y en a 
    /// </summary>
    /// <param name="level"></param>
    private void traitTypeList(int level)
    {
      
      // Writes the trailing types section: nothing if TypeList is empty; otherwise a "Global Used
      // Datatypes" heading at level+1, one heading per category at level+2, and each type at
      // level+3, which is h2, h3 and h4 for level 1.
      newsections = new List<string>();
      int s = 0;
      EA.Element ell;
      // il y av t"il des types collect"s
      foreach (string key in this.TypeList.Keys)
      {
        s += this.TypeList[key].Count;
      }
      if (s == 0)
      {
        // si ils sont inexistant
        return;
      }
      // on commence la section type
      this.newsection("Global Used  Datatypes", level + 1);

      ell = null;
      foreach (string key in this.TypeList.Keys)
      {
        foreach (long Tvalue in this.TypeList[key])
        {
          if (Tvalue != 0)
          {
            ell = this.repository.GetElementByID((int)Tvalue);
          }
          if (key == "primitive")
          {
            this.newsection("Primitives",level+2);
            this.prodPrimitive(ell,level+3);
          }
          if (key == "enumeration")
          {
            this.newsection("Enumerations",level+2);
            this.prodEnumeration(ell,level+3);
          }
          if (key == "datatype")
          {
            this.newsection("Datatypes",level+2);
            string sm = ell.Name;
            this.prodDatatype(ell,level+3);
          }
          if (key == "compound")
          {
            this.newsection("Compounds",level+2);
            this.prodCompoundtype(ell,level+3);
          }
        }
      }
    }
    /// <summary>
    /// remplace les caractres <p> HTL </p> par des <brp> dans un texte collect√© des metacolnnes notes
    /// </summary>
    /// <param name="ss"> chaine a modifier</param>
    /// <returns></returns>
    private string brpNote(String ss)
    {
      // Wraps each '\n'-separated line of the notes in its own paragraph: "a\nb" gives two
      // "myparagraph" paragraphs; ss must not be null.
      string chaine = "";
      string[] lines = ss.Split('\n');
      for (int ii = 0; ii < lines.Length; ii++)
      {
        if (ii != 0)
        {
          chaine = chaine + "<p class=\"myparagraph\">" + lines[ii] + "</p>";
        }
        else
        {
          chaine = chaine + "<p class=\"myparagraph\">" + lines[ii] + "</p>";
        }
      }
      chaine.Replace("\n", " ");
      return chaine;
    }
    /// <summary>
    /// Returns an opening anchor tag for a table caption named prefix + current clock ticks + table
    /// count, for example "ESMP_" followed by the ticks and then "3" for the third table; the
    /// caller closes it with "&lt;/a&gt;".
    /// </summary>
    private static string addSignetTable()
    {
      rgtable ++;
      compteursgnt =System.DateTime.Now.Ticks;
      return "<a name=\"" + HtmlNORBERELDocumentation.basesignet +
        HtmlNORBERELDocumentation.compteursgnt.ToString()+
        HtmlNORBERELDocumentation.rgtable.ToString() + "\">";
    }
    /// <summary>
    /// Same as addSignetTable for figures, but it spins until the clock tick differs from the one
    /// stored by the previous anchor, so consecutive anchors never share the tick part.
    /// </summary>
    private static string addSignetFigure()
    {
      rgfigure ++;
      long ticks = HtmlNORBERELDocumentation.compteursgnt;
      compteursgnt = System.DateTime.Now.Ticks;
      while(ticks == compteursgnt){
        compteursgnt =System.DateTime.Now.Ticks;
      }
      return "<a name=\"" + HtmlNORBERELDocumentation.basesignet +
        HtmlNORBERELDocumentation.compteursgnt.ToString() +
        HtmlNORBERELDocumentation.rgfigure.ToString() + "\">";
    }
    /// <summary>
    /// Header row for attribute tables; its four cells line up with the cells written by
    /// prodAttribute and prodInheritedAttribute.
    /// </summary>
    private void prodAttributeEntete(string isabstract)
    {
      string line = "<tr>";
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      line = "<p class=\"mytable-col-heading\">Attribute name </p>";
      ToDoc(line,isabstract);
      line = "</td>";
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      line = "<p class=\"mytable-col-heading\">mult. </p>";
      ToDoc(line,isabstract);
      line = "</td>";
      ToDoc(line,isabstract);
      // le type
      line = "<td>";
      ToDoc(line,isabstract);
      line = "<p class=\"mytable-col-heading\">Attribute type </p>";
      ToDoc(line,isabstract);
      line = "</td>";
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      line = "<p class=\"mytable-col-heading\">Description </p>";
      ToDoc(line,isabstract);
      line = "</td>";
      ToDoc(line,isabstract);
      line = "</tr>";
      ToDoc(line,isabstract);
    }
    /// <summary>
    /// Header row for enumeration tables, matching the three cells of prodMember.
    /// </summary>
    private void prodEnumEntete(string isabstract)
    {
      string line = "<tr>";
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      line = "<p class=\"mytable-col-heading\">Literal </p>";
      ToDoc(line,isabstract);
      line = "</td>";
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      line = "<p class=\"mytable-col-heading\">Description </p>";
      ToDoc(line,isabstract);
      line = "</td>";
      ToDoc(line,isabstract);
      line = "<td>";
      ToDoc(line,isabstract);
      line = "<p class=\"mytable-col-heading\"> Code  </p>";
      ToDoc(line,isabstract);
      line = "</td>";
      ToDoc(line,isabstract);
      line = "</tr>";
      ToDoc(line,isabstract);
    }
    /// <summary>
    /// generation of file of diagrams for each package selected 
    /// </summary>
    /// <param name="pack">EA package containg the diagram</param>
    /// <param name="packages">list of package that contains diagrams</param>
    /// <returns></returns>
    private void prodDiagrams(Package pack, List<Package> packages)
    {
      // Exports every diagram of a package as bmp, writes an "h2" heading and each image with a
      // figure caption, then repeats for all child packages recursively; the packages list is only
      // passed down, and any exception shows a message and skips what remains of that call.
      try
      {
        string s = "";
        string sn = pack.Name;
        string fullname = "";
        if (pack.Diagrams.Count != 0)
        {
          s = "<h2> Diagram  " + pack.Name + "</h2>";
          this.ToDoc(s, "0");
          // l'impression des images de diagrammes du packet
          foreach (EA.Diagram dia in pack.Diagrams)
          {
            string gid = dia.DiagramGUID;
            // The path is "<images folder>\<package>_<diagram>.bmp", and the image tag below
            // rebuilds the same path.
            fullname = nomrepimages + "\\" + sn + "_" + dia.Name + ".bmp";
            this.project.PutDiagramImageToFile(gid, fullname, 1);
            this.repository.CloseDiagram(dia.DiagramID);
            docfile.WriteLine("<p class=\"myparagraph\">!# shows the diagram. </p> ");
            docfile.WriteLine("<p align=\"center\" >");
            s = "<img  src=\"" + nomrepimages + "\\" + sn + "_" + dia.Name + ".bmp\" border=\"0\"  width=\"80%\"  alt=\"\">";
            ToDoc(s,"0");
            docfile.WriteLine("</p>");
            docfile.WriteLine("<p class=\"myparagraph\">  </p>");
            docfile.WriteLine("<p align=\"center\"  class=\"myfigure-title\">" + addSignetFigure()+"Figure !#</a>  - diagram " + dia.Name + "</p>");
          }
        }
        // idem on prod les diagrams paquets enfants
        foreach (EA.Package pa in pack.Packages)
        {
          this.prodDiagrams(pa,packages);
        }
      }
      catch (System.Exception e)
      {
        MessageBox.Show(" Isuues in creating profile diagrame files :\n " + e.Message);
      }
    }
    /// <summary>
    /// Writes every diagram of one package with a caption paragraph, the image, a figure title with
    /// its anchor and the diagram notes; nothing is written unless NorberelKeepUMLDiagrams is
    /// checked.
    /// </summary>
    private void prodDiagrams(Package pack)
    {
      if (XMLP.GetXmlValueConfig("NorberelKeepUMLDiagrams")!="Checked")
      {
        return;
      }
      try
      {
        string s = "";
        string sn = pack.Name;
        string fullname = "";
        if (pack.Diagrams.Count != 0)
        {
          // l'impression des images de diagrammes du packet
          foreach (EA.Diagram dia in pack.Diagrams)
          {
            string gid = dia.DiagramGUID;
            // The file extension comes from ImageExt, and the export format flag is 0 for ".emf"
            // and 1 otherwise.
            fullname = nomrepimages + "\\" + sn + "_" + dia.Name + this.XMLP.GetXmlValueConfig("ImageExt");
            if (XMLP.GetXmlValueConfig("ImageExt") == ".emf")
            {
              this.project.PutDiagramImageToFile(gid, fullname, 0);
            }
            else
            {
              this.project.PutDiagramImageToFile(gid, fullname, 1);
            }
            docfile.WriteLine("<p class=\"myparagraph\">!# shows the diagram. </p> ");
            docfile.WriteLine("<p  align=\"center\">");
            // The image source repeats the full export path, so the file name must be built the
            // same way as above.
            s = "<img  src=\"" + nomrepimages + "\\" + sn + "_" + dia.Name + XMLP.GetXmlValueConfig("ImageExt")+"\" border=\"0\"  width=\"80%\"  alt=\"\">";
            ToDoc(s, "0");
            docfile.WriteLine("</p>");
            docfile.WriteLine("<p class=\"myparagraph\">  </p>");
            docfile.WriteLine("<p align=\"center\" class=\"myfigure-title\">" + addSignetFigure() + "Figure !#</a>  - diagram " + dia.Name + "</p>");
            s = "<p class=\"myparagraph\">" + brNote(dia.Notes) + "</p>" ;
             ToDoc(s, "0");
             // Each diagram is closed only after its entry is written.
             this.repository.CloseDiagram(dia.DiagramID);
          }
        }
      }
      catch (System.Exception e)
      {
        // The loop is inside the try, so after an exception the remaining diagrams of this package
        // are skipped.
        MessageBox.Show(" Isuues in creating package diagram files " + pack.Name + " :\n " + e.Message);
      }
    }
    /// <summary>
    /// cette fonction construit le dictionnaire qui permet de ranger les paquets par niveaux
    /// </summary>
    /// <param name="pack">le package r de debut </param>
    /// <param name="level">le niveau courant</param>
    private void buildDicPackLevel(Package pack,int level)
    {
      // on affecte a chacun  son niveau n correspondant
      int newlevel = level + 1;
      // Assigns levels depth-first from the selected package: root 1, children 2, grandchildren 3,
      // and these numbers become the package heading sizes; a package already present is skipped,
      // so each is documented once.
      if (dicPackLevel.ContainsKey(pack.PackageID))
      {
        return;
      }
      dicPackLevel.Add(pack.PackageID, level);
      foreach(EA.Package np in pack.Packages)
      {
        if (!dicPackLevel.ContainsKey(np.PackageID))
        {
          buildDicPackLevel(np, newlevel);
        }
      }
    }
    /// <summary>
    /// produit la chain des classes et roles a l'origine d'un association 
    /// </summary>
    /// <param name="repo"></param>
    /// <param name="con"></param>
    /// <returns></returns>
    private string[] prodAssocIsBasedOn(Repository repo, Connector con)
    {
      // Finds the connector this one is based on and returns two strings, client side then
      // supplier side, each "Package::\nClass.role[card]", for example "A::\nC.r[0..1]"; if none
      // is found a warning is shown and both strings are empty.
      string basedOnConGUID = RDFutilitaires.getBasedOnConnectoryGUID(repo, con.ConnectorGUID);
      Connector bcon = repo.GetConnectorByGuid(basedOnConGUID);
      string[] messs = new string[] { "", "" };
      if (bcon != null)
      {
        Element client = repo.GetElementByID(bcon.ClientID);
        Element supplier = repo.GetElementByID(bcon.SupplierID);
        ConnectorEnd cone = bcon.ClientEnd;
        ConnectorEnd coneOther = bcon.SupplierEnd;

        // The "\n" after the package name becomes "<br/>" when the text goes through brNote.
        messs[0] = repo.GetPackageByID(client.PackageID).Name + "::\n" + client.Name + "." + cone.Role;
        messs[0] += "[" + cone.Cardinality + "]";

        messs[1] = repo.GetPackageByID(supplier.PackageID).Name + "::\n" + supplier.Name + "." + coneOther.Role;
        messs[1] += "[" + coneOther.Cardinality + "]";
        
      }
      else
      {
        MessageBox.Show("WARNING there is a problem in the model the association de roles: ClientRole=" + con.ClientEnd.Role + ",SupplierRole=" + con.SupplierEnd.Role + "\n\r modele not build with CimContextor");
      }
      // on assemble les correspondtances et on retourne la chaine
      return messs;
      }
    /// <summary>
    /// cre un nouveau paquet au niveau racine
    /// </summary>
    /// <param name="nompack"></param>
    private void crePack(string nompack, int level)
    {
      // Adds a child package with the given name under ProfPack in the repository, saves it and
      // writes a heading, unless a child with that name already exists, in which case nothing is
      // written.
      string line = "";
      bool exists = false;
      Package qualifpack = null;
      foreach (EA.Package pack in ProfPack.Packages)
      {
        if (pack.Name == nompack)
        {
          exists = true;
        }
      }
      if (!exists)
      {
        qualifpack = (Package)ProfPack.Packages.AddNew(nompack, "Package");
        qualifpack.Update();
        ProfPack.Packages.Refresh() ;     
        line = "<h" + (level+1).ToString()+ ">" + qualifpack.Name + " </h" + level.ToString() + "  >";
        ToDoc(line, "0");
      }
    }
    
    // writes only once the name of the eclosing packet after its first locaion
    private void newsection( string nompack, int level)
    {
      // Writes a heading for the title only the first time it is seen since newsections was last
      // reset; later calls with the same title do nothing.
      string line = "";
      if (!this.newsections.Contains(nompack))
      {
        newsections.Add(nompack);
        line = "<h" + level.ToString() + ">" + nompack + " </h" + level.ToString() + "  >";
        ToDoc(line, "0");
      }
    }
    /// <summary>
    /// fonction de referencages flottant renvoyant t out les occurences du subchaine dans le string
    /// </summary>
    /// <returns></returns>
    private string modifrefs(string ss, string chaine)
    {
      // Rewrites each link in ss that starts with chaine: the text from the match up to the "<u>"
      // before the underlined label is replaced by an anchor whose href is that label, keeping the
      // label visible; matches without "<u>" are left as they are, and each match must be followed
      // by "</a>".
      string schaine = ss;
      string lien = "";
      List<int> kk = new List<int>();
      ArrayList bas = new ArrayList(); 
      ArrayList remp = new ArrayList() ;
      int nex = 0;
      // Collects the start index of every occurrence of chaine, stepping one character past each
      // match.
      while (nex >= 0)
      {
        nex = ss.IndexOf(chaine, nex);
        if (nex >= 0)
        {
          kk.Add(nex);
          nex = nex + 1;

        }

      }
      foreach (int ss1 in kk)
      {
        int bb = ss.IndexOf("</a>", ss1);
        lien = ss.Substring(ss1, bb + 4 - ss1);
        int posu = lien.IndexOf("<u>");
        string valeurlien = "";
        if (posu >= 0)
        {
          int posfinu = lien.IndexOf("</u>");
          valeurlien =lien.Substring(posu+3,posfinu-posu-3);
        }
        else continue;
        string baspassage = lien.Substring(0, posu);
        string remplace = "<a href=\"" + valeurlien + "\"><font color=\"#0000ff\">";
        bas.Add(baspassage);
        remp.Add(remplace);
      }
      // Each replacement applies to every copy of that prefix in the whole string, not only the
      // one it was found at.
      for (int ii = 0; ii < bas.Count; ii++)
      {
        string baspassage1 = (string)bas[ii];
        string remplace1 = (string)remp[ii];
        schaine = schaine.Replace(baspassage1, remplace1);
      }
    return schaine;
    }

    }
    }

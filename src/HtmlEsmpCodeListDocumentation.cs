/*
 * Writes an HTML page that documents the enumeration code lists found in the package selected in
 * the Enterprise Architect tree. The constructor copies a header template to the output file,
 * opens it for appending, recreates an images folder beside it and collects the package's named
 * elements. prodDoc(repo) then writes a title carrying the version taken from an element named
 * "Version", emits one table per enumeration element and closes the stream, so it must follow the
 * constructor and can run only once. Each table lists the enumeration's members sorted by
 * CodeLists.CompareAttributebyDefault.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CimSyntaxGen
{
    class HtmlEsmpCodeListDocumentation
    {
        private static StringBuilder AbstractsBuffer = new StringBuilder();
        static EA.Package lepackage = null;
        private static string basesignet  = "ESMP_";
        /// <summary>
        /// Table and figure counters are static; the constructor resets rgtable but not rgfigure.
        /// </summary>
        static int rgtable;
        static int rgfigure;
        static Int64 compteursgnt;
        public StreamWriter reportlog;
        public CodeLists cle;
        /// <summary>
        /// Named elements in package order; this order decides the order of the enumeration
        /// sections in the output.
        /// </summary>
        List<EA.Element> Elements;

        public StreamWriter docfile;
        EA.Repository repository;
        EA.Project project;
        XMLParser XMLP;
        // Dictionnaire host pour rechercher un elt
        private Dictionary<string, EA.Element> dicElems = new Dictionary<string, EA.Element>();
        private string nomfichier = "";
        private string nomrepimages = "";
        private StringWriter sw = new StringWriter(AbstractsBuffer);
        private ConstantDefinition CD = new ConstantDefinition();
        private string texte = "";
        public HtmlEsmpCodeListDocumentation(EA.Repository repo, string repertoire)
        {
            repository = repo;
            rgtable = 0;
            project = repository.GetProjectInterface();

            EA.Package pack = repo.GetTreeSelectedPackage();
            lepackage = pack;
            try
            {
                // The output name is fixed, so each run overwrites the same file in the chosen
                // folder.
                nomfichier = repertoire + @"\entso-e-codelist.html";
                // The template is copied with overwrite enabled, and the content written
                // afterwards is appended after it.
                File.Copy(Environment.GetEnvironmentVariable("APPDATA") + Constants.CIMSYNTAXGEN_RES_PATH+ @"\DocHtmlEsmpHeader.txt", nomfichier, true);
                docfile = File.AppendText(nomfichier);
                String[] gg = Path.GetFileName(nomfichier).Split(new char[] { '.' });
                // The folder name is the file name up to its first dot followed by "_images",
                // placed in the same directory.
                nomrepimages = Path.GetDirectoryName(nomfichier) + @"\" + gg[0] + @"_images";
                if (Directory.Exists(nomrepimages))
                {
                    // A recursive delete removes any images left from a previous run before the
                    // folder is recreated.
                    Directory.Delete(nomrepimages, true);
                }
                Directory.CreateDirectory(nomrepimages);
                reportlog = Main.reportlog;
                dicElems = new Dictionary<string, EA.Element>();
                Elements = new List<EA.Element> { };
                // Only the package's direct elements are collected; elements in sub-packages are
                // not visited.
                buildDicElemens(pack);
            }
            catch (Exception e)
            {
                // The stream is closed before rethrowing so the partly written file is not left
                // locked.
                System.Windows.Forms.MessageBox.Show("An exception occured while reading the DocHtmlHeader.txt :" + e.Message);
                if (docfile != null) docfile.Close();
                throw;
            }
        }

 
        /// <summary>
        /// Writes only the body opening and a placeholder paragraph and leaves the stream open.
        /// </summary>
        public void prodDoc(EA.Repository repo, EA.Package pack)
        {
            docfile.WriteLine("<body>");
            docfile.WriteLine(" <h1> NORBEREL codelist </h1>");
            texte = @"<p class=""myparagraph"">##MXM##</p>";

             docfile.WriteLine(texte);
        }

        
        public void prodDoc(EA.Repository repo)
        {
            EA.Package p = repo.GetTreeSelectedPackage();

            docfile.WriteLine("<body>");
            docfile.WriteLine("---------------------------------------------------------------------");
            docfile.WriteLine("<h1> NORBEREL codelist" + "    " + getVersion() + "</h1>");
            docfile.WriteLine("---------------------------------------------------------------------");
            // Only elements whose stereotype contains "enumeration" or "Enumeration", or whose
            // Type is "Enumeration", produce output; all others are skipped.
            foreach (EA.Element elt in Elements)
            {
                 if (elt.Stereotype.Contains("enumeration") ||  
                                           elt.Stereotype.Contains("Enumeration") || (elt.Type == "Enumeration") )
                { prodEnumeration(elt); }

                

            }
            docfile.Flush();
            // Once closed, any further write to docfile throws ObjectDisposedException.
            docfile.Close();
        }
        /// <summary>
        /// Uses the first element named "Version"; with no such element, or one without attributes,
        /// the result is empty.
        /// </summary>
        string getVersion()
        {
            string vers = "";
            foreach (EA.Element elt in Elements)
            {
                if (elt.Name == "Version")
                {
                    
                    string version = "";
                    string releaseDate  = "";
                    foreach (EA.Attribute a in elt.Attributes)
                    {
                        if (a.Name == "Version") {
                            version = a.Default;
                        }
                        if (a.Name == "ReleaseDate") {
                            releaseDate = a.Default;
                        }
                        // The string is rebuilt after every attribute, so it holds the values seen
                        // so far; with Version "1.0" the result is six spaces, "1.0", six spaces,
                        // then "Release Date:" and the date.
                        vers = "      " + version + "      Release Date:  " + releaseDate;
                    }
                    break;
                }
            }
            return vers; 
        }


        void prodEnumeration(EA.Element enumelt)
        {
            String texte = "";
            
            // A trailing "List" is dropped from the name, e.g. "StatusList" becomes "Status".
            string name = enumelt.Name.EndsWith("List") ? enumelt.Name.Substring(0, enumelt.Name.Length - 4) : enumelt.Name;
            texte = @"<div class=""group"">";
            docfile.WriteLine(texte);
            texte = @"<h2 class=""enumerated"">" + name + " enumeration</h2>";
            docfile.WriteLine(texte);
            texte = brpNote(enumelt.Notes);
            docfile.WriteLine(texte);
            texte =  @"<p class=""myparagraph""> !# provides  details of the Codelist " + name + ".";
            docfile.WriteLine(texte);

            // addSignetTable increments the table counter and puts an anchor in front of the table
            // title.
            texte = @"<p class=""mytable-title"">" + addSignetTable() + " Table"  +  "  !#  "  ;
            texte = texte + " - Codelist  "  + name + "</p>";
            docfile.WriteLine(texte);
           
            texte = @"<table>";
            docfile.WriteLine(texte);
            // Passing "0" sends the header row to docfile rather than to the shared buffer.
            prodEnumEntete("0");
            
            List<EA.Attribute> lea = new List<EA.Attribute>();
            foreach (EA.Attribute at in enumelt.Attributes) {
                // Members are copied into a list, skipping any that Contains reports as already
                // present, so they can be sorted.
                if (!lea.Contains(at)) { lea.Add(at); };                              
            }

            lea.Sort(CodeLists.CompareAttributebyDefault);
            // Traitement membres enum
            foreach (EA.Attribute at in lea)
            {
                prodMember(enumelt, at);
            }
                texte = @"</table>";
                docfile.WriteLine(texte);
                texte = @" <p class=""myparagraph"">##MXM##</p>";
                docfile.WriteLine(texte);
                texte = @"</div>";
                docfile.WriteLine(texte);
        }
        /// <summary>
        /// Emits one row whose cells hold the member's Default value as the code, its Name as the
        /// title and its notes as the description, in the header's column order.
        /// </summary>
        void prodMember(EA.Element enumelt, EA.Attribute at)
        {
                    docfile.WriteLine("<tr>");
                    docfile.WriteLine("<td style=\"width:5%;\">");
                    docfile.WriteLine("<p class=\"name\" >" +  at.Default + "</p>");
                    docfile.WriteLine("</td>");
                    docfile.WriteLine("<td style=\"width:20%;\">");
                    docfile.WriteLine("<p class=\"comment\">" +  at.Name + " </p>");
                    docfile.WriteLine("</td>");
                    docfile.WriteLine("<td style=\"width:75%;\">");
                    docfile.WriteLine("<p class=\"comment\">" + brNote(at.Notes) + "</p>");
                    docfile.WriteLine("</td>");
                    docfile.WriteLine("</tr>");
                
        }

        /// <summary>
        /// The value "1" routes text to the shared buffer; any other value writes to the output
        /// file.
        /// </summary>
        private void ToDoc(string texte, string typbuf)
        {
            if (typbuf == "1") { sw.WriteLine(texte); }
            else
              { docfile.WriteLine(texte);}
        }
        /// <summary>
        /// Joins the lines of a note with &lt;br/&gt;, e.g. "a\nb" gives "a&lt;br/&gt;b"; carriage
        /// returns remain in the text.
        /// </summary>
        private string brNote(String ss)
        {
            string xx = "";
            string[] retours = ss.Split(new char[] { '\n' });
            for (int i = 0; i < retours.Length; i++)
            {
                if (i != 0) { xx = xx + @"<br/>" + retours[i]; }
                else xx = xx + retours[i];
            }
            xx.Replace("\n", " "); ;
            return xx;

        }
        /// <summary>
        /// Wraps every line of a note in its own paragraph, e.g. "a\nb" gives two paragraphs; an
        /// empty note gives one empty paragraph.
        /// </summary>
        private string brpNote(String ss)
        {
            string xx = "";
            string[] retours = ss.Split(new char[] { '\n' });
            for (int i = 0; i < retours.Length; i++)
            {
                if (i != 0)
                {
                    xx = xx + @"<p class=""myparagraph"">" + retours[i] + @"</p>";
                }
                else xx = xx + @"<p class=""myparagraph"">" + retours[i] + @"</p>";
            }
            xx.Replace("\n", " "); ;
            return xx;

        }
        static string addSignetTable()
        {
            rgtable++;
            compteursgnt = DateTime.Now.Ticks;
            // The anchor name combines the prefix, the current tick count and the counter, e.g.
            // ticks T and table 3 give the prefix, the digits of T, then "3".
            return @"<a name=" + '"' + basesignet + compteursgnt.ToString() + rgtable.ToString()  + '"' + "></a>";
        }


        // <a name="FIG_1"></a>
        static string addSignetFigure()
        {
            rgfigure++;
            compteursgnt = DateTime.Now.Ticks;
            return @"<a name=" + '"' + basesignet + compteursgnt.ToString() + rgfigure.ToString()  + '"' + "></a>";
        }
        /// <summary>
        /// Returns the value of the last tagged value whose name matches the constant's enum code
        /// tag, or an empty string when none matches.
        /// </summary>
        string getEnumCode(EA.Attribute at)
        {
            string code = "";
            foreach (EA.AttributeTag atag in at.TaggedValues)
            {
                if (atag.Name == CD.GetEnumCodeTag()) { code = atag.Value; }
            }
            return code;
        }

        #region BuildDic
        // remplissage du dictionnaire dicElems pour recherche rapide de l'elt
        void buildDicElemens(EA.Package pack)
        {
            foreach (EA.Element e in pack.Elements)
            {
                // Unnamed elements are skipped, and for a repeated name the first element stays in
                // the dictionary.
                if (e.Name != "" && !(dicElems.ContainsKey(e.Name)))
                {
                    dicElems.Add(e.Name, e);

                }
                if (e.Name != "" && !(Elements.Contains(e)))
                {
                    Elements.Add(e);
                }

            }
        }

        #endregion


        void prodEnumEntete(string isabstract)
        {

            string texte = "";
            texte = "<tr>";
            ToDoc(texte, isabstract);

            texte = "<td>"; 
            ToDoc(texte, isabstract);

            texte = @"<p class=""mytable-col-heading"">Code </p>";
            ToDoc(texte, isabstract);

            texte = "</td>"; 
            ToDoc(texte, isabstract);

            texte = "<td>"; 
            ToDoc(texte, isabstract);

            texte = @"<p class=""mytable-col-heading"">Title  </p>";
            ToDoc(texte, isabstract);

            texte = "</td>"; 
            ToDoc(texte, isabstract);

            texte = "<td>"; 
            ToDoc(texte, isabstract);

            texte = @"<p class=""mytable-col-heading"">Description </p>";
            ToDoc(texte, isabstract);

            texte = "</td>"; 
            ToDoc(texte, isabstract);

        }



    }
}

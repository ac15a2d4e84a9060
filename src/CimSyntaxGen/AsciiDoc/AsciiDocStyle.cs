/*
 * Builds AsciiDoc markup as strings: attribute lines that turn section numbering on or off, and
 * section headers whose marker depth follows a level number.
 */
using System;
using System.Linq;
using System.Text;

namespace CimSyntaxGen.AsciiDoc
{
    public class AsciiDocStyle
    {
        public AsciiDocStyle()
        {

        }

        public string NumberingOn()
        {
            string s = ":sectnums:\n";
            return s;
        }

        public string NumberingOff()
        {
            string s = ":sectnums!:\n";
            return s;
        }

        public String GetHeader(string title, int level)
        {
            StringBuilder builder = new System.Text.StringBuilder("\n");
            // The level is shifted by one, so level 0 gives a single '=' and a header of "\n=
            // title\n\n", while level 1 gives "==".
            level = level + 1;
            for (int i = 0; i <level;i++)
            {
                builder.Append("=");
            }
            builder.Append(" " + title);
            builder.Append("\n\n");
            return builder.ToString();
        }



    }
}

/*
 * Appends text lines to a log file only while the flag passed at construction is set, and opens
 * and closes the file on every write. The array helpers join values with commas into one line
 * before writing. The list helper writes a header line and then one tab-indented line per array. A
 * static helper writes a whole file at once, apart from any instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CimSyntaxGen.Utilities
{
    public class Logger 
    {
        private string fileName = null;
        private bool on = false;

        public Logger(string fileName, bool on)
        {
            this.fileName = fileName;
            this.on = on;
        }

        public bool On()
        {
            return on;
        }

        public void Log(string msg)
        {
            if (!on)
                return;
            try
            {
                // AppendText creates the file if it is absent, and disposing the writer after each
                // message flushes it, so nothing stays buffered between calls.
                using (StreamWriter w = File.AppendText(fileName))
                {
                    w.Write("|> " + msg + "\n");                    
                }                
            }
            catch (Exception ex)
            {
                // A failed write is shown to the user rather than thrown, so the caller does not
                // see the exception.
                MessageBox.Show(ex.Message);
            }
        }

        public string GetTimestamp()
        {
            return System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss.ffff");
        }

        public void LogArray(string[] strings)
        {
            if (!on)
                return;
            if (strings.Length == 0)
                return;

            string row = strings[0];

            // Starting from the first element avoids a leading separator, so {a, b, c} becomes "a,
            // b, c".
            for (int i = 1; i < strings.Length; ++i)
            {
                row += ", " + strings[i];
            }
            Log(row);
        }

        public void LogArray(Int64[] arr)
        {
            if (!on)
                return;
            if (arr.Length == 0)
                return;

            string row = arr[0].ToString();

            for (int i = 1; i < arr.Length; ++i)
            {
                row += ", " + arr[i].ToString();
            }
            Log(row);
        }

        public void LogListOfArray(string msg, List<Int64[]> lList)
        {
            if (!on)
                return;

            Log(msg);

            foreach (Int64[] arr in lList)
            {
                string row = arr[0].ToString();

                for (int i = 1; i < arr.Length; ++i)
                {
                    row += ", " + arr[i].ToString();
                }
                Log("\t" + row);
            }
        }

        public static void LogFile(string fileName, string content)
        {
            // FileMode.Create truncates any existing file, and the instance on flag plays no part
            // here.
            Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);

            if (stream != null)
            {
                byte[] info = new UTF8Encoding(true).GetBytes(content);
                stream.Write(info, 0, info.Length);
                stream.Flush();
                stream.Close(); 
            }
        }
    }
}

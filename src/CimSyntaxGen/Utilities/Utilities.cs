/*
 * Reads a build date from a text resource embedded in the executing assembly and reformats it for
 * display. The update check reuses that formatted string, taking its last four characters as the
 * build year. Any format problem shows a message box and yields an empty string, which makes the
 * update check return false.
 */
namespace CimSyntaxGen.Utilities
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// The utilities.
    /// </summary>
    public class Utilities
    {
        public static int lsCrossReduceAggressive = 33554432;
        public static int lsCycleRemoveDFS = 1073741824;
        public static int lsCycleRemoveGreedy = -2147483648;
        public static int lsInitializeDFSIn = 201326592;
        public static int lsInitializeNaive = 134217728;
        public static int lsInitializeDFSOut = 67108864;
        public static int lsLayeringLongestPathSink = 805306368;
        public static int lsLayeringLongestPathSource = 536870912;
        public static int lsLayeringOptimalLinkLength = 268435456;
        public static int lsLayoutDirectionDown = 131072;
        public static int lsLayoutDirectionLeft = 262144;
        public static int lsLayoutDirectionRight = 524288;
        public static int lsLayoutDirectionUp = 65536;

        /// <summary>
        /// The get build date time.
        /// </summary>
        /// <returns>
        /// The build date.
        /// </returns>
        public static string GetBuidDateTime()
        {
            string buildDate = string.Empty;

            // A missing resource gives a null stream, so the date stays empty and is returned
            // unchanged.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CimSyntaxGen.Resources.BuildDate.txt"))
            {
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        buildDate = reader.ReadToEnd();
                    }
                }
            }

            if (buildDate != string.Empty)
            {
                string dateTime = string.Empty;
                // The text is split on spaces; if the first token contains a colon it is taken as
                // a time and the second token is used as the date, otherwise the first token is
                // used.
                string[] dateAndTime = buildDate.Split(' ');
                if (dateAndTime.Length > 1)
                {
                    dateTime = dateAndTime[0].Contains(":") ? dateAndTime[1] : dateAndTime[0];
                }
                else
                {
                    MessageBox.Show("Invalid Build date format: " + dateAndTime[0]);
                    // Text with no space at all is rejected here, before any parsing.
                    return string.Empty;
                }

                // There was a build with incorrect date format - this prevents exceptions from appearing.
                try
                {
                    if (dateTime != null)
                    {
                        // The date must be in month/day/year order; the output is day, full month
                        // name and four-digit year, so the year is always the last four
                        // characters.
                        buildDate = DateTime.ParseExact(dateTime, "MM/dd/yyyy", CultureInfo.InvariantCulture).ToString("dd MMMM yyyy");
                    }
                }
                catch
                {
                    MessageBox.Show("Invalid Build date format: " + dateAndTime[1]);
                    return string.Empty;
                }
            }

            return buildDate;
        }

        public static bool CheckForUpdates(int yearsForCheck)
        {
            var bildDate = GetBuidDateTime();
            var currentYear = int.Parse(DateTime.Now.ToString("yyyy"));

            if (bildDate != null && bildDate.Length > 4)
            {
                // For a build year Y and yearsForCheck 2, the check turns true once the current
                // year reaches Y + 2.
                var buildYear = int.Parse(bildDate.Substring(bildDate.Length - 4));

                return currentYear >= buildYear + yearsForCheck;
            }

            return false;
        }
    }
}

/*
 * Writes and reads comma-separated files as lists of string arrays, with one array per line.
 * Writing joins the fields with commas and either overwrites or appends. Reading splits each
 * non-empty line on commas.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace UsbApp
{
    public class CSVUtil
    {
        private CSVUtil() { }
        public static void WriteCSV(string filePathName, List<string[]> ls)
        {
            WriteCSV(filePathName, false, ls);
        }

        public static void WriteCSV(string filePathName, bool append, List<string[]> ls)
        {
            StreamWriter streamWriter = new StreamWriter(filePathName, append);
            foreach (string[] items in ls)
            {
                // Fields are joined as they are, without quoting, so a field that contains a comma
                // reads back as two fields.
                streamWriter.WriteLine(string.Join(",", items));
            }
            streamWriter.Flush();
            streamWriter.Close();
        }

        public static List<string[]> ReadCSV(string filePathName)
        {
            List<string[]> ls = new List<string[]>();
            StreamReader sr = new StreamReader(filePathName);
            string tmpStr = "";
            while (tmpStr != null)
            {
                tmpStr = sr.ReadLine();
                // Blank lines are dropped, so they do not survive a write–read round trip.
                if (tmpStr != null && tmpStr.Length > 0)
                    ls.Add(tmpStr.Split(','));
            }
            sr.Close();
            return ls;
        }
    }
}

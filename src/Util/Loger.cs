/*
 * Appends one timestamped line per Print call to seldelia.log in the application's base directory.
 * The path is set once in the static constructor, and each call opens and closes the file.
 */
using System;
using System.IO;

namespace SELDELIA.Util
{
    public class Loger
    {
        private static readonly string FilePath;
        static Loger()
        {
            FilePath =
                AppDomain.CurrentDomain.BaseDirectory + @"seldelia.log";


        }
        public static void Print(string msg)
        {
            using (StreamWriter writeText = File.AppendText(FilePath))
            {
                var log = string.Format("{0:G}: {1}.", DateTime.Now, msg);
                writeText.WriteLine(log);
            }

        }

    }
}

/*
 * Appends timestamped lines to TFE.log in an Automaton folder under the temp path. The file is
 * opened in append mode and closed on each call, so no handle is kept between writes.
 */
using System;
using System.IO;

namespace TeamFoundationExtensions
{
    /// <summary>
    /// Utility class for simple logging
    /// </summary>
    public static class Log
    {
        private const string filename = "TFE.log";

        public static void Write(string logString)
        {
            string folder = Path.Combine(Path.GetTempPath(), "Automaton");
            // Creating the folder happens outside the try, so a failure there reaches the caller.
            // Failures while opening or writing the file are swallowed by the empty catch.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string file = Path.Combine(folder, filename);

            try
            {
                using (StreamWriter w = new StreamWriter(file, true))
                {
                    // DateTime.Now is formatted with the current culture, so the timestamp layout
                    // depends on the machine's settings.
                    w.WriteLine("[" + DateTime.Now + "]  " + logString);
                    w.Flush();
                }
            }
            catch { }
        }
    }
}

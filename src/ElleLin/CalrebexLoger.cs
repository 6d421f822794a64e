/*
 * Appends log lines to one file in the program's base folder, each stamped with local time to the
 * millisecond; a static lock keeps concurrent calls in this process from interleaving.
 */
using System;
using System.IO;

namespace ElleLin
{
    /// <summary>
    /// Appends time-stamped lines to CalrebexCloudIf.log beside the program.
    /// </summary>
    public static class CalrebexLoger
    {
        private static readonly object _fileLock = new object();

        public static string LogFile { get; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalrebexCloudIf.log");

        public static void WriteLine(string text)
        {
            lock (_fileLock)
            {
                File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
            }
        }
    }
}

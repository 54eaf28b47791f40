using System;
using System.Collections.Generic;
using System.IO;

namespace BravoRa.Engine.Utilities
{
    /// <summary>
    /// The G2L study logs: what the student did (G2LLogList) and where the player went
    /// (G2LPositionalLog), written to text files at the end of the game.
    /// </summary>
    public static class Logging
    {
        public static DateTime startTime;
        public static List<string> G2LLogList = new List<string>();
        public static List<string> G2LPositionalLog = new List<string>();

        public static void setStart(DateTime start)
        {
            startTime = start;
        }

        /// <summary>
        /// Writes each entry of the list as a line of the file, replacing the file.
        /// </summary>
        public static void writeG2LLog(string fileName, List<string> log)
        {
            File.WriteAllLines(fileName, log.ToArray());
        }
    }
}

/*
 * Writes timestamped lines to a log file, or to the console when file output is off. The public
 * WriteToLog overloads filter first by region, then by level, before the private overload formats
 * and writes. With the current switches every listed level passes, but only the General region
 * does. The file is deleted and restarted once it grows past 1,000,000 bytes, and file errors are
 * caught and dropped.
 */
using System;
using System.IO;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class CAMConvertLogger
    {
        #region private data

        /// <summary>
        /// Master switch; when false, nothing is written anywhere.
        /// </summary>
        private static bool _DEBUG = true;
        /// <summary>
        /// True sends output to _strLogFileName, false to the console.
        /// </summary>
        private static bool _bFile = true;
        /// <summary>
        /// A relative name resolves against the process working directory.
        /// </summary>
        private static string _strLogFileName = "CAMConvertPP.log";

        #endregion

        #region properties
        /// <summary>
        /// Get/set this name to specify the log file name.
        /// Default name is "CAMConvertPP.log"
        /// This directory must exist in order to be created
        /// </summary>
        public static string LogFileName
        {
            get { return CAMConvertLogger._strLogFileName; }
            set { CAMConvertLogger._strLogFileName = value; }
        }
        #endregion

        #region methods

        public static void WriteToLog(string text, DebugLevel level, DebugRegion region)
        {
            if (_bDebugRegionOn(region))
            {
                WriteToLog(text, level);
            }
        }

        private static void WriteToLog(string text)
        {
            if (_DEBUG)
            {
                DateTime time = DateTime.Now;
                // Each entry is the time to ten-thousandths of a second, a colon and the text,
                // followed by a blank line.
                String entry = time.ToString("yyyy/MM/dd HH:mm:ss.ffff") + ": " + text;
                if (_bFile)
                {
                    try
                    {

                        FileInfo info = new FileInfo(_strLogFileName);
                        // Past the size cap the file is deleted before writing, so the new entry
                        // starts a fresh file.
                        if (info.Exists && info.Length > 1000000)
                        {
                            info.Delete();
                        }
                        // FileMode.Append creates the file if it does not exist.
                        FileStream fStream = new FileStream(_strLogFileName, FileMode.Append);
                        StreamWriter writer = new StreamWriter(fStream);
                        writer.WriteLine(entry);
                        writer.WriteLine();
                        writer.Close();
                        fStream.Close();
                    }
                    catch (System.Exception)
                    {
                    }
                }
                else
                {
                    System.Console.WriteLine(entry);
                }
            }
        }
        public static void WriteToLog(string text, DebugLevel dl)
        {
            if (_bDebugOn(dl))
            {
                WriteToLog(text);
            }
        }

        public static void ClearLog()
        {
            if (File.Exists(_strLogFileName))
                File.Delete(_strLogFileName);
        }

        private static bool _bDebugOn(DebugLevel dl)
        {
            switch (dl)
            {
                case DebugLevel.Exception: return true;
                case DebugLevel.Assertion: return true;
                case DebugLevel.General: return true;
                case DebugLevel.Debug: return true;
                // Any level not listed is dropped.
                default: return false;
            }
        }

        private static bool _bDebugRegionOn(DebugRegion region)
        {
            switch (region)
            {
                case DebugRegion.General: return true;
                default: return false;
            }
        }

        #endregion
    }


}

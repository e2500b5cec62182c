/*
 * Process-wide static settings read by STUTabletControl.Log: messages are written only while
 * Logging is true, and are appended to LogFileName.
 */
using System;
using System.IO;
using System.Reflection;

namespace STUTablet
{
    public class STUTabletConfig
    {
        
        static Boolean logging = false;
        public static bool Logging
        {
            get { return STUTabletConfig.logging; }
            set { STUTabletConfig.logging = value; }
        }

        //#region LogFileName
        private static string _logfileName = DefaultLog;

        public static string LogFileName
        {
            get { return STUTabletConfig._logfileName; }
            set { STUTabletConfig._logfileName = value; }
        }
        /// <summary>
        /// Evaluated once to initialize _logfileName: STUTablet.log in the folder of the executing
        /// assembly, joined with a backslash.
        /// </summary>
        private static string DefaultLog
        {
            get
            {
                FileInfo fi = new FileInfo(
                    Assembly.GetExecutingAssembly().Location);
                return fi.DirectoryName + "\\STUTablet.log";
            }
        }
        //#endregion

    }
}

/*
 * Detects, lists, removes and replaces Windows Installer switches in a command-line string using
 * case-insensitive regular expressions. Each static property compiles a fresh MSIOptionsMatcher
 * from one pattern. OptionsMatcher joins the install, display, restart, log and other patterns
 * into one alternation. Every pattern needs the switch to start the string or follow whitespace,
 * to begin with '/' or '-', and to be followed by whitespace or the end, so '/quiet' matches but
 * '/quietly' does not. Two static helpers check REBOOT property values against /norestart.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Extension Methods for MSI options detection and replacement 
    /// </summary>
    public abstract class MSIOptionsHelper
    {
        private static string installOptinsPattern = @"(^|\s)[/-](package|i|a|j[um]|uninstall|x)(?=\s|\z)";
        private static string uninstallOptionsPattern = @"(^|\s)[/-](uninstall|x)(?=\s|\z)";
        private static string displayOptionsPattern = @"(^|\s)[/-](quiet|passive|(q((n[+]?)|(b[!+-]?)|r|f)?)|help)(?=\s|\z)";
        private static string restartOptionsPattern = @"(^|\s)[/-](norestart|promptrestart|forcerestart)(?=\s|\z)";
        /// <summary>
        /// Log switches must be followed by a file argument, either an unquoted token without '/'
        /// or whitespace or a double-quoted string, so a bare '/l*v' is not matched.
        /// </summary>
        private static string logOptionsPattern = @"(^|\s)[/-]((l[iwearucmopvx+!*]*)|(log))\s+(([^/\s""]*)|("".*""))(?=\s|\z)";
        private static string otherOptionsPattern = @"(^|\s)[/-](update\s+[^/\S]*|f[pecmsodauv]?\s+[^/\S]*|t|g)(?=\s|\z)";
        /// <summary>
        /// Covers the /q family: q alone, qn, qn+, qb with an optional '!', '+' or '-', qr and qf.
        /// </summary>
        private static string uiLevelPattern = @"(^|\s)[/-](q((n[+]?)|(b[!+-]?)|r|f)?)(?=\s|\z)";

        public static MSIOptionsMatcher RestartMatcher
        {
            get
            {
                return new MSIOptionsMatcher(restartOptionsPattern);
            }
        }

        public static MSIOptionsMatcher InstallUninstallMatcher
        {
            get
            {
                return new MSIOptionsMatcher(installOptinsPattern);
            }
        }

        public static MSIOptionsMatcher UninstallMatcher
        {
            get
            {
                return new MSIOptionsMatcher(uninstallOptionsPattern);
            }
        }

        public static MSIOptionsMatcher DisplayMatcher
        {
            get
            {
                return new MSIOptionsMatcher(displayOptionsPattern);
            }
        }

        public static MSIOptionsMatcher LogMatcher
        {
            get
            {
                return new MSIOptionsMatcher(logOptionsPattern);
            }
        }

        public static MSIOptionsMatcher UILevelMatcher
        {
            get
            {
                return new MSIOptionsMatcher(uiLevelPattern);
            }
        }

        public static MSIOptionsMatcher OptionsMatcher
        {
            get
            {
                string pattern =
                    "(" + installOptinsPattern + ")|" +
                    "(" + displayOptionsPattern + ")|" +
                    "(" + restartOptionsPattern + ")|" +
                    "(" + logOptionsPattern + ")|" +
                    "(" + otherOptionsPattern + ")";

                return new MSIOptionsMatcher(pattern);
            }
        }

        public class MSIOptionsMatcher
        {
            private Regex ex;

            public MSIOptionsMatcher(string pattern)
            {
                if (pattern == null)
                    pattern = "";
                ex = new Regex(pattern, RegexOptions.IgnoreCase);
            }

            public bool IsMatch(string cmdLine)
            {
                if (cmdLine == null || cmdLine == "")
                    return false;
                return ex.IsMatch(cmdLine);
            }

            public List<string> GetMatchedOptions(string cmdLine)
            {
                // Null or empty input yields null, while input with no matches yields an empty
                // list; callers must handle both.
                if (cmdLine == null || cmdLine == "")
                    return null;

                List<String> list = new List<String>();
                MatchCollection mc = ex.Matches(cmdLine);
                if (mc.Count > 0)
                {
                    list = new List<String>();
                    foreach (Match m in mc)
                    {
                        // Trimmed because each match includes the whitespace that precedes the
                        // switch.
                        list.Add(m.Value.Trim());
                    }
                }
                return list;
            }

            public string RemoveMatchedOptions(string cmdLine)
            {
                if (cmdLine == null || cmdLine == "")
                    return cmdLine;

                // Each match, including its leading whitespace, becomes one space: with
                // DisplayMatcher, '/i a.msi /qn /norestart' becomes '/i a.msi  /norestart', which
                // the next step collapses to '/i a.msi /norestart'.
                cmdLine = ex.Replace(cmdLine, " ");

                // remove redundent space
                Regex spaces = new Regex(@"\s{2,}");
                return spaces.Replace(cmdLine, " ").Trim();
            }

            public string ReplaceOptions(string cmdLine, string newOption)
            {
                // An empty line yields just the new option; otherwise matching switches are
                // removed and newOption is appended, so with DisplayMatcher '/qb' becomes '/qn'
                // and '/i a.msi /qb' becomes '/i a.msi /qn'.
                if (cmdLine == null || cmdLine == "")
                    return newOption;

                cmdLine = RemoveMatchedOptions(cmdLine);
                if (cmdLine.Length == 0)
                    cmdLine = newOption;
                else
                    cmdLine = cmdLine + " " + newOption;

                return cmdLine;
            }
        }

        public static bool IsNoRestart(string option)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(option, @"(^|\s)[/-]norestart(\s|\z)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
        /// <summary>
        /// Returns false only when REBOOT=Suppress or REBOOT=ReallySuppress appears without a
        /// /norestart switch; every other line, including one with neither, passes. A null cmdLine
        /// makes Regex.Match throw.
        /// </summary>
        public static bool CheckRestartOptions(string cmdLine)
        {
            System.Text.RegularExpressions.Regex ex = new Regex(@"(^|\s)reboot=(reallysuppress|suppress)(\s|\z)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (ex.Match(cmdLine).Success && !MSIOptionsHelper.IsNoRestart(cmdLine))
                return false;
            return true;
        }
    }
}

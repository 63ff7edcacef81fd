/*
 * Wraps one Windows Installer command-line token and classifies it: any text containing '=' is a
 * property, and everything else is a parameter. Parameters can be rendered with a dash or slash
 * prefix, and log switches expose the path that follows them.
 */
using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// This class represents a Windows Installer .msi/.msp command line option, can be either a 
    /// parameter or a property.
    /// </summary>
    public class MSICommandLineOption
    {
        private string _option = string.Empty;
        public string Option
        {
            get { return _option; }
            set { _option = value; }
        }

        public string OptionWithDash
        {
            get
            {
                if (IsParameter)
                    return "-" + Option;

                // Properties get no prefix, so callers receive an empty string rather than
                // something like '-NAME=value'.
                return string.Empty;
            }
        }

        public string OptionWithSlash
        {
            get
            {
                if (IsParameter)
                    return "/" + Option;

                return string.Empty;
            }
        }

        public bool IsProperty
        {
            get
            {
                return Option.Contains("=");
            }
        }

        public bool IsParameter
        {
            get { return !IsProperty; }
        }

        public bool IsLogFileOption
        {
            // Case-insensitive test of the first character only, so both 'L*v' and 'lv' qualify;
            // an empty option throws here.
            get { return Option.ToLower()[0] == 'l'; }
        }

        public string LogFile
        {
            get
            {
                try
                {
                    if (!IsLogFileOption)
                        return string.Empty;

                    // Takes everything after the first space: for 'l*v c:\temp\x.log', IndexOf
                    // returns 3 and the result is 'c:\temp\x.log'. With no space, IndexOf gives -1
                    // and the whole option is returned.
                    return Option.Substring(Option.IndexOf(' ') + 1);
                }
                catch (Exception e)
                {
                    // Any parsing failure, including one thrown by IsLogFileOption, is logged and
                    // reported as no log file.
                    Diagnostics.RollingLog.Log("Error parsing MSI logfile option, error was {0}", e.Message);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Property instance factory function.
        /// </summary>
        public static MSICommandLineOption Instance(string option)
        {
            return new MSICommandLineOption(option);
        }

        /// <summary>
        /// Private constructor for this class.
        /// </summary>
        /// <param name="option"></param>
        private MSICommandLineOption(string option)
        {
            Option = option;
        }
    }
}

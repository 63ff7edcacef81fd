using System;
using System.Collections.Generic;
using System.Linq;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class MSICommandLineParser
    {
        private string _commandLine = string.Empty;
        /// <summary>
        /// The string of options to parse on, each option separated by a space.
        /// </summary>
        public string CommandLine
        {
            get { return _commandLine; }
            set { _commandLine = value; }
        }

        private List<MSICommandLineOption> _options;
        /// <summary>
        /// Estimated command-line length of the options parsed so far; each option counts its
        /// text plus a prefix char for parameters and one space.
        /// </summary>
        private int OptionsLength
        {
            get
            {
                int length = 0;
                foreach (MSICommandLineOption option in Options)
                {
                    if (option.IsParameter)
                    {
                        // Parameter, additional character is the '/' or '-', plus 1 for a space
                        length += option.OptionWithSlash.Length + 1;
                    }
                    else if (option.IsProperty)
                    {
                        length += option.Option.Length + 1;
                    }
                }

                return length;
            }
        }

        /// <summary>
        /// Collection of command line options.
        /// </summary>
        public List<MSICommandLineOption> Options
        {
            get
            {
                if (_options == null)
                    _options = new List<MSICommandLineOption>();

                return _options;
            }
            set
            {
                _options = value;
            }
        }

        private bool CommandLineContainsProperties
        {
            get { return CommandLine.Contains('='); }
        }


        /// <summary>
        /// Given the index of an '=', returns the full NAME=value token, starting at the space
        /// before the name.
        /// </summary>
        private string ParseProperty(string s, int i)
        {
            string propString = string.Empty;

            int propStartIndex = i;

            // property names cannot contain spaces so move back to first space or 0
            for (; propStartIndex >= 0; propStartIndex--)
            {
                if (s[propStartIndex] == ' ' || propStartIndex == 0)
                    break;
            }

            // move past space
            if (s[propStartIndex] == ' ')
                propStartIndex++;

            // save property name for prop string
            while (s[propStartIndex] != '=')
            {
                propString += s[propStartIndex];

                propStartIndex++;
            }

            // move past '=' and save char for prop string
            propString += s[propStartIndex];
            propStartIndex++;

            // Quoted values run to the closing quote; a doubled quote "" is an escaped quote and
            // keeps the value open, e.g. A="x ""y""" stays one token.
            if (propStartIndex < s.Length && s[propStartIndex] == '\"')
            {
                // value is a quoted string, property name ends when string token closes;
                bool inQuote = true;
                do
                {
                    propString += s[propStartIndex];
                    propStartIndex++;
                    if (propStartIndex < s.Length && s[propStartIndex] == '\"')
                    {
                        propString += s[propStartIndex];
                        if (propStartIndex + 1 < s.Length && s[propStartIndex + 1] == '\"')
                        {
                            propString += s[propStartIndex + 1];
                            propStartIndex += 2;
                        }
                        else
                        {
                            inQuote = false;
                        }
                    }
                    if (!inQuote)
                    {
                        break;
                    }
                }
                while (propStartIndex < s.Length);
            }
            else
            {
                // value is not a quoted string; property name ends when white space is encountered
                while (propStartIndex < s.Length && s[propStartIndex] != ' ')
                {
                    propString += s[propStartIndex];
                    propStartIndex++;
                }
            }

            return propString;
        }

        /// <summary>
        /// Returns the text after a '/' or '-' up to the next one, keeping one following word
        /// unless it contains '=', so "l*v c:\a.log" stays together.
        /// </summary>
        private string ParseParameter(string s, int i)
        {
            string paramString = string.Empty;

            // Split on the next slash or dash, on the string starting at the supplied index.
            string entireParameter = s.Substring(i);

            char[] delimiters = new char[] { '/', '-' };
            string[] tempArray = entireParameter.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            if (tempArray.Length < 1)
                return string.Empty;

            // Split the (possible) space to pick up spaces in specified filenames, i.e. logfiles
            string[] newTempArray = tempArray[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (newTempArray.Length < 1)
                return string.Empty;

            if (newTempArray.Length == 1)
                paramString = newTempArray[0];
            else
            {
                // Check for spaces.
                if (!newTempArray[1].Contains('='))
                    paramString = newTempArray[0] + " " + newTempArray[1];
                else
                    paramString = newTempArray[0];
            }

            return paramString;
        }

        /// <summary>
        /// Returns the index just past the parameter text that ParseParameter read at index i.
        /// </summary>
        private int SkipParameter(string s, int i, string param)
        {
            int j = i;
            while (j < s.Length && (s[j] == '/' || s[j] == '-'))
                j++;
            foreach (string word in param.Split(' '))
            {
                while (j < s.Length && s[j] == ' ')
                    j++;
                j += word.Length;
            }
            return j;
        }

        /// <summary>
        /// Parse all command line options, either parameters or properties.
        /// </summary>
        /// <returns>true if there were options to parse, otherwise, false.</returns>
        private bool Parse()
        {
            if (string.IsNullOrEmpty(CommandLine))
                return false;

            try
            {
                if (CommandLineContainsProperties)
                {
                    // The scan resumes just past the text of the option parsed last.
                    int next = 0;
                    for (int i = 0; i <= CommandLine.Length; i = next)
                    {
                        i = CommandLine.IndexOfAny(new char[] { '/', '-', '=' }, i);
                        if (i == -1)// break if there are no '/', '-', or '=' chars found
                            break;

                        if (CommandLine[i] == '=')
                        {
                            // Parse through a property.
                            string p = ParseProperty(CommandLine, i);
                            next = i + p.Length - p.IndexOf('=');
                            if (!string.IsNullOrEmpty(p))
                                Options.Add(MSICommandLineOption.Instance(p.Trim()));
                        }
                        else
                        {
                            // Parse through standard options
                            string param = ParseParameter(CommandLine, i);
                            next = SkipParameter(CommandLine, i, param);
                            if (!string.IsNullOrEmpty(param))
                                Options.Add(MSICommandLineOption.Instance(param.Trim()));
                        }
                    }
                }
                else
                {
                    // Without properties the line is split on every '/' and '-', so a dash inside
                    // a value or path splits it too.
                    string[] options = CommandLine.Split('/', '-');
                    foreach (var o in options)
                    {
                        string option = o.Trim();
                        if (option == String.Empty)
                            continue;
                        Options.Add(MSICommandLineOption.Instance(option));
                    }

                }

                return true;
            }
            catch ( Exception ex)
            {
                Diagnostics.RollingLog.Log("MSIOptionsHelper.Parse:  Failed parse MSI command line options. Error was, {0}", ex.Message );

                // The parse error is rethrown with the command line included; the constructor runs
                // Parse, so creating an instance can throw.
                throw new Exception(string.Format("Failed to parse MSI command line {0}, error was {1}",CommandLine, ex.Message));
            }
        }
        /// <summary>
        /// Instance factory function to create the command line parser.
        /// </summary>
        /// <param name="commandLine"></param>
        public static MSICommandLineParser Instance(string commandLine)
        {
            return new MSICommandLineParser(commandLine);
        }

        /// <summary>
        /// Private constructor for this class.
        /// </summary>
        /// <param name="commandLine"></param>
        private MSICommandLineParser(string commandLine)
        {
            CommandLine = commandLine;
            Parse();
        }
    }
}

/*
 * Writes a plain-text summary of each serialized configuration to OfficeConfiguration.txt in the
 * current directory, then opens it. Product, language and channel ids are turned into display
 * names by looking them up in the Config lists. Configurations with no products or no languages
 * are skipped.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Office365Util
{
    public class ConfigurationSummary
    {
        List<string> _textLines = new List<string>();
        private SerializedConfigList _configList;
        private Config _configFile;
        private readonly string _fileName = "OfficeConfiguration.txt";

        public ConfigurationSummary(SerializedConfigList config, Config cfgFile)
        {
            _configFile = cfgFile;
            _configList = config;
        }

        public bool ShowConfigurationSummary()
        {
            string exportFile = Path.Combine(Directory.GetCurrentDirectory(), _fileName);

            // Each included configuration adds version, platform, channel, products, languages and
            // a blank separator line, in that order.
            foreach (var config in _configList.ConfigList)
            {
                if (config.ProdList.Any() && config.LangList.Any())
                {
                    AddConfigurationInformation(config);

                    AddSelectedProducts(config);

                    AddSelectedLanguages(config);

                    _textLines.Add("");
                }
            }

            File.WriteAllLines(exportFile, _textLines);
            return DisplaySummaryFile(exportFile);
        }

        private void AddConfigurationInformation(SerializedConfig config)
        {
            _textLines.Add(O365Resources.summaryVersion + ": " + config.DeployTool);
            _textLines.Add($"{O365Resources.summaryPlatform}: {config.Edition}");
            // Find returns the first channel with a matching Id; an id absent from the Config list
            // gives null, and reading Display then throws a NullReferenceException.
            _textLines.Add(O365Resources.summaryChannel + ": " + _configFile.ChannelList.Find(x => x.Id == config.Channel).Display);
        }

        private void AddSelectedProducts(SerializedConfig config)
        {
            _textLines.Add(O365Resources.summarySelectedProducts + ":");
            foreach (var prod in config.ProdList)
            {
                _textLines.Add("\t- " + _configFile.ProdList.Find(x => x.Id == prod).Name);
            }
        }

        private void AddSelectedLanguages(SerializedConfig config)
        {
            _textLines.Add(O365Resources.summarySelectedLanguages + ":");
            foreach (var lang in config.LangList)
            {
                _textLines.Add("\t- " + _configFile.LanguageList.Find(x => x.Id == lang).Display);
            }
        }

        private bool DisplaySummaryFile(string path)
        {
            if (File.Exists(path))
            {
                // Starting a process with a .txt path opens it through the shell file association; with no viewer
                // to take it (as under Mono), the summary stays written.
                try
                {
                    Process.Start(new FileInfo(path).FullName);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                }
                // Returns true whenever the file exists, whether or not a viewer opened it.
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}

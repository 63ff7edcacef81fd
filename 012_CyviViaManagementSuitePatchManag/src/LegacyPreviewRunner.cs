/*
 * Previews a legacy reboot or repair prompt by running the executable named in a command line.
 * StartPreview reads the preview kind from the menu item's Tag and passes it to RunPreview.
 * RunPreview splits off the executable, has DoPreviewCustomization put in the user's message and
 * caption, resolves the file's path and starts it.
 */
using System;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.PatchBiz;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class LegacyPreviewRunner
    {
        /// <summary>
        /// Default reboot text in its plain form; finding it in the arguments marks where the
        /// user's message goes.
        /// </summary>
        private readonly string _hardCodedLegacyRebootMessage = PatchResources.GetString("RebootBehavior.DefaultRebootMsg");
        /// <summary>
        /// Default repair prompt with single quotes turned into [SQUOTE], so it is matched in the
        /// same form that EscapeChars writes.
        /// </summary>
        private readonly string _hardCodedLegacyRepairMessage = PatchResources.GetString("EditAgentBehvior.PromptUser.DefaultUserPrompt").Replace("'", "[SQUOTE]");

        private string _customCaption;
        private string _userMessage;
        private ToolStripMenuItem _item;

        public LegacyPreviewRunner(string customCaption, string userMessage, ToolStripMenuItem item)
        {
            _customCaption = customCaption;
            _userMessage = userMessage;
            _item = item;
        }

        /// <summary>
        /// A null or empty command line does nothing. Tag must hold a boxed BrandingItemTypesEnum;
        /// a null Tag makes the cast throw. Any other kind runs as Unknown, which gets no
        /// customization.
        /// </summary>
        public void StartPreview(string commandline)
        {
            if (!string.IsNullOrEmpty(commandline))
            {
                if (BrandingItemTypesEnum.LegacyReboot == (BrandingItemTypesEnum)_item.Tag)
                {
                    RunPreview(commandline, BrandingItemTypesEnum.LegacyReboot);
                }
                else if (BrandingItemTypesEnum.LegacyRepair == (BrandingItemTypesEnum)_item.Tag)
                {
                    RunPreview(commandline, BrandingItemTypesEnum.LegacyRepair);
                }
                else
                {
                    RunPreview(commandline, BrandingItemTypesEnum.Unknown);
                }
            }
        }

        /// <summary>
        /// Encodes line breaks, tabs and quotes as bracketed tokens and &amp; as &amp;amp; so the
        /// message stays one argument, e.g. a"b&amp;c plus a newline becomes
        /// a[DQUOTE]b&amp;amp;c[LF].
        /// </summary>
        private string EscapeChars(string str)
        {
            return str.Replace("\n", "[LF]")
                .Replace("\r", "[CR]")
                .Replace("\t", "[TAB]")
                .Replace("&", "&amp;")
                .Replace("'", "[SQUOTE]")
                .Replace("\"", "[DQUOTE]");
        }

        /// <summary>
        /// Doubles each quote of either kind, e.g. Say "hi" becomes Say ""hi"", because the caption
        /// is then wrapped in double quotes.
        /// </summary>
        private string EscapeQuotesOnly(string str)
        {
            return str.Replace("\"", "\"\"").Replace("'", "''");          
        }

        /// <summary>
        /// True only for a reboot preview whose arguments contain the default text and whose
        /// message differs from it.
        /// </summary>
        private bool ShouldReplaceLegacyRebootMessage(string commandlineWithoutExe, BrandingItemTypesEnum previewType)
        {
            return previewType == BrandingItemTypesEnum.LegacyReboot && commandlineWithoutExe.Contains(_hardCodedLegacyRebootMessage) && _userMessage != _hardCodedLegacyRebootMessage;
        }

        private bool ShouldReplaceLegacyRebootCaption(BrandingItemTypesEnum previewType)
        {
            return previewType == BrandingItemTypesEnum.LegacyReboot && !string.IsNullOrEmpty(_customCaption);
        }

        private bool ShouldReplaceLegacyRepairMessage(string commandlineWithoutExe, BrandingItemTypesEnum previewType)
        {
            return previewType == BrandingItemTypesEnum.LegacyRepair && commandlineWithoutExe.Contains(_hardCodedLegacyRepairMessage) && _userMessage != _hardCodedLegacyRepairMessage;
        }

        /// <summary>
        /// Reboot previews may get the message swapped and a /RebootDialogTitle argument appended.
        /// Repair previews may only get the message swapped.
        /// </summary>
        private string DoPreviewCustomization(string commandlineWithoutExe, BrandingItemTypesEnum previewType)
        {
            if (ShouldReplaceLegacyRebootMessage(commandlineWithoutExe, previewType))
            {
                commandlineWithoutExe = commandlineWithoutExe.Replace(_hardCodedLegacyRebootMessage, EscapeChars(_userMessage));
            }

            if (ShouldReplaceLegacyRebootCaption(previewType))
            {
                commandlineWithoutExe = commandlineWithoutExe + " /RebootDialogTitle=\"" + EscapeQuotesOnly(_customCaption) + "\"";
            }

            if (ShouldReplaceLegacyRepairMessage(commandlineWithoutExe, previewType))
            {
                commandlineWithoutExe = commandlineWithoutExe.Replace(_hardCodedLegacyRepairMessage, EscapeChars(_userMessage));
            }

            return commandlineWithoutExe;
        }

        private void RunPreview(string commandLine, BrandingItemTypesEnum previewType)
        {
            if (string.IsNullOrEmpty(commandLine))
            {
                RollingLog.Log("ERROR: commandline assigned is invalid, unable to preview");
                return;
            }

            string exe = "";
            string actualParams = "";
            // Each space-separated token ending in .exe, in any case, becomes the executable, and
            // the last one wins. All other tokens are rejoined, each followed by a space: "Pop.exe
            // /m=x /t=5" gives Pop.exe and "/m=x /t=5 ".
            string[] splitCommandLine = commandLine.Split(' ');

            foreach (string str in splitCommandLine)
            {
                if (str.ToLower().EndsWith(".exe"))
                {
                    exe = str;
                }
                else
                {
                    actualParams += str + " ";
                }
            }
            actualParams.Trim();

            actualParams = DoPreviewCustomization(actualParams, previewType);

            if (exe.Length == 0)
            {
                RollingLog.Log("ERROR: Exe is not specified in commandline, Unable to preview: {0}", commandLine);
                return;
            }

            // On a core the file is looked for in the database's logon path; elsewhere it is
            // looked for in an ldlogon folder beside the running assembly.
            string fullPath = Path.Combine(DBCache.db.LDLogonPath, exe);
            if (!DBCache.db.IsCore)
                fullPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"ldlogon\" + exe);

            // A missing file is skipped without a log entry. With UseShellExecute off, the file is
            // started directly as a process rather than through the shell.
            if (File.Exists(fullPath))
            {
                ProcessStartInfo pinfo = new ProcessStartInfo(fullPath, actualParams);
                pinfo.UseShellExecute = false;
                Process.Start(pinfo);
            }
        }
    }
}

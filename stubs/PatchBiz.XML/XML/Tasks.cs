// Stand-in for the patch business layer's task and package helpers: the download options a scan or repair task
// passes to the agent, the kinds of legacy task packages, software distribution packages' detection rules and
// validation, the rule actions agents report, and the XML escaping command arguments use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Text;

namespace CyviVia.ManagementSuite.PatchBiz
{
    public enum PolicyOSType
    {
        Windows,
        Mac
    }

    /// <summary>
    /// What a legacy task package runs on the device.
    /// </summary>
    public enum PolicyTaskType
    {
        Vulscan,
        CyviViaAV,
        CyviViaAVInstall,
        MacAVNewInstall
    }

    public static class XmlHelper
    {
        /// <summary>
        /// Text with the XML special characters escaped (&amp;, &lt;, &gt;, quotes).
        /// </summary>
        public static string EscapeText(string text)
        {
            return SecurityElement.Escape(text ?? "");
        }

        /// <summary>
        /// Text escaped by EscapeText as it was.
        /// </summary>
        public static string UnescapeText(string text)
        {
            return (text ?? "").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
        }
    }

    /// <summary>
    /// Where the agent may fetch a task's files from: a peer, the preferred server, the source itself.
    /// </summary>
    public class LddwndOptions
    {
        public bool AttemptPeer;
        public bool AttemptPreferredServer;
        public bool AllowSource;

        public LddwndOptions(bool attemptPeer, bool attemptPreferredServer, bool allowSource)
        {
            AttemptPeer = attemptPeer;
            AttemptPreferredServer = attemptPreferredServer;
            AllowSource = allowSource;
        }

        /// <summary>
        /// The options as the downloader's switches, every one with its value (the task pages read the keys back
        /// into a client policy's run information): peerdownload (from a peer only), nopeer, noredir (no preferred
        /// server), nosource.
        /// </summary>
        public string GetWindowsCommandline()
        {
            bool peerOnly = AttemptPeer && !AttemptPreferredServer && !AllowSource;
            return string.Format("/peerdownload={0} /nopeer={1} /noredir={2} /nosource={3}",
                peerOnly, !AttemptPeer, !AttemptPreferredServer, !AllowSource).ToLowerInvariant();
        }
    }
}

namespace CyviVia.ManagementSuite.PatchBiz.XML
{
    /// <summary>
    /// A software distribution package's detection: the files and registry values that show it is installed.
    /// </summary>
    public class SDDetectRule
    {
        public ArrayList Files = new ArrayList();
        public ArrayList RegKeys = new ArrayList();
    }

    /// <summary>
    /// A package's detection rule as the rule XML of its definition.
    /// </summary>
    public static class VulnerabilitySerializer
    {
        /// <summary>
        /// The rule's files (VA_FileXML), from the detection's files (VA_File or VA_FileXML).
        /// </summary>
        public static ArrayList GetPatchFileList(SDDetectRule rule)
        {
            ArrayList files = new ArrayList();
            foreach (object file in rule.Files)
                files.Add(file is VA_FileXML ? file : new VA_FileXML((VA_File)file));
            return files;
        }

        /// <summary>
        /// The rule's registry values (RegKeyXML); with uninstall set, only those the removal checks (CommandID "U").
        /// </summary>
        public static ArrayList GetRegKeys(ArrayList regKeys, bool uninstall)
        {
            ArrayList keys = new ArrayList();
            foreach (RegKeyXML key in regKeys)
                if (!uninstall || key.CommandID == "U")
                    keys.Add(key);
            return keys;
        }
    }

    /// <summary>
    /// Orders patches by their file name (the console's Patch nodes or the layer's patches).
    /// </summary>
    public class UniqueFilenameComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return string.Compare(Name(x), Name(y), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The patch's UniqueFilename (a field of the layer's patch, a property of the console's patch node).
        /// </summary>
        static string Name(object patch)
        {
            if (patch == null)
                return "";
            System.Reflection.PropertyInfo property = patch.GetType().GetProperty("UniqueFilename");
            if (property != null)
                return Convert.ToString(property.GetValue(patch, null));
            System.Reflection.FieldInfo field = patch.GetType().GetField("UniqueFilename");
            return field != null ? Convert.ToString(field.GetValue(patch)) : patch.ToString();
        }
    }

    /// <summary>
    /// A repair action an agent reports (a SOAP parameter of the core's vulnerability service): which definition and
    /// patch, what was done (ActionName, ActionCode), when, how it ended (Status, StatusText, Message), the definition type,
    /// the task and the user logged on.
    /// </summary>
    public class Action
    {
        public string Vul_ID;
        public string Patch;
        public string ActionName;
        public int Status;
        public string StatusText;
        public DateTime ActionDate;
        public int TaskID;
        public int ActionCode;
        public string Message;
        public int Type;
        public string CurrentUser;
    }
}

// Stand-in for the patch business layer's antivirus helpers: the infectable file types of the antivirus settings
// (a ';'-separated list of extensions) and the BIOS password an adaptive rule keeps (munged, not in clear text).
using System;
using System.Collections.Generic;
using System.Text;

namespace CyviVia.ManagementSuite.PatchBiz.AgentBehaviors
{
    public static class AVBehavior
    {
        /// <summary>
        /// The file types scanned when the settings name none of their own.
        /// </summary>
        public static readonly string[] LDDefaultExtensions =
        {
            "EXE", "COM", "DLL", "SYS", "DRV", "SCR", "CPL", "OCX", "BAT", "CMD", "VBS", "VBE", "JS", "JSE", "WSF", "WSH",
            "PS1", "HTA", "MSI", "MSP", "JAR", "LNK", "PIF", "INF", "REG", "DOC", "DOCX", "DOCM", "DOT", "XLS", "XLSX", "XLSM",
            "PPT", "PPTX", "PPTM", "RTF", "PDF", "HTM", "HTML", "ZIP", "RAR", "7Z", "CAB", "ISO",
        };

        /// <summary>
        /// The extensions as the settings keep them: trimmed, without a leading dot, each once, ';'-separated.
        /// </summary>
        public static string MakeExtensionString(string[] extensions)
        {
            List<string> kept = new List<string>();
            foreach (string extension in extensions ?? new string[0])
            {
                string text = (extension ?? "").Trim().TrimStart('.');
                if (text.Length > 0 && !kept.Exists(e => string.Equals(e, text, StringComparison.OrdinalIgnoreCase)))
                    kept.Add(text);
            }
            return string.Join(";", kept.ToArray());
        }
    }

    /// <summary>
    /// The BIOS password of an adaptive rule, kept munged in the rule (base 64 of the password's UTF-8 bytes mixed
    /// with a fixed key) so it is not stored as typed.
    /// </summary>
    public static class HPBIOSMunger
    {
        static readonly byte[] Key = Encoding.ASCII.GetBytes("CyviVia-HP-BIOS");

        public static string MungePassword(string password)
        {
            if (string.IsNullOrEmpty(password))
                return string.Empty;
            return Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(password)));
        }

        /// <summary>
        /// The password as typed; empty for none, and text that was never munged comes back as it is.
        /// </summary>
        public static string UnMungePassword(string munged)
        {
            if (string.IsNullOrEmpty(munged))
                return string.Empty;
            try
            {
                return Encoding.UTF8.GetString(Mix(Convert.FromBase64String(munged)));
            }
            catch (FormatException)
            {
                return munged;
            }
        }

        static byte[] Mix(byte[] bytes)
        {
            byte[] mixed = new byte[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
                mixed[i] = (byte)(bytes[i] ^ Key[i % Key.Length]);
            return mixed;
        }
    }
}

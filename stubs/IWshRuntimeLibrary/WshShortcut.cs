// Stand-in for the Windows Script Host shortcut object: keeps what is set on it and writes it as a Shell Link
// (.lnk, the binary format of MS-SHLLINK) on Save.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Callers hold their own embedded copy of the IWshShortcut interface, which COM binds by its interface ID. The
    /// shortcut is handed out as a proxy that casts to any interface with that ID and calls the member of the same
    /// name here.
    /// </summary>
    public class WshShortcut : RealProxy, IRemotingTypeInfo
    {
        static readonly Guid IID_IWshShortcut = new Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B");
        static readonly Guid CLSID_ShellLink = new Guid("00021401-0000-0000-C000-000000000046");

        const int HasLinkInfo = 0x2, HasName = 0x4, HasWorkingDir = 0x10, HasArguments = 0x20, IsUnicode = 0x80;

        public WshShortcut(string fullName)
            : base(typeof(MarshalByRefObject))
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }
        public string Arguments { get; set; }
        public string Description { get; set; }
        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }

        string IRemotingTypeInfo.TypeName
        {
            get { return GetType().FullName; }
            set { }
        }

        bool IRemotingTypeInfo.CanCastTo(Type fromType, object o)
        {
            return fromType.GUID == IID_IWshShortcut;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            try
            {
                object result = GetType().GetMethod(call.MethodName).Invoke(this, call.Args);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
        }

        /// <summary>
        /// Writes the link file at FullName, replacing any file there: the header, the target path as the local base
        /// path of a LinkInfo, then the description, working directory and arguments as Unicode StringData.
        /// </summary>
        public void Save()
        {
            int flags = IsUnicode
                | (string.IsNullOrEmpty(TargetPath) ? 0 : HasLinkInfo)
                | (string.IsNullOrEmpty(Description) ? 0 : HasName)
                | (string.IsNullOrEmpty(WorkingDirectory) ? 0 : HasWorkingDir)
                | (string.IsNullOrEmpty(Arguments) ? 0 : HasArguments);

            using (BinaryWriter w = new BinaryWriter(File.Create(FullName), Encoding.Unicode))
            {
                w.Write(0x4C);                      // HeaderSize
                w.Write(CLSID_ShellLink.ToByteArray());
                w.Write(flags);
                w.Write(0);                         // FileAttributes
                w.Write(0L); w.Write(0L); w.Write(0L); // CreationTime, AccessTime, WriteTime
                w.Write(0);                         // FileSize
                w.Write(0);                         // IconIndex
                w.Write(1);                         // ShowCommand: SW_SHOWNORMAL
                w.Write((short)0);                  // HotKey
                w.Write((short)0); w.Write(0); w.Write(0); // Reserved1-3

                if ((flags & HasLinkInfo) != 0)
                    WriteLinkInfo(w, TargetPath);

                foreach (string text in new[] { Description, WorkingDirectory, Arguments })
                {
                    if (string.IsNullOrEmpty(text))
                        continue;
                    w.Write((ushort)text.Length);
                    w.Write(text.ToCharArray());
                }

                w.Write(0);                         // TerminalBlock of the ExtraData
            }
        }

        /// <summary>
        /// A LinkInfo with a VolumeID (fixed drive, no label), the path as ANSI and as Unicode, and empty suffixes.
        /// </summary>
        static void WriteLinkInfo(BinaryWriter w, string path)
        {
            const int headerSize = 0x24, volumeIdSize = 0x11;
            byte[] ansi = Encoding.ASCII.GetBytes(path);
            byte[] unicode = Encoding.Unicode.GetBytes(path);

            int basePath = headerSize + volumeIdSize;
            int suffix = basePath + ansi.Length + 1;
            int basePathUnicode = suffix + 1;
            int suffixUnicode = basePathUnicode + unicode.Length + 2;

            w.Write(suffixUnicode + 2);            // LinkInfoSize
            w.Write(headerSize);
            w.Write(1);                            // LinkInfoFlags: VolumeIDAndLocalBasePath
            w.Write(headerSize);                   // VolumeIDOffset
            w.Write(basePath);
            w.Write(0);                            // CommonNetworkRelativeLinkOffset
            w.Write(suffix);
            w.Write(basePathUnicode);
            w.Write(suffixUnicode);

            w.Write(volumeIdSize);
            w.Write(3);                            // DriveType: DRIVE_FIXED
            w.Write(0);                            // DriveSerialNumber
            w.Write(0x10);                         // VolumeLabelOffset
            w.Write((byte)0);                      // empty label

            w.Write(ansi); w.Write((byte)0);
            w.Write((byte)0);                      // CommonPathSuffix
            w.Write(unicode); w.Write((short)0);
            w.Write((short)0);                     // CommonPathSuffixUnicode
        }
    }
}

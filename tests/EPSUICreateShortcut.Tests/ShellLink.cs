/*
 * Parses a .lnk file in the Shell Link binary layout. It asserts the header, skips the target ID
 * list, then reads the LinkInfo target path and the StringData strings in flag order. For the
 * target, LinkInfo's Unicode path fields are used when its header is large enough, otherwise the
 * ANSI ones.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace EPSUICreateShortcut.Tests
{
    /// <summary>
    /// Reads back what a Shell Link (.lnk) file points at: the target from its LinkInfo, and its StringData.
    /// </summary>
    class ShellLink
    {
        public string Target, Description, RelativePath, WorkingDirectory, Arguments;

        public static ShellLink Read(string file)
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(file), Encoding.Unicode))
            {
                Assert.Equal(0x4C, r.ReadInt32());
                Assert.Equal(new Guid("00021401-0000-0000-C000-000000000046"), new Guid(r.ReadBytes(16)));
                int flags = r.ReadInt32();
                // The header is 0x4C bytes, and 24 of them (size, class ID, flags) have been read,
                // so the rest is skipped.
                r.ReadBytes(0x4C - 24);

                ShellLink link = new ShellLink();
                if ((flags & 0x1) != 0)
                    r.ReadBytes(r.ReadUInt16());
                if ((flags & 0x2) != 0)
                {
                    int size = r.ReadInt32();
                    byte[] info = r.ReadBytes(size - 4);
                    // info starts after the 4-byte size field, so a LinkInfo offset of 16 is read
                    // from info[12], and string offsets likewise subtract 4.
                    int at(int offset) => BitConverter.ToInt32(info, offset - 4);
                    link.Target = at(4) >= 0x24
                        ? Unicode(info, at(28) - 4) + Unicode(info, at(32) - 4)
                        : Ansi(info, at(16) - 4) + Ansi(info, at(24) - 4);
                }
                // StringData entries follow one another, each a character count then UTF-16
                // characters, so they must be read in this flag order; an absent flag gives null.
                string next(int flag) => (flags & flag) == 0 ? null : new string(r.ReadChars(r.ReadUInt16()));
                link.Description = next(0x4);
                link.RelativePath = next(0x8);
                link.WorkingDirectory = next(0x10);
                link.Arguments = next(0x20);
                return link;
            }
        }

        static string Ansi(byte[] data, int start)
        {
            return Encoding.ASCII.GetString(data, start, Array.IndexOf(data, (byte)0, start) - start);
        }

        static string Unicode(byte[] data, int start)
        {
            int end = start;
            while (data[end] != 0 || data[end + 1] != 0)
                end += 2;
            return Encoding.Unicode.GetString(data, start, end - start);
        }
    }
}

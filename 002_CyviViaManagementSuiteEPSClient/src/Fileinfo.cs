/*
 * Reads a local catalogue of files from two files in Utils.MyPath: FILEINFO.FDB holds fixed-size
 * binary records, each with a 16-byte MD5 and a client-data word, and FILEINFO.IDX is text. In the
 * text file, a bracketed 32-hex-digit MD5 line is followed by a filename line and a date line.
 * Read takes a named system-wide mutex and loads every binary record with ReadDb. It then walks
 * the index, turning each header into bytes and attaching the client data of the first record
 * whose MD5 matches, or 0 when none does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace CyviVia.ManagementSuite.EPS.Client
{
    public class Fileinfo
    {
        public class FileinfoItem
        {
            public string filename = null;
            public string dateTime = null;
            public byte[] md5 = null;
            public uint clientData = 0;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal struct FILEINFO_DATA
        {
            public uint fi_size;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] fi_fullmd5;
            public uint fi_clientdata;
        };

        /// <summary>
        /// Returns the text after the '=' only when the line splits into exactly two parts, for
        /// example "name=a.exe" gives "a.exe". Null, a line without '=', and "name=a=b" all give
        /// "".
        /// </summary>
        static string GetValue(string s)
        {
            string result = "";
            if (s != null)
            {
                string[] splitted = s.Split(new String[] { "=" }, StringSplitOptions.None);
                if (splitted.Length == 2)
                {
                    result = splitted[1];
                }
            }
            return result;
        }

        static List<FILEINFO_DATA> ReadDb()
        {
            List<FILEINFO_DATA> list = new List<FILEINFO_DATA>();

            FileStream fs = new FileStream(Path.Combine(Utils.MyPath, "FILEINFO.FDB"), FileMode.Open, FileAccess.Read);

            // Each record is Marshal.SizeOf bytes, 4 + 16 + 4 = 24 here, and the loop stops at the
            // first read that returns less than a full record, so a trailing partial record is
            // dropped.
            byte[] buf = new byte[Marshal.SizeOf(typeof(FILEINFO_DATA))];

            while (fs.Read(buf, 0, buf.Length) == buf.Length)
            {
                // The buffer is pinned so PtrToStructure can copy from a fixed address, and it is
                // unpinned again after every record.
                GCHandle gch = GCHandle.Alloc(buf, GCHandleType.Pinned);
                FILEINFO_DATA fd = (FILEINFO_DATA)Marshal.PtrToStructure(gch.AddrOfPinnedObject(), typeof(FILEINFO_DATA));
                gch.Free();

                list.Add(fd);
            }

            fs.Close();

            return list;
        }

        /// <summary>
        /// Linear scan in file order, so with duplicate hashes the first record wins. Neither ref
        /// argument is modified.
        /// </summary>
        static uint GetClientData(ref List<FILEINFO_DATA> db, ref byte[] md5)
        {
            foreach (var item in db)
            {
                if (md5.SequenceEqual(item.fi_fullmd5))
                {
                    return item.fi_clientdata;
                }
            }

            return 0;
        }

        public static List<FileinfoItem> Read()
        {
            List<FileinfoItem> result = new List<FileinfoItem>();

            Mutex fileinfoMutex = new Mutex(false, "Global\\LDEPSFDB");
            fileinfoMutex.WaitOne();

            try
            {
                List<FILEINFO_DATA> db = ReadDb();

                StreamReader sr = File.OpenText(Path.Combine(Utils.MyPath, "FILEINFO.IDX"));
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (line.StartsWith("["))
                    {
                        // Drops the first and last characters, the brackets of a "[hex]" header.
                        String verifyMD5Str = line.Substring(1, line.Length - 2);

                        if (verifyMD5Str.Length == 32)
                        {
                            FileinfoItem fileinfoItem = new FileinfoItem();

                            fileinfoItem.md5 = new byte[16];
                            for (int i = 0; i < 16; i++)
                            {
                                // Each pair of hex digits becomes one byte. A non-hex pair throws,
                                // which ends the whole read in the catch below, and the items
                                // parsed so far are still returned.
                                fileinfoItem.md5[i] = Convert.ToByte(verifyMD5Str.Substring(i * 2, 2), 16);
                            }

                            // The two lines after a header are consumed as filename then date
                            // whatever they contain. At end of file ReadLine yields null and
                            // GetValue turns that into "".
                            fileinfoItem.filename = GetValue(sr.ReadLine());
                            fileinfoItem.dateTime = GetValue(sr.ReadLine());
                            fileinfoItem.clientData = GetClientData(ref db, ref fileinfoItem.md5);

                            result.Add(fileinfoItem);
                        }
                    }
                }
                sr.Close();
            }
            catch
            {
            }
            // The mutex is released after the try/catch, so it is given back whether reading
            // succeeded or threw.
            fileinfoMutex.ReleaseMutex();

            return result;
        }
    }
}

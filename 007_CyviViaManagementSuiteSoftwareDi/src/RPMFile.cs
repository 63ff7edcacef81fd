/*
 * Reads an RPM package header from a path or URL and collects the provides and requires entries as
 * parallel lists of names, compare flags and versions. ReadRPMHeader reads the fixed 96-byte
 * opening block, then repeatedly reads a 16-byte section preamble, its index entries and its data
 * store. Each index entry with a relevant tag goes to ParseHeaderStore, which appends the decoded
 * values to the list the tag selects. After the loop, MergeData zips the parallel lists by
 * position into RPMDependency objects for Provides and Requires. All lists are instance state, so
 * a second ReadRPMHeader call appends to the same lists.
 */
using System;
using System.Net;
using System.IO;
using System.Collections;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
    /// Responsible for containing RPM package data.  Allows for extraction of dependency
    /// and provides information.
	/// </summary>
	public class RPMFile
	{		
		private string _fileName = null;

		/// <summary>
		/// A collection of RPMDependency entries for the rpm's provides entry.  Only available after calling
		/// the ReadRPMHeader Method.
		/// </summary>
		public ArrayList Provides
		{
			get
			{
				// Stays empty until ReadRPMHeader has run MergeData, and each element is an
				// RPMDependency.
				return finalpro;
			}
		}

		/// <summary>
		/// A collection of RPMDependency entries for the rpm's requires entry.  Only available after calling
		///  the ReadRPMHeader Method.
		/// </summary>
		public ArrayList Requires
		{
			get
			{
				return finalreq;
			}
		}

		/// <summary>
		/// The requires sections and provides sections in an RPM package can
		/// contain version information, and comparitive flags for descriptions
		/// like (x equal to 2.0, or x equal or greater than 2.0, etc).
		/// Apparently, the requires version list and requires list can have
		/// items without versions.  For example:
		/// 
		/// version
		///  compare-flag
		///   name
		/// askme & x=2.0 & x>=3.0
		///  RPMLIB(Foo) & 0 & *
		///  RPMLIB(Bar) & EQUAL & 2.0
		///  RPMLIB(FooBar) & GT_OR_EQ & 3.0
		/// 
		/// 
		/// In this case, version 2.0 is matched with compare-flag for RPMLIB(Bar),
		/// while version 3.0 is matched with compare-flag for RPMLIB(FooBar), and
		/// version *  has no entry for RPMLIB(Foo).
		/// 
		/// To circumvent this, the RPMFile class parses the version string out
		/// along with the compare-flag by itself.  So, below, the array list is
		/// merged to create an array list of Dependencies, which keep the propper
		/// version->compare-flag association together.
		/// </summary>
		public ArrayList RequiresNames
		{
			get
			{
				return requires;
			}
		}

		/// <summary>
		/// See RequiresNames property
		/// </summary>
		public ArrayList ProvidesNames
		{
			get
			{
				return provides;
			}
		}

		/// <summary>
		/// Raw per-tag lists filled by ParseHeaderStore in file order. Entries at the same index in
		/// the name, token and version lists describe one dependency, which is how MergeData pairs
		/// them.
		/// </summary>
		private ArrayList requires = new ArrayList();
		private ArrayList provides = new ArrayList();
		private ArrayList requiresTokens = new ArrayList();
		private ArrayList requiresVersions = new ArrayList();
		/// <summary>
		/// Merged RPMDependency results returned by Requires and Provides.
		/// </summary>
		private ArrayList finalreq = new ArrayList();
		private ArrayList finalpro = new ArrayList();
		private ArrayList providesTokens = new ArrayList();
		private ArrayList providesVersions = new ArrayList();
		/// <summary>
		/// File position handed to each RPMHeaderSection. It starts as the byte count of the
		/// opening read and grows by every section preamble and index entry, but not by store
		/// bytes.
		/// </summary>
		private int _readPosition = 96; //main section is always 96 bytes

		/// <summary>
		/// New instance of RPMFile using the fully qualified path of the RPM.
		/// </summary>
		/// <param name="fileName"></param>
		public RPMFile(string fileName)
		{			
			_fileName = fileName;
		}

		/// <summary>
		/// Call this method to read in the header information of an RPM file.
		/// The file name used to instantiate this class is opened as a stream,
		/// so local paths, UNC paths and URLs can be read.
		/// </summary>
		public void ReadRPMHeader()
		{
			try
			{
				bool run = true;
				byte[] sig = new byte[16];
				byte[] idx = new byte[16];
				byte[] main = new byte[96];
				
				// The using blocks dispose the client and the stream even when an exception leaves
				// the loop.
				using (System.Net.WebClient client = new System.Net.WebClient())
				{
					using (Stream stream = client.OpenRead(_fileName))
					{
						// Only a zero-byte result, meaning an empty stream, skips parsing, and the
						// returned count becomes the starting position.
						_readPosition = stream.Read(main, 0, 96);

                        if (_readPosition > 0)
                        {
                            // Each pass handles one section. The loop ends on a short preamble
                            // read, a mismatched magic, negative counts, or a truncated index or
                            // store, so it stops at the first bytes that do not form a complete
                            // section.
                            while(run)
                            {
                                //Read in the header (signature) content information
                                int read = ReadFully(stream, sig, 16);
                                if (read < 16)
                                    break;

                                // Decodes the 16 preamble bytes; the current position is passed
                                // only for the section's offset bookkeeping.
                                RPMHeaderSection h = new RPMHeaderSection(sig, 16, 0, _readPosition);
                                _readPosition += read;
                                run = h.IsValid;

                                if (run == false)
                                    break;

                                // Treats a negative entry count or store length as the end of
                                // readable data.
                                if (h.NumIndexEntries < 0 || h.StoreLength < 0)
                                    break;

                                //Get all the index entries
                                int i = 0;
                                bool complete = true;
                                // Each index entry is a fixed 16 bytes, and a short read marks the
                                // data as truncated and ends parsing of the whole file.
                                for (i = 0; i < h.NumIndexEntries; i++)
                                {
                                    int idxRead = ReadFully(stream, idx, 16);
                                    _readPosition += idxRead;
                                    if (idxRead < 16)
                                    {
                                        complete = false;
                                        break;
                                    }
                                    h.IndexEntries.Add(new RPMIndexEntry(idx, 16, 0));
                                }

                                if (!complete)
                                    break;

                                //Get the rest of the section data
                                h.StoreData = ReadStore(stream, h.StoreLength);
                                // ReadStore returns fewer bytes than requested only when the
                                // stream ended. StoreLength is already rounded up to a multiple of
                                // 8, so a full read also consumes the bytes before the next
                                // preamble.
                                if (h.StoreData.Length < h.StoreLength)
                                    break;

                                foreach (RPMIndexEntry entry in h.IndexEntries)
                                {
                                    // Only the six tags routed by ParseHeaderStore are decoded,
                                    // and all other index entries are skipped.
                                    if ((entry.IndexTag >= 1047 && entry.IndexTag <= 1050) ||
                                        (entry.IndexTag == 1112 || entry.IndexTag == 1113))
                                    {
                                        //Get Provides and Requires
                                        ParseHeaderStore(entry, h);
                                    }
                                }
                            }
                        }
					}
				}

				// Runs even when the loop stopped early, so partially read sections are still
				// merged. An exception above skips this call and leaves Provides and Requires
				// unchanged.
				MergeData();
			}
			catch(Exception ex)
			{
                // Errors are written to the console and swallowed, so the caller sees no exception
                // and can only inspect the lists.
                Console.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// Loops because Stream.Read may return fewer bytes than asked, as network streams often
		/// do. The total returned is below count only at the end of the stream.
		/// </summary>
		private static int ReadFully(Stream stream, byte[] buffer, int count)
		{
			int total = 0;
			while (total < count)
			{
				int read = stream.Read(buffer, total, count - total);
				if (read <= 0)
					break;
				total += read;
			}
			return total;
		}

		/// <summary>
		/// Copies up to length bytes in chunks of at most 81920. A zero or negative length returns
		/// an empty array, and an early end of stream returns what was read.
		/// </summary>
		private static byte[] ReadStore(Stream stream, int length)
		{
			using (MemoryStream buffer = new MemoryStream())
			{
				byte[] chunk = new byte[81920];
				int remaining = length;
				while (remaining > 0)
				{
					int read = stream.Read(chunk, 0, Math.Min(chunk.Length, remaining));
					if (read <= 0)
						break;
					buffer.Write(chunk, 0, read);
					remaining -= read;
				}
				return buffer.ToArray();
			}
		}

		private void MergeData()
		{
			// Pairs by index, so the i-th name gets the i-th version and the i-th flag. The
			// version and flag lists must be at least as long as the name list, and the flags must
			// be ints, or the cast or indexer throws into ReadRPMHeader's catch.
			int i = 0;
			foreach(string s in requires)
			{
				finalreq.Add( new RPMDependency( (string)requiresVersions[i], (int)requiresTokens[i], s) );
				i++;
			}

			i = 0;
			foreach(string s in provides)
			{
				finalpro.Add( new RPMDependency( (string)providesVersions[i], (int)providesTokens[i], s) );
				i++;
			}
		}

		private void ParseHeaderStore(RPMIndexEntry entry, RPMHeaderSection header)
		{
			//Strings (char[])
			MemoryStream stream = new MemoryStream(header.StoreData, entry.IndexOffset, header.StoreLength - entry.IndexOffset);
			// Reads begin at the entry's offset within StoreData, with the end of the store as the
			// limit.
			BinaryReader reader = new BinaryReader(stream);
            int count = 0;

			if(entry.IndexType == 8)
			{
				//count the lengths of the names
				int inc = entry.IndexOffset;				

				// Walks the store byte by byte until IndexCount zero bytes have been seen, so inc
				// ends one past the last terminator. For example, offset 0 with the bytes
				// "ab\0c\0" and a count of 2 stops at inc 5.
				while(count < entry.IndexCount)
				{
					byte b = header.StoreData[inc];
					inc += 1;//read short from offset + 1
					if(b == 0)//end of string charry
					{
						count += 1;
					}					
				}

				// The length excludes the final terminator: 5 - 0 - 1 = 4 bytes, "ab\0c".
				byte[] bytes = new byte[inc - entry.IndexOffset - 1];
				bytes = reader.ReadBytes(inc - entry.IndexOffset - 1);
				
				string asByte = System.Text.Encoding.ASCII.GetString(bytes);
				// new Char() is the null character, so splitting restores the individual strings:
				// "ab\0c" gives "ab" and "c". Empty strings between adjacent terminators are kept,
				// so the number of parts equals IndexCount.
				string[] strings = asByte.Split(new Char());

				foreach(string s in strings)
				{
					// The tag chooses the target list, and this routing is the same in every type
					// branch.
					if(entry.IndexTag == 1049)
						requires.Add(s);
					else if(entry.IndexTag == 1047)
						provides.Add(s);
					else if(entry.IndexTag == 1048)
						requiresTokens.Add(s);
					else if(entry.IndexTag == 1050)
						requiresVersions.Add(s);
					else if(entry.IndexTag == 1112)
						providesTokens.Add(s);
					else if(entry.IndexTag == 1113)
						providesVersions.Add(s);					
				}
			}
			//Int32
			else if(entry.IndexType == 4)
			{
				while(count < entry.IndexCount)
				{
					// Reads a big-endian Int32 in host order and keeps only the low four bits, so
					// a stored 0x0C becomes 12 and 0x48 becomes 8.
					int value = IPAddress.NetworkToHostOrder(reader.ReadInt32()) & 15;//system is little endian

					if(entry.IndexTag == 1049)
						requires.Add(value);
					else if(entry.IndexTag == 1047)
						provides.Add(value);
					else if(entry.IndexTag == 1048)
						requiresTokens.Add(value);
					else if(entry.IndexTag == 1050)
						requiresVersions.Add(value);
					else if(entry.IndexTag == 1112)
						providesTokens.Add(value);
					else if(entry.IndexTag == 1113)
						providesVersions.Add(value);						

					count += 1;
				}

			}
			//byte
			else if(entry.IndexType == 1)
			{
				while(count < entry.IndexCount)
				{
					// Each byte is read as signed and converted to a char, so a byte above 127
					// makes Convert.ToChar throw OverflowException, which reaches ReadRPMHeader's
					// catch.
					char value = Convert.ToChar(reader.ReadSByte());
					if(entry.IndexTag == 1049)
						requires.Add(value);
					else if(entry.IndexTag == 1047)
						provides.Add(value);
					else if(entry.IndexTag == 1048)
						requiresTokens.Add(value);
					else if(entry.IndexTag == 1050)
						requiresVersions.Add(value);
					else if(entry.IndexTag == 1112)
						providesTokens.Add(value);
					else if(entry.IndexTag == 1113)
						providesVersions.Add(value);						

					count += 1;
				}
			}
			//sbyte
			else if(entry.IndexType == 2)
			{
				while(count < entry.IndexCount)
				{
					int value = IPAddress.NetworkToHostOrder(Convert.ToInt16(reader.ReadSByte())) & 15;
					if(entry.IndexTag == 1049)
						requires.Add(value);
					else if(entry.IndexTag == 1047)
						provides.Add(value);
					else if(entry.IndexTag == 1048)
						requiresTokens.Add(value);
					else if(entry.IndexTag == 1050)
						requiresVersions.Add(value);
					else if(entry.IndexTag == 1112)
						providesTokens.Add(value);
					else if(entry.IndexTag == 1113)
						providesVersions.Add(value);						

					count += 1;
				}
			}
			//int16
			else if(entry.IndexType == 3)
			{
				while(count < entry.IndexCount)
				{
					// Reads a big-endian Int16 in host order and keeps the low four bits, so the
					// bytes 00 0A give 10.
					int value = IPAddress.NetworkToHostOrder(reader.ReadInt16()) & 15;
					if(entry.IndexTag == 1049)
						requires.Add(value);
					else if(entry.IndexTag == 1047)
						provides.Add(value);
					else if(entry.IndexTag == 1048)
						requiresTokens.Add(value);
					else if(entry.IndexTag == 1050)
						requiresVersions.Add(value);
					else if(entry.IndexTag == 1112)
						providesTokens.Add(value);
					else if(entry.IndexTag == 1113)
						providesVersions.Add(value);						

					count += 1;
				}
			}
		}
	}
}

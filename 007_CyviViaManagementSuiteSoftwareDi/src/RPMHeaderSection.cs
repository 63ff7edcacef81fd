/*
 * Decodes the 16-byte preamble of one RPM header section: a three-byte magic check, a version
 * byte, a reserved word, the index entry count and the store length, with the multi-byte values
 * read big-endian. From these counts it derives the store offset and a total section size. It also
 * holds the index entries and store bytes that RPMFile reads afterwards and attaches.
 * GetDependencies and GetProvides search the attached entries for one tag each.
 */
using System;
using System.IO;
using System.Net;
using System.Collections;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	internal class RPMHeaderSection
	{
		private int _mainOffset;
		private int _length;
		private int _storeOffset;
		private bool _valid;
		private byte[] storeData;

		/// <summary>
		/// Length of Store Data within the RPM (includes all possible data, such as requires or provides)
		/// </summary>
		public int TotalHeaderLength
		{
			get
			{
				return totalHeaderSize;
			}
		}
		
		/// <summary>
		/// Number of Index Entries.
		/// </summary>
		public int NumIndexEntries
		{
			get
			{
				return num_index_entries;
			}
		}

		/// <summary>
		/// Offset where Store begins (after header and index entries).
		/// </summary>
		public int StoreOffset
		{
			get
			{
				return _storeOffset;
			}
		}

		/// <summary>
		/// Does the section start with the header magic bytes?
		/// </summary>
		public bool IsValid
		{
			get
			{
				return _valid;
			}
		}

		/// <summary>
		/// Length of store as specified in header.
		/// </summary>
		public int StoreLength
		{
			get
			{
				return header_bytes;
			}
		}

		/// <summary>
		/// Index Entries
		/// </summary>
		public ArrayList IndexEntries
		{
			get
			{
				return entries;
			}
			set
			{
				entries = value;
			}
		}

		/// <summary>
		/// Section Data
		/// </summary>
		public byte[] StoreData
		{
			get
			{
				return storeData;
			}
			set
			{
				storeData = value;
			}
		}

		private byte[] magic = new byte[3];
		private byte version;
		private int reserved;
		private int num_index_entries;
		private int header_bytes;			
		private ArrayList entries = new ArrayList();
		private int totalHeaderSize;

		/// <summary>
		/// Constructor for an RPMHeaderSection which containes the Header and Index sections of
		/// an RPM package. rawData is the entire rpm as a byte array.  Length is the length of the current
		/// section (total number of bytes), mainOffset is the current point in the rpm's stream
		/// that maintains the state of the file stream outside of this constructor, and realOffset is the
		/// total number of bytes read from the RPM file outside of this constructor.
		/// 
		/// Example, RPM is 10k.  Header section is 50 bytes long, and starts at byte 0.
		/// RPMHeaderSection(TenKRawData, 50, 0, 0).
		/// </summary>
		/// <param name="length"></param>
		public RPMHeaderSection(byte[] rawData, int length, int mainOffset, int realOffset )
		{
			// Stores realOffset, the caller's file position, while mainOffset only selects where
			// the 16 bytes start in rawData; RPMFile passes 0 because its buffer holds only this
			// preamble.
			_mainOffset = realOffset;
			_length = length;
			totalHeaderSize = length;
			
			// Exposes exactly length bytes of rawData from mainOffset, and a buffer shorter than
			// mainOffset plus length makes MemoryStream throw ArgumentException.
			MemoryStream stream = new MemoryStream(rawData, mainOffset, length);
			BinaryReader reader = new BinaryReader(stream);
			DecodePacket(reader, _mainOffset, rawData );

			stream.Close();
		}

		private void DecodePacket(BinaryReader packet, int continueOffset, byte[] rawData)
		{
			magic = packet.ReadBytes(3);//read in the magic bytes
			// Compares the three bytes with a fixed magic sequence. On a mismatch _valid stays
			// false, which ends RPMFile's section loop, but the remaining fields are still
			// decoded.
			if( magic[0] == (byte)142 && magic[1] == (byte)173 && magic[2] == (byte)232 )//if it contains the matching magics, we're good enough to continue
				_valid = true;

			version = packet.ReadByte();//version = 1 byte = 0
			reserved = IPAddress.NetworkToHostOrder(packet.ReadInt32());//reserved = 4 bytes = 32 i.e. 1-4 (4 is old system, where 2 was zero when originally created)
			num_index_entries = IPAddress.NetworkToHostOrder(packet.ReadInt32());//4 bytes = 128 i.e. 5-8
			header_bytes = IPAddress.NetworkToHostOrder(packet.ReadInt32());//4 bytes = 224 i.e. 9-12

			//Verify offset is proper
			Single dVal = ((Single)header_bytes / (Single)8) - (header_bytes / 8);//this number should always be zero
			// Rounds a store length that is not a multiple of 8 up to the next multiple. For 220,
			// 27.5 - 27 = 0.5 is above 0, so it becomes 28 * 8 = 224, while 224 stays as it is.
			// Negative lengths give a difference of zero or less and are left unchanged.
			if(dVal > 0)
				header_bytes = (header_bytes / 8 + 1) * 8;


			//set the new offset for the beginning of the header store bytes in the overall section (used to set totalbytes for header section)
			totalHeaderSize += header_bytes;
			// For example, a section starting at position 96 with 10 entries puts the store at 96
			// + 16 + 160 = 272.
			int newN = continueOffset + 16 + num_index_entries * 16;
			// TotalHeaderLength ends as 16, plus the padded store length, plus 16 per entry; for
			// example, 16 + 224 + 160 = 400.
			totalHeaderSize += (16 * num_index_entries);
			_storeOffset = newN;
		}

		/// <summary>
		/// Gets the Dependencies index entry from the collection of index entries and returns the
		/// IndexEntry object that references the Internal Dependencies of an RPM package
		/// </summary>
		/// <returns></returns>
		public RPMIndexEntry GetDependencies()
		{
			// Returns the first entry with tag 1049, the tag RPMFile stores in requires, or null
			// if there is none or no entries have been added yet.
			foreach(RPMIndexEntry ie in entries)
			{
				if(ie.IndexTag == 1049)
					return ie;
			}

			return null;
		}

		/// <summary>
		/// Gets the Provides index entry from the collection of index entries and returns the
		/// IndexEntry object that references the Internal Provides of an RPM package
		/// </summary>
		/// <returns></returns>
		public RPMIndexEntry GetProvides()
		{
			// Same search for tag 1047, which RPMFile routes to provides.
			foreach(RPMIndexEntry ie in entries)
			{
				if(ie.IndexTag == 1047)
					return ie;
			}

			return null;
		}
	}
}

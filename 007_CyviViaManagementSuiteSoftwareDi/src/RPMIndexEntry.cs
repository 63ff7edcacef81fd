/*
 * Decodes one 16-byte index entry of an RPM header section into four big-endian integers: tag,
 * type, offset into the store and item count. RPMFile reads each entry into its own 16-byte buffer
 * and constructs this with offset 0. It then uses the tag to choose entries and the type to choose
 * how ParseHeaderStore decodes the store bytes from IndexOffset.
 */
using System;
using System.IO;
using System.Net;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	internal class RPMIndexEntry
	{
		private int _mainOffset;
		private int _length;
		private int tag;
		private int type;
		private int offset;
		private int count;
	

		/// <summary>
		/// Type of index tag.  See Util class.
		/// </summary>
		public int IndexType
		{
			get
			{
				return type;
			}
		}

		/// <summary>
		/// The integer reference tag of this index entry.  See util class.
		/// </summary>
		public int IndexTag
		{
			get
			{
				return tag;
			}
		}

		/// <summary>
		/// Number bytes this data is offset from the index tag.
		/// </summary>
		public int IndexOffset
		{
			get
			{
				return offset;
			}
		}

		/// <summary>
		/// Number of data items referenced by this index entry.
		/// </summary>
		public int IndexCount
		{
			get
			{
				return count;
			}
		}

		/// <summary>
		/// Constructor for RPMIndexEntry.  Rawdata contains entire rpm file as a byte array.
		/// Length specifies the number of bytes in the current index entry (16 total).  MainOffset
		/// specifies the location in the main stream (passed in as byte[] in rawdata argument)
		/// where this index entry is located.
		/// </summary>
		/// <param name="rawData"></param>
		/// <param name="length"></param>
		public RPMIndexEntry(byte[] rawData, int length, int mainOffset)
		{
			_mainOffset = mainOffset;
			_length = length;
			
			// Exposes exactly length bytes, so fewer than 16 makes the fourth ReadInt32 throw
			// EndOfStreamException.
			MemoryStream stream = new MemoryStream(rawData, mainOffset, length);
			BinaryReader reader = new BinaryReader(stream);
			DecodePacket(reader);
			
			stream.Close();
		}

		private void DecodePacket(BinaryReader packet)
		{
			// ReadInt32 reads little-endian, so NetworkToHostOrder swaps the bytes on
			// little-endian hosts to give the big-endian file value. For example, the bytes 00 00
			// 04 19 give 1049.
			tag = IPAddress.NetworkToHostOrder(packet.ReadInt32());
			type = IPAddress.NetworkToHostOrder(packet.ReadInt32());
			offset = IPAddress.NetworkToHostOrder(packet.ReadInt32());
			count = IPAddress.NetworkToHostOrder(packet.ReadInt32());
		}
	}
}

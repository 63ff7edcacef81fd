/*
 * Reads values in sequence from a MemoryStream that is rewound to its start on construction, each
 * read advancing the shared position. Read counts are not checked, so bytes past the stream's end
 * are left as zeros.
 */
using System;
using System.IO;
using System.Text;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class MemoryStreamHelper
    {
		private MemoryStream _stream;

        public MemoryStreamHelper(MemoryStream stream)
        {
			_stream = stream;
			_stream.Position = 0;
        }

        public byte[] GetBytes()
        {
            // The array is sized to the whole stream, so after earlier reads only the remaining
            // bytes are filled and the rest stay zero.
            var bytes = new byte[_stream.Length];
            _stream.Read(bytes, 0, bytes.Length);
			
			return bytes;
        }

        public int GetInt()
        {
            var bytes = new byte[4];
            _stream.Read(bytes, 0, bytes.Length);
			
			// BitConverter uses the machine's byte order.
			return BitConverter.ToInt32(bytes, 0);
        }

        public string GetString(long length, bool isUtf8)
        {
            var bytes = new byte[length];
            _stream.Read(bytes, 0, bytes.Length);
			
			if (isUtf8)
            {
	            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
	        else
            {
	            return Encoding.ASCII.GetString(bytes, 0, bytes.Length);
            }
        }
    }
}

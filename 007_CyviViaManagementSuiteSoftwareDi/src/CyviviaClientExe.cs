/*
 * Decides whether an executable, read from a cloud location or a local path, carries a fixed
 * 14-byte bracketed marker within a window of its contents. IsCyviviaClientExe opens the stream,
 * and SearchForSectionHeader moves it to byte 94208 and reads up to 102400 more bytes in 1024-byte
 * blocks. SearchBlock tries every offset of each block, and SentinalMatched compares the marker
 * bytes at one offset. The marker array is built on first use and kept in the instance. Read
 * failures during the search are logged and count as no match, while other failures reach the
 * caller wrapped in CyviviaClientExeException.
 */
using System;
using System.IO;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	internal class CyviviaClientExe : Hasherizer
	{
		private const int _sentinalLength = 14;
		private byte[] _sentinal;

		protected bool SentinalMatched(byte[] buffer, int red, int offset)
		{
			// Built once per instance on first call, then reused by every later comparison.
			if (_sentinal == null)
			{
				_sentinal = new byte[_sentinalLength];
				_sentinal[0] = Convert.ToByte('[');
				_sentinal[1] = Convert.ToByte('L');
				_sentinal[2] = Convert.ToByte('D');
				_sentinal[3] = Convert.ToByte('M');
				_sentinal[4] = Convert.ToByte('S');
				_sentinal[5] = Convert.ToByte('C');
				_sentinal[6] = Convert.ToByte('L');
				_sentinal[7] = Convert.ToByte('I');
				_sentinal[8] = Convert.ToByte('E');
				_sentinal[9] = Convert.ToByte('N');
				_sentinal[10] = Convert.ToByte('T');
				_sentinal[11] = Convert.ToByte('P');
				_sentinal[12] = Convert.ToByte('E');
				_sentinal[13] = Convert.ToByte(']');
			}

			// Rejects offsets where the marker would not fit inside the bytes actually read in
			// this block, so the loop below never indexes buffer beyond the valid data.
			if (offset + _sentinalLength >= red)
				return false;

			for (int i = 0; i < _sentinalLength; i++)
			{
				if (_sentinal[i] != buffer[offset + i])
					return false;
			}

			return true;
		}

		protected bool SearchBlock(byte[] buffer, int red)
		{
			// Tries every start offset in the block; SentinalMatched does the range check, so
			// offsets near the end simply fail.
			for (int i = 0; i < red; i++)
			{
				if (SentinalMatched(buffer, red, i))
				{
					return true;
				}
			}

			return false;
		}

		protected bool SearchForSectionHeader(Stream reader)
		{
			byte[] buffer = new byte[1024];
			int lenToRead = 94208;
			int bytesRead;

			//To optimize performance, we start reading 94208 from the front
			if (reader.CanSeek)
			{
				// Seekable streams jump straight to the window start; other streams must be read
				// and discarded up to the same point below.
				reader.Seek(94208, SeekOrigin.Begin);
			}
			else
			{
				lenToRead = 94208;
				// With full 1024-byte reads this loop runs 92 times (92 × 1024 = 94208); shorter
				// reads take more passes, and reaching end of stream means the file ends before
				// the window starts.
				while (lenToRead > 0)
				{
					try
					{
						bytesRead = reader.Read(buffer, 0, 1024);
						if (0 == bytesRead)
						{
							return false;
						}
						lenToRead -= bytesRead;
					}
					catch (Exception e)
					{
						RollingLog.Log("Exception determining if EXE is Cyvivia client--searching for start offset: {0}", e.Message);
						return false;
					}
				}
			}

			//Then 102400 after this position
			lenToRead = 102400;
			// Scans roughly bytes 94208 to 196608 (94208 + 102400); lenToRead can go slightly
			// negative after an overshooting read, which just ends the loop.
			while (lenToRead > 0)
			{
				try
				{
					bytesRead = reader.Read(buffer, 0, 1024);
					if (0 == bytesRead)
					{
						return false;
					}
					lenToRead -= bytesRead;

					// Only bytesRead bytes are searched, so stale bytes left in the buffer from an
					// earlier, longer read are ignored.
					if (SearchBlock(buffer, bytesRead))
					{
						return true;
					}
				}
				catch (Exception e)
				{
					RollingLog.Log("Exception determining if EXE is Cyvivia client--searching content: {0}", e.Message);
					return false;
				}
			}

			return false;
		}

        /// <summary>
        /// Open the file and search for the CyviVia 'signature'
        /// </summary>
        /// <param name="fullPath">full path to file in question</param>
        /// <returns>true if the file has the cyvivia client</returns>
		public bool IsCyviviaClientExe(string fullPath)
		{
			bool isLDClient = false;
			try
			{
		        long fileLength = 0;
		        DateTime? LastModifiedDate = null;
                Stream imageStream;

                if (PathHelper.IsCloudPath(fullPath))
				{
		            string filePath = string.Empty;
		            ICloudPackageApi cloudApi = Package.GetCloudApiInstance(fullPath, ref filePath);

		            imageStream = cloudApi.GetFileReadStream(filePath, ref fileLength, ref LastModifiedDate);
				    // Cloud files shorter than the window start cannot contain the marker, so the
				    // stream is closed and false returned without searching.
				    if (fileLength < 94208)
				    {
						imageStream.Close();
						return false;
					}
                }
				else
				{
					string originalPath = fullPath;
					try
					{
						fullPath = RedirectPathIfNeeded(fullPath);

						imageStream = GetReader(fullPath);
					}
					catch (System.Net.WebException ex)
					{
						// When opening the redirected path fails with a web error, the original
						// path is tried once; a second failure falls to the outer catch.
						RollingLog.Log("Caught exception on GetReader with redirected path {0}, so trying original full path {1}... had exception: {2} ", fullPath, originalPath, ex);
						imageStream = GetReader(originalPath);
					}
			    }
			    if (SearchForSectionHeader(imageStream))
			    {
			        isLDClient = true;
			    }

			    imageStream.Close();
			}
			catch (Exception ex)
			{
				RollingLog.Log("ERROR: unable to determine if EXE is the cyvivia client {0}", fullPath);
				// Failures while opening the file surface as a CyviviaClientExeException wrapping
				// the cause, not as a false result.
				throw new CyviviaClientExeException(fullPath, ex);
			}

			return isLDClient;
		}
	}
}

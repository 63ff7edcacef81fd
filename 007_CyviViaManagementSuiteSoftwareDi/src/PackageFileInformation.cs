/*
 * Describes one package file as serializable public fields: path, hashes, size text, file time and
 * presigned URL. GetInstance fills only path and hash, so the other fields keep their initial
 * values. The parameterless constructor chains to the five-argument one with empty strings and
 * zero.
 */
using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	[Serializable]
	public class PackageFileInformation
	{
		public string filepath = "";
		public string hash = "";
        /// <summary>
        /// No constructor sets this field; it stays empty until it is assigned directly.
        /// </summary>
        public string sha256Hash = "";
		public long fileTime = 0;
		public string size = "";
		public string presignedUrl = "";
		
		public static PackageFileInformation GetInstance(string filepath, string hash) {
			return new PackageFileInformation(filepath, hash);
		}
		
		protected PackageFileInformation(string filepath, string hash) {
			this.filepath = filepath;
			this.hash = hash;
		}
		
		public PackageFileInformation(string filepath, string hash, string size, long fileTime, string presignedUrl) {
			this.filepath = filepath;
			this.hash = hash;
			this.size = size;
			this.fileTime = fileTime;
			this.presignedUrl = presignedUrl;
		}
		
		public PackageFileInformation() : this(String.Empty, String.Empty, String.Empty, 0, String.Empty){
		}
	}
}

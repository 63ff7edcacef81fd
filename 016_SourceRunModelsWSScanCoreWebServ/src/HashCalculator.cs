// Hashes of the core's files under its ldlogon share, which agents compare with their copies; kept until the file changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.WSVulnerabilityCore
{
	public enum HashType
	{
		PreferSHA256
	}

	/// <summary>
	/// A file, named as the agent named its folder, and its hash.
	/// </summary>
	public class NameAndHash
	{
		public string Name;
		public string Hash;
	}

	public static class HashCalculator
	{
		private class Entry
		{
			public DateTime LastWrite;
			public long Length;
			public string Hash;
		}

		private static readonly Dictionary<string, Entry> cache = new Dictionary<string, Entry>();

		public static void Clear()
		{
			lock (cache)
				cache.Clear();
		}

		/// <summary>
		/// The files the wildcard (a folder relative to ldlogon and a file pattern, such as vulscan\*.dll) names.
		/// </summary>
		public static List<NameAndHash> GetHashForWildcard(string wildcard)
		{
			return GetHashes(wildcard, SearchOption.TopDirectoryOnly);
		}

		/// <summary>
		/// The same, with the files of every sub-folder.
		/// </summary>
		public static List<NameAndHash> GetHashForWildcardRecursive(string wildcard)
		{
			return GetHashes(wildcard, SearchOption.AllDirectories);
		}

		/// <summary>
		/// The SHA-256 of the file (hex), null when there is no such file.
		/// </summary>
		public static string GetHashForSingleFile(string fileName, HashType type)
		{
			string path = FullPath(fileName);
			if (!File.Exists(path))
				return null;
			FileInfo info = new FileInfo(path);
			lock (cache)
			{
				Entry entry;
				if (cache.TryGetValue(path, out entry) && entry.LastWrite == info.LastWriteTimeUtc && entry.Length == info.Length)
					return entry.Hash;
			}
			string hash;
			using (SHA256 sha = SHA256.Create())
			using (FileStream stream = File.OpenRead(path))
				hash = BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", "");
			lock (cache)
				cache[path] = new Entry { LastWrite = info.LastWriteTimeUtc, Length = info.Length, Hash = hash };
			return hash;
		}

		private static List<NameAndHash> GetHashes(string wildcard, SearchOption option)
		{
			string agentFolder = wildcard.Contains("\\") || wildcard.Contains("/") ? wildcard.Substring(0, wildcard.LastIndexOfAny(new[] { '\\', '/' }) + 1) : "";
			string folder = FullPath(agentFolder);
			List<NameAndHash> list = new List<NameAndHash>();
			if (!Directory.Exists(folder))
				return list;
			foreach (string file in Directory.GetFiles(folder, wildcard.Substring(agentFolder.Length), option))
			{
				string name = agentFolder + file.Substring(folder.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '\\');
				list.Add(new NameAndHash { Name = name, Hash = GetHashForSingleFile(file, HashType.PreferSHA256) });
			}
			list.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
			return list;
		}

		/// <summary>
		/// The agent's Windows path (relative to ldlogon unless rooted) as a path on this machine.
		/// </summary>
		private static string FullPath(string fileName)
		{
			string path = fileName.Replace('\\', Path.DirectorySeparatorChar);
			return Path.IsPathRooted(path) ? path : Path.Combine(DB.LDLogonPath, path);
		}
	}
}

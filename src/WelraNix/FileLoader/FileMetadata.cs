/*
 * Describes one discovered file by its set and its absolute and relative paths. Adds extension
 * helpers that test the name, the extension, or the directory of the absolute path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValdaNo.Data;

namespace WelraNix.FileLoader
	{
	public struct FileMetadata
		{
		public string setId;
		public string absolutePath;
		public string relativePath;
		}

	public static class FileMetadataX
		{
		private static char sep => Path.DirectorySeparatorChar;
		private static readonly Dictionary<string, string> patternsCache = new();

		private static string GetCachedPattern(string subDir)
			{
			// Caches the separator-prefixed pattern for each subDir, so repeated checks do not
			// rebuild the string.
			return patternsCache.TryGetValue(subDir, out string result) ? result : patternsCache.ForceAdd(subDir, $"{sep}{subDir}");
			}
		
		
		/// <summary>
		/// The name is lower-cased invariantly, so "Data.JSON" yields "data".
		/// </summary>
		public static string Name(this FileMetadata file) => Path.GetFileNameWithoutExtension(file.absolutePath).ToLowerInvariant();
		
		/// <param name="extensions">List of authorized file extensions. No wildcard. Start with a dot. (ex: ".blueprint")</param>
		public static bool HasExt(this FileMetadata file, params string[] extensions) => extensions.Contains(Path.GetExtension(file.absolutePath));
		
		/// <summary>
		/// Only the directory part is tested, ignoring case. For example, ".../mods/x/Data/a.json"
		/// with subDir "data" contains "/data" and gives true. A null directory name gives false.
		/// </summary>
		public static bool IsUnder(this FileMetadata file, string subDir) => Path.GetDirectoryName(file.absolutePath)?.Contains(GetCachedPattern(subDir), StringComparison.OrdinalIgnoreCase) ?? false;
		}
	}

/*
 * Init must come first, because it clears all processors and sets, so AddProcessor calls follow
 * it. Bootstrap rebuilds the set list in sorter order, and Load then feeds every set of one
 * context through the processors. The Async variants yield a frame first, and LoadAsync yields
 * once per set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using UnityEngine;

namespace WelraNix.FileLoader
	{
	// Loads the sets a FileLibrary finds: each file of a set goes through the processors whose filter accepts it.
	// A set may describe itself in a "set.json" at its root ({"type": ..., "context": ...}); by default it is an
	// "internal" set whose context is its id.
	public static class FileLoader
		{
		public const string SET_FILE = "set.json";

		private static FileLibrary library;
		private static Comparison<SetMetadata> sorter;
		private static readonly List<(Func<SetMetadata, FileMetadata, bool> filter, Func<SetMetadata, FileMetadata, bool> processor)> processors = new();
		private static readonly List<SetMetadata> sets = new();

		public static void Init(FileLibrary library, Comparison<SetMetadata> sorter)
			{
			FileLoader.library = library;
			FileLoader.sorter = sorter;
			processors.Clear();
			sets.Clear();
			}

		public static void AddProcessor(Func<SetMetadata, FileMetadata, bool> filter, Func<SetMetadata, FileMetadata, bool> processor)
			{
			processors.Add((filter, processor));
			}

		public static bool Bootstrap()
			{
			sets.Clear();
			if (!library.Scan()) return false;
			foreach (string id in library.GetSetIds())
				{
				// When desc has no absolutePath, the set gets an empty node, so its type falls
				// back to "internal" and its context to its id.
				FileMetadata desc = library.GetSetFiles(id).FirstOrDefault(f => f.relativePath == SET_FILE);
				JsonNode node = desc.absolutePath == null ? new JsonNode() : JsonParser.Parse(System.IO.File.ReadAllText(desc.absolutePath), id);
				sets.Add(new SetMetadata { id = id, type = node.Get("type", "internal"), context = node.Get("context", id) });
				}
			sets.Sort(sorter);
			return true;
			}

		public static async Awaitable<bool> BootstrapAsync()
			{
			await Awaitable.NextFrameAsync();
			return Bootstrap();
			}

		public static bool Load(string context)
			{
			bool result = true;
			foreach (SetMetadata set in sets.Where(s => s.context == context))
				result &= LoadSet(set);
			return result;
			}

		public static async Awaitable<bool> LoadAsync(string context)
			{
			bool result = true;
			foreach (SetMetadata set in sets.Where(s => s.context == context).ToList())
				{
				await Awaitable.NextFrameAsync();
				result &= LoadSet(set);
				}
			return result;
			}

		private static bool LoadSet(SetMetadata set)
			{
			Debug.Log($"[DATA] Loading set {set.id} ({set.type}, {set.context})");
			bool result = true;
			// Files go in ordinal path order, so the load order doesn't depend on culture. One
			// file may pass through several processors, and each failure is logged and counted
			// without stopping the rest.
			foreach (FileMetadata file in library.GetSetFiles(set.id).Where(f => f.relativePath != SET_FILE).OrderBy(f => f.relativePath, StringComparer.Ordinal))
				foreach (var (filter, processor) in processors)
					if (filter(set, file) && !processor(set, file))
						{
						Debug.LogWarning($"[DATA] Could not load {file.relativePath} from set {set.id}");
						result = false;
						}
			return result;
			}
		}
	}

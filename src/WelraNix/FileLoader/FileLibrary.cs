/*
 * Gathers files from an ordered list of sources and groups them by set id. Scan first clears the
 * previous result. Each source then fills a shared buffer, and every entry is appended to a pooled
 * list for its set. The ids list records sets in the order they were first seen. The pooled lists
 * belong to the library until Clear returns them to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Pool;

namespace WelraNix.FileLoader
	{
	[CreateAssetMenu(menuName = "WelraNix/External Data/File Library", fileName = "FileLibrary")]
	public class FileLibrary : ScriptableObject
		{
		public List<FileSourceBase> sources;
		
		[ContextMenu("Run Test Scan")]
		private void ScanTest()
			{
			bool result = Scan();
			Debug.Log($"Test Scan for {name}: {(result ? $"Success, {ids.Count} set(s) found.": $"Failure.")}");
			}

		public bool Scan()
			{
			Clear();
			foreach (FileSourceBase source in sources)
				{
				buffer.Clear();
				// A failing source stops the scan at once, so sets found by earlier sources remain
				// in place.
				if(!source.Scan(buffer))
					{
					return false;
					}
				
				foreach (FileMetadata item in buffer)
					{
					// The first file of a set creates its id entry and its pooled list. Later
					// files of that set only append.
					if(!ids.Contains(item.setId))
						{
						ids.Add(item.setId);
						files.Add(item.setId, CollectionPool<List<FileMetadata>, FileMetadata>.Get());
						}
					files[item.setId].Add(item);
					}
				}
			return true;
			}

		public void Clear()
			{
			foreach (List<FileMetadata> item in files.Values)
				{
				// Lists go back to the pool before the dictionary forgets them.
				CollectionPool<List<FileMetadata>, FileMetadata>.Release(item);
				}
			ids.Clear();
			files.Clear();
			}

		public IReadOnlyList<string> GetSetIds() => ids;

		public IReadOnlyList<FileMetadata> GetSetFiles(string id)
			{
			return !files.TryGetValue(id, out List<FileMetadata> result) ? null : result;
			}
		
		private readonly List<string> ids = new();
		private readonly Dictionary<string, List<FileMetadata>> files = new();
		private readonly List<FileMetadata> buffer = new();
		}
	}

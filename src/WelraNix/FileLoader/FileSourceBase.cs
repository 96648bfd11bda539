/*
 * Base for assets that list files into a caller-supplied list and report success. The ListAllFiles
 * helper walks a folder tree. For each file it passes the absolute path and the path relative to
 * the walk's root to a callback. The helper skips Unity ".meta" files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Pool;

namespace WelraNix.FileLoader
	{
	public abstract class FileSourceBase : ScriptableObject
		{
		public abstract bool Scan(List<FileMetadata> result);
		
		[ContextMenu("Run Test Scan")]
		protected void ScanTest()
			{
			// The temporary list is borrowed from the pool and released after the count is logged.
			List<FileMetadata> results = CollectionPool<List<FileMetadata>, FileMetadata>.Get();
			bool result = Scan(results);
			Debug.Log($"Test Scan for {name}: {(result ? $"Success, {results.Count} file(s) found.": $"Failure.")}");
			CollectionPool<List<FileMetadata>, FileMetadata>.Release(results);
			}

		protected static string GetInstallDir() => AppDomain.CurrentDomain.BaseDirectory;
		
		protected static bool ListAllFiles(string basePath, Action<string, string> onFileFound)
			{
			List<string> workQueue = CollectionPool<List<string>, string>.Get();
			workQueue.Add(basePath);
			// The work list is used as a stack: taking from the end makes the walk depth-first,
			// and files in a folder are reported before its subfolders.
			while (workQueue.Count > 0)
				{
				string item = workQueue[^1];
				workQueue.RemoveAt(workQueue.Count - 1);

				foreach (string file in Directory.GetFiles(item))
					{
					if (Path.GetExtension(file) == ".meta") continue;
					onFileFound(file, Path.GetRelativePath(basePath, file));
					}
				workQueue.AddRange(Directory.GetDirectories(item));
				}
			CollectionPool<List<string>, string>.Release(workQueue);
			// Returns true whenever the walk completes.
			return true;
			}
		}
	}

/*
 * Lists every file under one folder in the install directory as a single set with a fixed setId.
 * An optional regex filter is applied to each file's relative path.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ValdaNo;
using UnityEngine;

namespace WelraNix.FileLoader
	{
	[CreateAssetMenu(menuName = "WelraNix/External Data/Packaged Files Source", fileName = "PackagedFileSource")]
	public class PackagedFileSource : FileSourceBase
		{
		public string setId;
		public string relativePath;
		public string includePattern = "";

		private Regex regex;

		

		public override bool Scan(List<FileMetadata> results)
			{
			// Unlike the local mods source, this source does not create the folder first.
			string basePath = Path.Combine(GetInstallDir(), relativePath);

			if (includePattern.IsFilled()) regex = new Regex(includePattern);

			return ListAllFiles(basePath, (absolute, relative) => Filter(absolute, relative, results));
			}

		private void Filter(string absolute, string relative, List<FileMetadata> results)
			{
			// The relative path is relative to basePath, so the pattern never sees the install
			// directory.
			if(regex != null && !regex.IsMatch(relative)) return;
			
			results.Add(new FileMetadata
				{
				setId = setId, 
				absolutePath = absolute, 
				relativePath = relative
				});
			}
		}
	}

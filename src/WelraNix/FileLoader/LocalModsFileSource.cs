/*
 * Treats each immediate subfolder of a mods folder under the install directory as one set, named
 * after the subfolder. Every file inside that subfolder, at any depth, is added under that set. If
 * includePattern is filled, only files whose relative path matches the regex are kept.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ValdaNo;
using UnityEngine;

namespace WelraNix.FileLoader
	{
	[CreateAssetMenu(menuName = "WelraNix/External Data/Local Mods Files Source", fileName = "LocalModsFileSource")]
	public class LocalModsFileSource : FileSourceBase
		{
		public string relativePath;
		public string includePattern = "";

		private Regex regex;

		public override bool Scan(List<FileMetadata> results)
			{
			string modsFolder = Path.Combine(GetInstallDir(), relativePath);
			// Creates the folder if it is missing, so GetDirectories has a folder to list on a
			// fresh install.
			Directory.CreateDirectory(modsFolder);
			
			if(includePattern.IsFilled()) regex = new Regex(includePattern);
			
			bool result = true;
			foreach (string directory in Directory.GetDirectories(modsFolder))
				{
				string setId = Path.GetFileName(directory);
				Debug.Log($"[DATA] Scanning mod {setId}");
				// The &= keeps the overall result while still scanning every remaining mod.
				result &= ListAllFiles(directory, (absolute, relative) => Filter(setId, absolute, relative, results));
				}
			return result;
			}

		private void Filter(string setId, string absolute, string relative, List<FileMetadata> results)
			{
			// The pattern is tested against the path relative to the mod's own folder, not the
			// mods folder.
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

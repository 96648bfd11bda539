// Stand-in for Steamworks.NET and Heathen's Steamworks Integration: settings/initialisation, achievements kept in memory, remote storage in a local folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUtils
    {
        public static string GetSteamUILanguage()
        {
            var culture = CultureInfo.CurrentUICulture;
            if (culture.TwoLetterISOLanguageName == "iv")
                return "english";
            return (culture.IsNeutralCulture ? culture : culture.Parent).EnglishName.ToLowerInvariant();
        }
    }
}

namespace HeathenEngineering.SteamworksIntegration
{
    public class SteamSettings : ScriptableObject
    {
        public List<AchievementData> achievements = new List<AchievementData>();

        public static bool HasInitializationError { get; private set; }

        public static string InitializationErrorMessage { get; private set; }

        public void Initialize()
        {
            try
            {
                Directory.CreateDirectory(API.RemoteStorage.Client.Folder);
                HasInitializationError = false;
                InitializationErrorMessage = null;
            }
            catch (IOException e)
            {
                HasInitializationError = true;
                InitializationErrorMessage = e.Message;
            }
        }
    }

    public class AchievementData
    {
        public string apiName;

        public bool IsAchieved
        {
            set => API.StatsAndAchievements.Client.SetAchievement(apiName, value);
        }

        public void Store() => API.StatsAndAchievements.Client.StoreStats();

        public static explicit operator AchievementData(string apiName) => new AchievementData { apiName = apiName };
    }

    public struct RemoteStorageFile
    {
        public string name;
    }

    public static class API
    {
        public static class StatsAndAchievements
        {
            public static class Client
            {
                static readonly HashSet<string> achieved = new HashSet<string>();
                static readonly HashSet<string> stored = new HashSet<string>();

                public static void SetAchievement(string apiName, bool value)
                {
                    if (value)
                        achieved.Add(apiName);
                    else
                        achieved.Remove(apiName);
                }

                public static void StoreStats()
                {
                    stored.Clear();
                    stored.UnionWith(achieved);
                }
            }
        }

        public static class RemoteStorage
        {
            public static class Client
            {
                public static string Folder => Path.Combine(Application.persistentDataPath, "steam_remote");

                public static bool IsEnabledForAccount => true;

                public static bool IsEnabledForApp => true;

                public static RemoteStorageFile[] GetFiles()
                {
                    if (!Directory.Exists(Folder))
                        return new RemoteStorageFile[0];
                    return Directory.EnumerateFiles(Folder, "*", SearchOption.AllDirectories)
                        .Select(p => new RemoteStorageFile { name = Path.GetRelativePath(Folder, p).Replace('\\', '/') })
                        .ToArray();
                }

                public static void FileWrite(string file, string data, Encoding encoding)
                {
                    var path = Path.Combine(Folder, file);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, encoding.GetBytes(data));
                }

                public static string FileReadString(string file, Encoding encoding)
                {
                    var path = Path.Combine(Folder, file);
                    return File.Exists(path) ? encoding.GetString(File.ReadAllBytes(path)) : null;
                }

                public static void FileDelete(string file) => File.Delete(Path.Combine(Folder, file));
            }
        }
    }
}

// Stand-in for Steamworks.NET and Heathen's Steamworks Integration: settings/initialisation, achievements stored in a local file
// (the settings list the achievements that the store knows), remote storage in a local folder.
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
        /// <summary>
        /// Uses the system UI culture's lower-case English name, not the Steam client's language;
        /// the invariant culture gives english.
        /// </summary>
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
        public List<AchievementData> achievements => API.StatsAndAchievements.Client.Names().Select(n => (AchievementData)n).ToList();

        public static bool HasInitializationError { get; private set; }

        public static string InitializationErrorMessage { get; private set; }

        /// <summary>
        /// Only creates the local storage folder; no Steam client is started, and only an
        /// IOException sets the initialization error.
        /// </summary>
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
            get => API.StatsAndAchievements.Client.GetAchievement(apiName);
            set => API.StatsAndAchievements.Client.SetAchievement(apiName, value);
        }

        /// <summary>
        /// Writes the file at once; Steam uploads stored stats to its servers instead.
        /// </summary>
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
                // One line an achievement the store knows: its name, then 1 when achieved or 0.
                static string File => Path.Combine(Application.persistentDataPath, "steam_achievements.txt");

                static Dictionary<string, bool> achieved;

                static Dictionary<string, bool> Achieved => achieved ??= System.IO.File.Exists(File)
                    ? System.IO.File.ReadAllLines(File).Select(l => l.Split(' ')).ToDictionary(w => w[0], w => w[1] == "1")
                    : new Dictionary<string, bool>();

                public static IEnumerable<string> Names() => Achieved.Keys;

                public static bool GetAchievement(string apiName) => Achieved.TryGetValue(apiName, out var value) && value;

                /// <summary>
                /// Any name is added, where Steam rejects names the app does not define.
                /// </summary>
                public static void SetAchievement(string apiName, bool value) => Achieved[apiName] = value;

                public static void StoreStats() =>
                    System.IO.File.WriteAllLines(File, Achieved.Select(p => p.Key + " " + (p.Value ? "1" : "0")));
            }
        }

        public static class RemoteStorage
        {
            public static class Client
            {
                public static string Folder => Path.Combine(Application.persistentDataPath, "steam_remote");

                /// <summary>
                /// Fixed true; Steam reports the account's cloud setting.
                /// </summary>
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

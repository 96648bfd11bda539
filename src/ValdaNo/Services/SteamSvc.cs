/*
 * Wraps the Steamworks integration through a singleton set in Awake: Start initializes Steam and
 * records whether it is running, and the methods expose achievements, cloud file listing, reading,
 * writing and deleting, and the Steam UI language. Callers can check isRunning before relying on
 * these Steam calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HeathenEngineering.SteamworksIntegration;
using API = HeathenEngineering.SteamworksIntegration.API;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.Services
{
    public class SteamSvc : MonoBehaviour
    {
        public SteamSettings settings;

        public static SteamSvc I { get; private set; }

        public bool isRunning { get; private set; }

        /// <summary>
        /// Editor context-menu action that marks every configured achievement as not achieved and
        /// stores it.
        /// </summary>
        [ContextMenu("Reset Achievements")]
        public void ResetAchievements()
        {
            foreach (var a in settings.achievements)
            {
                a.IsAchieved = false;
                a.Store();
            }
            Debug.Log("Steam achievements reset");
        }

        void Awake() => I = this;

        void Start()
        {
            settings.Initialize();
            // isRunning mirrors the initialization result; the diagnostic logs below run only when
            // it is true.
            isRunning = !SteamSettings.HasInitializationError;
            if (SteamSettings.HasInitializationError)
            {
                Debug.LogError("Steam API: Failed to initialize (" + SteamSettings.InitializationErrorMessage + ")");
            }
            else
            {
                Debug.Log("Steam API: successfully initialized");
            }

            if (isRunning)
                Debug.Log("Steam cloud saves: account=" + API.RemoteStorage.Client.IsEnabledForAccount + ", app=" + API.RemoteStorage.Client.IsEnabledForApp);
            if (isRunning)
                Debug.Log("Steam achievements: " + string.Join(", ", settings.achievements.Where(a => a.IsAchieved).Select(a => a.apiName)));
        }

        /// <summary>
        /// Save files are grouped by a slot number followed by a dash, so slot 2 matches "2-auto"
        /// but not "12-auto".
        /// </summary>
        public IEnumerable<string> ListSaveFiles(int slotId)
        {
            return API.RemoteStorage.Client
                .GetFiles()
                .Select(r => r.name)
                .Where(n => n.StartsWith(slotId + "-"));
        }

        public void UnlockAchievement(string id)
        {
            // The id string is converted to achievement data by the integration's cast, then
            // marked achieved and stored.
            var achievement = (AchievementData)id;
            achievement.IsAchieved = true;
            achievement.Store();
            Debug.Log("Steam achievement stored: " + id);
        }

        /// <summary>
        /// Cloud text is written and read as UTF-8, so both directions use the same encoding.
        /// </summary>
        public void CloudWrite(string file, string data) => API.RemoteStorage.Client.FileWrite(file, data, Encoding.UTF8);

        public string CloudRead(string file) => API.RemoteStorage.Client.FileReadString(file, Encoding.UTF8);

        public void CloudDelete(string file) => API.RemoteStorage.Client.FileDelete(file);

        public string GetUiLanguage() => Steamworks.SteamUtils.GetSteamUILanguage();
    }
}

/*
 * Persists player preferences in Unity PlayerPrefs and copies them into the live video, audio,
 * language, data-collection and game objects. Each group has a Load method and a Save method. Load
 * reads keys and pushes the values into their owners. Save reads the owners back into the keys, so
 * values changed at runtime stay unsaved until a Save call. All keys share the "Settings." prefix,
 * with "Video." and "Audio." sub-prefixes. InitializeDefaults sets a first batch of values and
 * saves audio and video, which also writes the key isNewInstall checks.
 */
using ValdaNo.Data;
using ValdaNo.Messaging;
using ValdaNo.Audio;
using UnityEngine;
using QFSW.QC;
using ValdaNo.Localization;
using static ValdaNo.Data.DB;

namespace ValdaNo.Services
{

    public class PlayerSettingsSvc : MonoBehaviour
    {
        public static PlayerSettingsSvc I { get; private set; }

        private const string GLOBAL_PREFIX = "Settings.";
        private const string VIDEO = GLOBAL_PREFIX + "Video.";
        private const string AUDIO = GLOBAL_PREFIX + "Audio.";

        public const string LOGS = "logs";

        /// <summary>
        /// Evaluated on every access, so it always returns the current DB.settings node.
        /// </summary>
        private static JsonNode root => DB.settings;

        public JsonNode logs => root[LOGS];

        private void Awake() => I = this;

        /// <summary>
        /// Stays true until SaveVideo has written the "Settings.Video.Mode" key, which
        /// InitializeDefaults does through its SaveVideo call.
        /// </summary>
        public bool isNewInstall => !PlayerPrefs.HasKey(VIDEO + "Mode");

        /// <summary>
        /// Initialize settings with some reasonable defaults.
        /// </summary>
        public void InitializeDefaults()
        {
            // The language is written straight to PlayerPrefs; LocSvc only picks it up when
            // LoadMisc runs.
            PlayerPrefs.SetString(GLOBAL_PREFIX + "Language", "en");
            GameVideoSettings.vSync = false;
            GameVideoSettings.frameRate = 60;
            
            GameAudioSettings.I.SetVolume(MixerGroup.Master, 0.75f);
            GameAudioSettings.I.SetVolume(MixerGroup.Music, 0.5f);
            GameAudioSettings.I.SetVolume(MixerGroup.Interface, 1.0f);
            GameAudioSettings.I.SetVolume(MixerGroup.Ambient, 1.0f);

            // Mode and resolution are not set here, so SaveVideo stores whatever GameVideoSettings
            // holds at this point.
            SaveAudio();
            SaveVideo();
        }

        /// <summary>
        /// Initialize video settings from PlayerPrefs
        /// </summary>
        public void LoadVideo()
        {
            // Each read falls back to its literal default when the key is absent; a missing
            // resolution key hands "1920x1080" to StrToRes.
            GameVideoSettings.fullScreenMode = GameVideoSettings.StrToMode(PlayerPrefs.GetString(VIDEO + "Mode", "FullScreenWindow"));
            GameVideoSettings.resolution = GameVideoSettings.StrToRes(PlayerPrefs.GetString(VIDEO + "Resolution", "1920x1080"));
            GameVideoSettings.vSync = PlayerPrefs.GetInt(VIDEO + "VSync", 0) != 0;
            GameVideoSettings.frameRate = PlayerPrefs.GetInt(VIDEO + "FrameRate", 60);
        }

        public void SaveVideo()
        {
            PlayerPrefs.SetString(VIDEO + "Mode", GameVideoSettings.fullScreenMode.ToString());
            // Resolution is stored as width, "x", height text, e.g. "1920x1080", the form
            // LoadVideo passes back to StrToRes.
            PlayerPrefs.SetString(VIDEO + "Resolution", GameVideoSettings.resolution.x + "x" + GameVideoSettings.resolution.y);
            PlayerPrefs.SetInt(VIDEO + "VSync", GameVideoSettings.vSync ? 1 : 0);
            PlayerPrefs.SetInt(VIDEO + "FrameRate", GameVideoSettings.frameRate);
        }

        /// <summary>
        /// Initialize audio settings from PlayerPrefs
        /// </summary>
        public void LoadAudio()
        {
            // Missing volume keys default to full volume 1.0, not the lower values
            // InitializeDefaults writes.
            GameAudioSettings.I.SetVolume(MixerGroup.Master, PlayerPrefs.GetFloat(AUDIO + "Master", 1.0f));
            GameAudioSettings.I.SetVolume(MixerGroup.Music, PlayerPrefs.GetFloat(AUDIO + "Music", 1.0f));
            GameAudioSettings.I.SetVolume(MixerGroup.Interface, PlayerPrefs.GetFloat(AUDIO + "Interface", 1.0f));
            GameAudioSettings.I.SetVolume(MixerGroup.Ambient, PlayerPrefs.GetFloat(AUDIO + "Ambient", 1.0f));
        }

        /// <summary>
        /// Save audio settings to PlayerPrefs
        /// </summary>
        public void SaveAudio()
        {
            PlayerPrefs.SetFloat(AUDIO + "Master", GameAudioSettings.I.GetVolume(MixerGroup.Master));
            PlayerPrefs.SetFloat(AUDIO + "Music", GameAudioSettings.I.GetVolume(MixerGroup.Music));
            PlayerPrefs.SetFloat(AUDIO + "Interface", GameAudioSettings.I.GetVolume(MixerGroup.Interface));
            PlayerPrefs.SetFloat(AUDIO + "Ambient", GameAudioSettings.I.GetVolume(MixerGroup.Ambient));
        }

        /// <summary>
        /// Initialize misc settings from PlayerPrefs
        /// </summary>
        public void LoadMisc()
        {
            LocSvc.I.currentCode = PlayerPrefs.GetString(GLOBAL_PREFIX + "Language", LocSvc.GetDefaultLanguage());
            // The stored int is cast straight to the enum; a missing key gives the member whose
            // value is 0.
            DataCollectionSvc.I.consent = (DataCollectionSvc.Consent)PlayerPrefs.GetInt(GLOBAL_PREFIX + "DataCollection", 0);

            // The fallback industry comes from the "default-industry" entry of the settings JSON.
            Game.defaultIndustry = PlayerPrefs.GetString(GLOBAL_PREFIX + "DefaultIndustry", (string)settings["default-industry"]);
        }

        public void SaveMisc()
        {
            PlayerPrefs.SetString(GLOBAL_PREFIX + "Language", LocSvc.I.currentCode);
            PlayerPrefs.SetInt(GLOBAL_PREFIX + "DataCollection", (int)DataCollectionSvc.I.consent);
            PlayerPrefs.SetString(GLOBAL_PREFIX + "DefaultIndustry", Game.defaultIndustry);
        }

    }
}

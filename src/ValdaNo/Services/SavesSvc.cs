/*
 * Saves and loads the game in numbered slots, each stored as three JSON files named slot-Time,
 * slot-Studio and slot-World. File operations go to the Steam cloud when SteamSvc is running,
 * otherwise to a Saves folder under Application.persistentDataPath. Write serializes the time
 * service, studio and world with JsonUtility. Read overwrites the live objects in place. GetInfo
 * reads only the fields a slot listing needs through small proxy structs. activeSlot tracks the
 * slot last written or read, and is reset to the newest save at Start and on the MAIN_MENU
 * message.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Messaging;

namespace ValdaNo.Services
{

    public class SavesSvc : MonoBehaviour, IMessageSubscriber<Messages>
    {
        public static SavesSvc I { get; private set; }

        /// <summary>
        /// Summary of one slot for listings; when empty is true the other fields keep their
        /// defaults.
        /// </summary>
        public struct SaveInfo
        {
            public bool empty;

            public string studioName;
            public Date date;
            public DateTime saveTime;

            public string industryId;
        }

        private void Awake()
        {
            I = this;
            // Registration lets Process receive game-state messages.
            GameStateBus.I.Register(this);
        }

        private void Start()
        {
            // Runs in Start, after Awake has set I, because GetLatestSave calls GetInfo through I.
            activeSlot = GetLatestSave();
        }

        /// <summary>
        /// The proxies mirror only the fields GetInfo reads; JsonUtility skips the rest of each
        /// file.
        /// </summary>
        private struct TimeProxy
        {
            public Date current;
        }

                
        private struct StudioProxy
        {
            public string name;
        }

                        
        private struct WorldProxy
        {
            public string industryId;
            public long saveTs;
        }

        public int activeSlot { get; private set; }

        public void Write(int slotId)
        {
            // The timestamp is set on the world before it is serialized, so GetInfo can later read
            // it back as saveTs.
            World.I.saveTs = DateTime.UtcNow.Ticks;

            WriteFile(GetSaveFile(slotId, "Time"), UnityEngine.JsonUtility.ToJson(GameTimeSvc.I, true));
            WriteFile(GetSaveFile(slotId, "Studio"), UnityEngine.JsonUtility.ToJson(ValdaNo.Data.Studio.I, true));
            WriteFile(GetSaveFile(slotId, "World"), UnityEngine.JsonUtility.ToJson(World.I, true));

            activeSlot = slotId;
        }

        private void WriteFile(string file, string data)
        {
            if (SteamSvc.I != null && SteamSvc.I.isRunning)
                SteamSvc.I.CloudWrite(file, data);
            else
                System.IO.File.WriteAllText(file, data);
        }

        public void Read(int slotId)
        {
            // FromJsonOverwrite fills the existing objects instead of creating new ones.
            UnityEngine.JsonUtility.FromJsonOverwrite(ReadFile(GetSaveFile(slotId, "Time")), GameTimeSvc.I);
            UnityEngine.JsonUtility.FromJsonOverwrite(ReadFile(GetSaveFile(slotId, "Studio")), Game.studio);
            UnityEngine.JsonUtility.FromJsonOverwrite(ReadFile(GetSaveFile(slotId, "World")), Game.world);

            activeSlot = slotId;
        }

        private string ReadFile(string file)
        {
            if (SteamSvc.I != null && SteamSvc.I.isRunning)
                return SteamSvc.I.CloudRead(file);
            else
                return System.IO.File.ReadAllText(file);
        }

        public void Delete(int slotId)
        {
            DeleteFile(GetSaveFile(slotId, "Time"));
            DeleteFile(GetSaveFile(slotId, "Studio"));
            DeleteFile(GetSaveFile(slotId, "World"));

            // Deleting the active slot leaves no active slot, marked by -1.
            if (this.activeSlot == slotId)
                this.activeSlot = -1;
        }

        private void DeleteFile(string file)
        {
            if (SteamSvc.I != null && SteamSvc.I.isRunning)
                SteamSvc.I.CloudDelete(file);
            else
                System.IO.File.Delete(file);
        }

        private int GetLatestSave()
        {
            int latest = -1;
            // 1900 ticks is a moment in year 1, earlier than any real save time, so the first
            // filled slot always wins the comparison.
            DateTime latestDate = new DateTime(1900L);
            // Only slots 0 to 4 are scanned; ties keep the lower slot because the comparison is
            // strict, and -1 is returned when all are empty.
            for (var i = 0; i < 5; i ++)
            {
                var info = I.GetInfo(i);
                if (!info.empty &&  info.saveTime > latestDate)
                {
                    latest = i;
                    latestDate = info.saveTime;
                }
            }
            return latest;
        }

        public SaveInfo GetInfo(int slotId)
        {
            // A slot counts as filled only with exactly three files whose names start with the
            // slot number and a dash; a partial slot reads as empty.
            if (ListFiles(slotId).Count() != 3)
                return new SaveInfo{
                    empty = true
                };

            var time = UnityEngine.JsonUtility.FromJson<TimeProxy>(ReadFile(GetSaveFile(slotId, "Time")));
            var studio = UnityEngine.JsonUtility.FromJson<StudioProxy>(ReadFile(GetSaveFile(slotId, "Studio")));
            var world = UnityEngine.JsonUtility.FromJson<WorldProxy>(ReadFile(GetSaveFile(slotId, "World")));

            return new SaveInfo{
                empty = false,
                saveTime = new DateTime(world.saveTs, DateTimeKind.Utc).ToLocalTime(),
                studioName = studio.name,
                date = time.current,
                industryId = world.industryId,
            };
        }

        private IEnumerable<string> ListFiles(int slotId)
        {
            if (SteamSvc.I != null && SteamSvc.I.isRunning)
                return SteamSvc.I.ListSaveFiles(slotId);
            else
                return Directory.EnumerateFiles(GetSaveDir())
                    .Select(p => Path.GetFileName(p))
                    .Where(f => f.StartsWith($"{slotId}-"));
        }

        private string GetSaveDir()
        {
            // In the cloud the directory part is empty, so GetSaveFile yields bare names such as
            // "2-World.json".
            if (SteamSvc.I != null && SteamSvc.I.isRunning)
                return "";
            else
            {
                var dir = Path.Combine(Application.persistentDataPath, $"Saves");
                // CreateDirectory does nothing when the folder already exists, so every path
                // lookup can call it.
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        private string GetSaveFile(int slotId, string file)
        {
           
            return Path.Combine(GetSaveDir(), $"{slotId}-{file}.json");
        }

        public void Process(Messages message)
        {
            if (message == Messages.MAIN_MENU)
            {
                activeSlot = GetLatestSave();
            }
        }
    }
}

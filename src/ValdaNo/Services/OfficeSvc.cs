/*
 * Tracks the studio's current office id and its loaded scene. LoadStudioOffice loads the scene
 * named in the office data additively, finds its OfficeLevel, spawns an avatar for every staff
 * member and publishes OFFICE_CHANGE. UnloadStudioOffice clears the id and the level before
 * unloading. SpawnStaff and RemoveStaff go through the level, so an office must be loaded.
 * GetLocks checks whether the studio can move into a given office.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Messaging;
using ValdaNo.Offices;

namespace ValdaNo.Services
{
    // The studio's office: its data, its scene (an OfficeLevel) and the staff avatars in it.
    public class OfficeSvc : MonoBehaviour, ILocalizationScope, IIconsScope
    {
        public static OfficeSvc I { get; private set; }

        static JsonNode root => DB.offices;
        public static string startId => root["start-id"];

        public JsonNode this[string id] => root[id];
        public string currentId { get; private set; }
        public JsonNode current => root[currentId];
        public OfficeLevel level { get; private set; }
        /// <summary>
        /// Null while no office is loaded.
        /// </summary>
        public PlayableDirector director => level != null ? level.director : null;

        string ILocalizationScope.prefix => root["loc-prefix"];
        string IIconsScope.prefix => root["icon-prefix"];

        void Awake() => I = this;

        public async Awaitable LoadStudioOffice()
        {
            currentId = Game.studio.officeId;
            string scene = current["scene"];
            await SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
            // Takes the first OfficeLevel found under the scene's root objects; First throws if
            // the scene has none.
            level = SceneManager.GetSceneByName(scene).GetRootGameObjects()
                .Select(go => go.GetComponentInChildren<OfficeLevel>())
                .First(l => l != null);

            foreach (var staffId in Game.studio.staffIds)
                SpawnStaff(staffId);

            // Published only after the staff are spawned, so subscribers see the full office.
            CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.OFFICE_CHANGE, currentId));
        }

        public async Awaitable UnloadStudioOffice()
        {
            // The scene name is read before currentId is cleared, because current depends on it.
            string scene = current["scene"];
            currentId = null;
            level = null;
            await SceneManager.UnloadSceneAsync(scene);
        }

        public void SpawnStaff(string staffId) => level.Spawn(staffId, AvatarSvc.I.GetModelPrefab(StaffSvc.I[staffId].avatarId));

        public void RemoveStaff(string staffId) => level.Remove(staffId);

        /// <summary>
        /// Checks in a fixed order and reports only the first failure: seats, then required tech,
        /// prestige and price. An office with fewer seats than staff is FORBIDDEN whatever else
        /// holds, and a null "tech" means no tech is needed.
        /// </summary>
        public OfficeLocks GetLocks(string id)
        {
            var office = this[id];
            if ((int)office["seats"] < Game.studio.staffIds.Count)
                return OfficeLocks.FORBIDDEN;
            if (!office["tech"].isNull && !Game.studio.techIds.Contains(office["tech"]))
                return OfficeLocks.TECH;
            if (Game.studio.prestige < (float)office["min-prestige"])
                return OfficeLocks.LEVEL;
            if (Game.studio.cash < (float)office["price"])
                return OfficeLocks.PRICE;
            return OfficeLocks.NONE;
        }
    }
}

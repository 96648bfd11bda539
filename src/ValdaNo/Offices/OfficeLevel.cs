/*
 * Tracks which avatar belongs to each staff id and which spawner seats it. Spawn takes the first
 * free spawner in list order, instantiates the prefab under it and records both. Remove destroys
 * the avatar and frees the seat, so a later Spawn can reuse it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

namespace ValdaNo.Offices
{
    // The content of an office scene: its desks and hot points, and the avatars seated at the desks.
    public class OfficeLevel : MonoBehaviour
    {
        public List<Transform> spawners;
        public List<HotPoint> hotPoints;
        public PlayableDirector director;

        readonly Dictionary<string, HumanModel> avatars = new();
        readonly Dictionary<string, Transform> seats = new();

        public HumanModel GetAvatar(string staffId) => avatars[staffId];
        public Transform GetSpawner(string staffId) => seats[staffId];
        public HotPoint GetHotPoint(int index) => hotPoints[index];
        public bool IsOccupied(Transform spawner) => seats.ContainsValue(spawner);

        public void Spawn(string staffId, HumanModel prefab)
        {
            // First throws when every spawner is occupied, so the list must hold at least one
            // spawner per seated staff member.
            var seat = spawners.First(s => !IsOccupied(s));
            seats[staffId] = seat;
            avatars[staffId] = Instantiate(prefab, seat);
        }

        public void Remove(string staffId)
        {
            Destroy(avatars[staffId].gameObject);
            avatars.Remove(staffId);
            seats.Remove(staffId);
        }
    }
}

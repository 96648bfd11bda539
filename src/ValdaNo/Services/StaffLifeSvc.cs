/*
 * Drives ambient staff animations in the current office: each frame, two countdown timers
 * occasionally pick one staff member who is not already busy and start either a bark or an idle
 * animation as a fire-and-forget Awaitable. The busy list links Update and these routines: an id
 * is added before its routine starts and removed once the animator leaves the marked state. Each
 * routine is tied to the level's destroy token, and the busy list is cleared on office change,
 * main menu and data reset. The walking and hot-point helpers poll the animator or nav agent once
 * per frame until their step finishes.
 */
using DG.Tweening;
using FuseBox;
using ValdaNo.Data;
using ValdaNo.Extensions;
using ValdaNo.Messaging;
using ValdaNo.Offices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ValdaNo.Services
{
    public class StaffLifeSvc : MonoBehaviour,
        IMessageSubscriber<CoreLoopMsg>,
        IMessageSubscriber<Messages>
    {
        public static StaffLifeSvc I { get; private set; }

        /// <summary>
        /// Sets the static instance, then subscribes to both buses, so CoreLoopBus.I and
        /// GameStateBus.I must already exist when this component wakes.
        /// </summary>
        void Awake()
        {
            I = this;

            CoreLoopBus.I.Register(this);
            GameStateBus.I.Register(this);
        }

        /// <summary>
        /// Parameter names are hashed once so the animator calls below pass ints instead of
        /// strings.
        /// </summary>
        static readonly int ANIM_TRIGGER_BARK = Animator.StringToHash("triggerBark");
        static readonly int ANIM_BARK_INDEX = Animator.StringToHash("barkIdx");
        static readonly int ANIM_TRIGGER_STAND_UP = Animator.StringToHash("triggerStandUp");
        static readonly int ANIM_TRIGGER_SIT_DOWN = Animator.StringToHash("triggerSitDown");
        static readonly int ANIM_TRIGGER_IDLE = Animator.StringToHash("triggerIdle");
        static readonly int ANIM_IS_ACTIVE = Animator.StringToHash("isActive");
        static readonly int ANIM_IS_WALKING = Animator.StringToHash("isWalking");
        static readonly int ANIM_TRIGGER_INTERACT = Animator.StringToHash("triggerInteract");
        static readonly int ANIM_INTERACT_INDEX = Animator.StringToHash("interactIdx");
        static readonly int ANIM_IDLE_INDEX = Animator.StringToHash("idleIdx");

        public int idleDefaultIndex;
        public List<int> idleIndices;

        public List<int> barkIndicesSelf;
        public List<int> barkIndicesFront;
        public List<int> barkIndicesLeft;
        public List<int> barkIndicesRight;

        /// <summary>
        /// Scratch list shared by RunBark and RunIdle; each fills and reads it before its first
        /// await, so routines running together on the main thread never see each other's entries.
        /// </summary>
        readonly List<int> buffer = new List<int>();

        /// <summary>
        /// Seconds between rolls and the chance per roll; with eventPeriod 3 and eventChance 0.1,
        /// about one bark starts every 30 seconds.
        /// </summary>
        public float idlePeriod = 3;
        public float idleChance = 0.5f;
        [Space]
        public float eventPeriod = 3;
        public float eventChance = 0.1f;

        float idleTimer;
        float eventTimer;

        /// <summary>
        /// Ids whose bark or idle routine is still running, so no staff member gets two at once.
        /// </summary>
        readonly List<string> staffBusy = new List<string>();

        void Update()
        {
            // Nothing runs until an office is loaded.
            if (!OfficeSvc.I.currentId.IsFilled())
                return;

            eventTimer = Mathf.Max(0, eventTimer - Time.deltaTime);
            if (eventTimer <= 0)
            {
                eventTimer = eventPeriod;

                // Random.value above the chance skips this roll, for example 0.4 > 0.1. The count
                // check leaves at least one free id for the Where below and also covers a studio
                // with no staff. Returning here also skips the idle countdown for this frame.
                if (Random.value > eventChance || staffBusy.Count >= Game.studio.staffIds.Count)
                    return;

                var staffId = Game.studio.staffIds
                    .Where(id => !staffBusy.Contains(id))
                    .Random();

                // Marked busy before the routine starts, so the idle pick below cannot choose the
                // same id this frame.
                staffBusy.Add(staffId);

                // The level's destroy token stops the routine when the level goes away.
                RunBark(staffId, OfficeSvc.I.level.destroyCancellationToken).Forget();
            }

            idleTimer = Mathf.Max(0, idleTimer - Time.deltaTime);
            if (idleTimer <= 0)
            {
                idleTimer = idlePeriod;

                if (Random.value > idleChance || staffBusy.Count >= Game.studio.staffIds.Count)
                    return;

                var staffId = Game.studio.staffIds
                    .Where(id => !staffBusy.Contains(id))
                    .Random();

                staffBusy.Add(staffId);

                RunIdle(staffId, OfficeSvc.I.level.destroyCancellationToken).Forget();
            }
        }

        async Awaitable RunBark(string staffId, CancellationToken cToken)
        {
            // A bark can only face a neighbour who is seated, so the pool starts with the solo
            // barks and adds the front, left or right barks when that colleague's spot is
            // occupied.
            var model = OfficeSvc.I.level.GetAvatar(staffId);
            var spawner = OfficeSvc.I.level.GetSpawner(staffId);

            var spawnPoint = spawner.GetComponent<SpawnPoint>();

            buffer.ForceFill(barkIndicesSelf);

            if (OfficeSvc.I.level.IsOccupied(spawnPoint?.colleagueFront))
                buffer.AddRange(barkIndicesFront);

            if (OfficeSvc.I.level.IsOccupied(spawnPoint?.colleagueLeft))
                buffer.AddRange(barkIndicesLeft);

            if (OfficeSvc.I.level.IsOccupied(spawnPoint?.colleagueRight))
                buffer.AddRange(barkIndicesRight);

            // The chosen index is set before the trigger so the transition reads the new value.
            var index = buffer.Random();

            model.animator.SetInteger(ANIM_BARK_INDEX, index);
            model.animator.SetTrigger(ANIM_TRIGGER_BARK);

            // First wait until the animator reports the bark state (marker bool set and no
            // transition), then wait until it leaves. This keeps the id busy for the whole clip.
            do
            {
                await Awaitable.NextFrameAsync(cToken);
            }
            while (!IsInState(model.animator, "isInBarks") && !cToken.IsCancellationRequested);

            do
            {
                await Awaitable.NextFrameAsync(cToken);
            }
            while (IsInState(model.animator, "isInBarks") && !cToken.IsCancellationRequested);

            // If the token is cancelled, NextFrameAsync throws before this line, so the id is
            // dropped by the Process handlers instead.
            staffBusy.Remove(staffId);
        }

        async Awaitable RunIdle(string staffId, CancellationToken cToken)
        {
            var model = OfficeSvc.I.level.GetAvatar(staffId);

            buffer.ForceFill(idleIndices);

            var index = buffer.Random();

            model.animator.SetInteger(ANIM_IDLE_INDEX, index);
            model.animator.SetTrigger(ANIM_TRIGGER_IDLE);

            // One extra frame so the idle trigger has been consumed before the marker is checked.
            await Awaitable.NextFrameAsync(cToken);

            do
            {
                await Awaitable.NextFrameAsync(cToken);
            }
            while (IsInState(model.animator, "isInIdles") && !cToken.IsCancellationRequested);

            await Awaitable.NextFrameAsync(cToken);

            staffBusy.Remove(staffId);
        }

        /// <summary>
        /// Full hot-point trip: stand up, walk to the hot point's dummy, interact, walk back to the
        /// spawner and sit down. isActive stays true for the whole trip.
        /// </summary>
        async Awaitable RunHotPoint(string staffId, int hotPointIdx, CancellationToken cToken)
        {
            var model = OfficeSvc.I.level.GetAvatar(staffId);
            var spawner = OfficeSvc.I.level.GetSpawner(staffId);
            var hotPoint = OfficeSvc.I.level.GetHotPoint(hotPointIdx);

            model.animator.SetBool(ANIM_IS_ACTIVE, true);

            await PlayGetUp(model, cToken);

            await PlayMoveTo(model, hotPoint.avatarDummy, cToken);
            await PlayInteract(model, hotPoint, cToken);

            await PlayMoveTo(model, spawner, cToken);
            await PlaySitDown(model, cToken);

            model.animator.SetBool(ANIM_IS_ACTIVE, false);

            staffBusy.Remove(staffId);
        }

        async Awaitable PlayGetUp(HumanModel model, CancellationToken cToken)
        {
            model.animator.SetTrigger(ANIM_TRIGGER_STAND_UP);

            do
            {
                await Awaitable.NextFrameAsync(cToken);
            }
            while (!IsAtEnd(model.animator, "Stand Up") && !cToken.IsCancellationRequested);
        }

        /// <summary>
        /// Walking stays on until the nav agent reports isStopped or the token is cancelled.
        /// </summary>
        async Task PlayMoveTo(HumanModel model, Transform target, CancellationToken cToken)
        {
            model.animator.SetBool(ANIM_IS_WALKING, true);
            model.navAgent.destination = target.position;

            while (!model.navAgent.isStopped && !cToken.IsCancellationRequested)
            {
                await Awaitable.NextFrameAsync(cToken);
            }

            model.animator.SetBool(ANIM_IS_WALKING, false);
        }

        async Task PlayInteract(HumanModel model, HotPoint hotPoint, CancellationToken cToken)
        {
            model.animator.SetTrigger(ANIM_TRIGGER_INTERACT);
            // Interaction index is fixed at 0, matching the "Interact 01" state that is awaited
            // below.
            model.animator.SetInteger(ANIM_INTERACT_INDEX, 0);

            while (!IsAtEnd(model.animator, "Interact 01") && !cToken.IsCancellationRequested)
            {
                await Awaitable.NextFrameAsync(cToken);
            }
        }

        async Task PlaySitDown(HumanModel model, CancellationToken cToken)
        {
            model.animator.SetTrigger(ANIM_TRIGGER_SIT_DOWN);

            while (!IsAtEnd(model.animator, "Sit Down") && !cToken.IsCancellationRequested)
            {
                await Awaitable.NextFrameAsync(cToken);
            }
        }

        /// <summary>
        /// True once the named state on layer 0 has played at least one full cycle (normalizedTime
        /// 1.0 or more).
        /// </summary>
        bool IsAtEnd(Animator animator, string animName)
        {
            var info = animator.GetCurrentAnimatorStateInfo(0);

            return
                info.IsName(animName) &&
                info.normalizedTime >= 1;
        }

        bool IsAtEnd(Animator animator)
        {
            var isTransitioning = animator.IsInTransition(0);
            var info = animator.GetCurrentAnimatorStateInfo(0);

            return
                info.normalizedTime > 1 &&
                !isTransitioning;
        }

        /// <summary>
        /// An animator bool parameter acts as a marker set by the states themselves; it only counts
        /// once no transition is running.
        /// </summary>
        bool IsInState(Animator animator, string markerName)
        {
            var isTransitioning = animator.IsInTransition(0);
            var isMarked = animator.GetBool(markerName);

            return
                isMarked &&
                !isTransitioning;
        }

        /// <summary>
        /// Clearing the busy list lets routines cut short by cancellation give their staff back to
        /// the pool.
        /// </summary>
        public void Process(CoreLoopMsg message)
        {
            switch (message.type)
            {
                case CoreLoopEvents.OFFICE_CHANGE:
                    staffBusy.Clear();
                    break;
            }
        }

        public void Process(Messages message)
        {
            switch (message)
            {
                case Messages.MAIN_MENU:
                    staffBusy.Clear();
                    break;

                case Messages.DATA_RESET:
                    staffBusy.Clear();
                    break;
            }
        }
    }
}

/*
 * Lets the player move the studio to another office. On enable the selector lists every office in
 * the data and disables each one with any lock. Each selection re-evaluates the move button.
 * Submit closes the window, then charges the office price, unloads the current office, stores the
 * new office id and loads that office.
 */
using System.Linq;
using FuseBox;
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Messaging;
using ValdaNo.Services;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(CompanyBinder))]
    public class OfficeChangeWindow : MonoBehaviour, IMessageSubscriber<Messages>
    {
        public CompanyBinder binder;
        public GuiWindow guiWindow;

        [Space]
        public OfficeSelector selector;
        public Button moveButton;

        private void Reset() => binder = GetComponent<CompanyBinder>();

        private void Awake() => selector.onSelected.AddListener(Refresh);

        private void OnEnable()
        {
            // Nothing is listed while a game is loading.
            if (Game.isLoading) return;

            selector.SetSource(DB.offices.keys);
            selector.SetDisabled(DB.offices.keys.Where(id => OfficeSvc.I.GetLocks(id) != OfficeLocks.NONE));
            Refresh();
        }

        public void Refresh()
        {
            // Moving is allowed only to a selected office that differs from the studio's current
            // one.
            moveButton.interactable = selector.single != null && selector.single != Game.studio.officeId;
        }

        public void Process(Messages message)
        {
            if (message == Messages.HUD_RESET)
                binder.Bind(Game.studio);
        }

        public void Submit()
        {
            guiWindow.Destack();
            // Move is started without being awaited, after the window has been removed from the
            // stack.
            Move(selector.single).Forget();
        }

        private async Awaitable Move(string officeId)
        {
            // The price is debited to the Misc account before the unload, using the office's
            // "price" value cast to long.
            Game.studio.ledger[CompanyAccounts.Misc].Debit((long)OfficeSvc.I[officeId]["price"]);
            await OfficeSvc.I.UnloadStudioOffice();
            Game.studio.officeId = officeId;
            await OfficeSvc.I.LoadStudioOffice();
        }
    }
}

/*
 * Catalog window bound to a company through a CompanyBinder. It rebinds to Game.studio whenever a
 * HUD_RESET message arrives and ignores other messages.
 */
using ValdaNo.UI;
using UnityEngine;
using ValdaNo.Messaging;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(CompanyBinder))]
    public class CatalogWindow : MonoBehaviour, IMessageSubscriber<Messages>
    {
        public CompanyBinder binder;
        public GuiWindow guiWindow;

        private void Reset()
        {
            binder = GetComponent<CompanyBinder>();
        }

        public void Process(Messages message)
        {
            if (message == Messages.HUD_RESET)
                binder.Bind(Game.studio);
        }
    }
}

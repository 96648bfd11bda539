/*
 * Shows the studio's audit from the start of the current year to now each time the window is
 * enabled. SetMode switches the bankruptcy warning and whether the window can be closed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class FinancialsWindow : MonoBehaviour
    {
        public enum Modes
        {
            Default,
            Bankruptcy
        }

        public GuiWindow guiWindow;

        [Space]
        public AuditWidget audit;
        public GameObject bankruptcyWarning;
        public Button closeButton;

        private void OnEnable()
        {
            // Nothing is audited while a game is loading.
            if (Game.isLoading) return;

            var now = Game.time.current;
            audit.Setup(FinancialAuditor.AuditStudio(Game.studio, new Date(now.Year, 1), now));
        }

        public void SetMode(Modes mode)
        {
            bankruptcyWarning.SetActive(mode == Modes.Bankruptcy);
            // In Bankruptcy mode the close button is disabled.
            closeButton.interactable = mode == Modes.Default;
        }
    }
}

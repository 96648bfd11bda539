/*
 * Every selection writes one of Game's new-game fields and redraws all four controls from those
 * fields, as enabling the window does too.
 */
using UnityEngine;
using UnityEngine.UI;
using ValdaNo.Data;

namespace ValdaNo.UI
{
    // The new-game options, chosen from the data: industry, difficulty, start year and tutorials.
    // The new-game button then runs GameStateCommands.CmdNewSession with them.
    public class NewGameWindow : MonoBehaviour
    {
        public LocTextWidget industry;
        public LocTextWidget difficulty;
        public NumberWidget startYear;
        public Toggle tutorials;

        private void OnEnable()
        {
            Refresh();
        }

        public void SelectIndustry(string id)
        {
            Game.newGameIndustryId = id;
            Refresh();
        }

        public void SelectDifficulty(string id)
        {
            Game.newGameDifficultyId = id;
            Refresh();
        }

        public void SelectStartYear(int year)
        {
            // Only the year is chosen here, and Refresh shows Year back.
            Game.newGameStartTime = new Date(year, 1);
            Refresh();
        }

        public void SetTutorials(bool active)
        {
            Game.newGameTutorials = active;
            Refresh();
        }

        private void Refresh()
        {
            // Industry and difficulty ids are shown through their localized names from the data
            // tables.
            industry.Set(Game.newGameIndustryId, DB.industries);
            difficulty.Set(Game.newGameDifficultyId, DB.difficulties);
            startYear.Set(Game.newGameStartTime.Year);
            // Set without notify, so redrawing raises no value-changed event on the toggle.
            tutorials.SetIsOnWithoutNotify(Game.newGameTutorials);
        }
    }
}

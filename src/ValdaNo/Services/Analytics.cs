/*
 * Names the custom analytics events and parameters sent through Unity Analytics. GuiWindow is a
 * ready-made event named E_GUI_WINDOW whose write-only properties store their values as the P_NAME
 * and P_TIME_SPENT parameters. The other P_ keys, the progress names and the parameter keys below
 * are plain string constants.
 */
using ValdaNo.Messaging;
using Unity.Services.Analytics;

namespace ValdaNo.Services
{
public static class DC
    {
        #region EVENTS

        public const string E_GUI_WINDOW  = "TE_GUI_WINDOW";
        public const string E_PROGRESS  = "TE_PROGRESS";

        /// <summary>
        /// Values are stored only through SetParameter and the properties have no getters, so set
        /// name and timeSpent on each instance before it is recorded.
        /// </summary>
        public class GuiWindow : Event
        {
            public GuiWindow() : base(E_GUI_WINDOW) { }

            public string name
            {
                set => SetParameter(P_NAME, value);
            }

            public float timeSpent
            {
                set => SetParameter(P_TIME_SPENT, value);
            }
        }
        #endregion

        #region PARAMETERS

        /// <summary>
        /// Parameter keys for GUI and progress events; the movie count comes in four variants, S,
        /// M, L and B.
        /// </summary>
        public const string P_NAME = "TE_NAME";
        public const string P_TIME_SPENT  = "TE_TIME_SPENT";
        public const string P_DATE = "TE_DATE";
        public const string P_CASH = "TE_CASH";

        public const string P_MOVIE_COUNT_S  = "TE_MOVIE_COUNT_S";
        public const string P_MOVIE_COUNT_M  = "TE_MOVIE_COUNT_M";
        public const string P_MOVIE_COUNT_L  = "TE_MOVIE_COUNT_L";
        public const string P_MOVIE_COUNT_B  = "TE_MOVIE_COUNT_B";

        #endregion

        #region PROGRESS

        /// <summary>
        /// Progress names carry no prefix, unlike the event and parameter keys above.
        /// </summary>
        public const string NEW_GAME = "newGame";
        public const string OBJECTIVE_CLEARED = "objectiveCleared";
        public const string MOVIE_RELEASE = "movieRelease";
        public const string MOVIE_REPORT = "movieReport";
        public const string MONTHLY_REPORT = "monthlyReport";
        public const string TECH_UNLOCK = "techUnlock";
        public const string OFFICE_CHANGE = "officeChange";
        public const string STAFF_HIRE = "staffHire";
        public const string GAME_LOSS = "gameLoss";
        public const string DEMO_END = "demoEnd";
        #endregion

        /// <summary>
        /// Parameter keys for progress data, grouped by topic; ROLE's value is "type".
        /// </summary>
        public const string COUNT = "count";

        public const string OBJECTIVE_ID = "objectiveId";
        public const string SUCCESS = "success";

        public const string MOVIE_ID = "movieId";
        public const string REVIEW = "review";
        public const string DOM_BO = "domBoxOffice";
        public const string ITL_BO = "itlBoxOffice";

        public const string DATE = "date";
        public const string CASH = "cash";
        public const string PRESTIGE = "prestige";

        public const string TECH_ID = "techId";

        public const string OFFICE_ID = "officeId";

        public const string ROLE = "type";
        public const string SENIORITY= "seniority";
    }
}

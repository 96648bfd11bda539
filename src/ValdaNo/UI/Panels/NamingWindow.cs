/*
 * Every action writes one of Game's new-game fields and then redraws all four texts from those
 * fields. The logo and avatar texts show the selected ids.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using ValdaNo.Data;

namespace ValdaNo.UI
{
    // The naming form of a new game: the studio's name and logo, the CEO's name and avatar.
    // Its confirm button then runs GameStateCommands.CmdPlayIntro with them.
    public class NamingWindow : MonoBehaviour
    {
        public TMP_Text studioName;
        public TMP_Text logo;
        public TMP_Text ceoName;
        public TMP_Text avatar;

        private void OnEnable()
        {
            // Defaults are filled only when no choice exists yet: the first logo key and the first
            // player avatar. First() throws if there are none.
            Game.newGameStudioLogoId ??= ImgDB.Keys(ImgDB.logos.prefix).First();
            Game.newGameAvatarId ??= PlayerAvatars().First();
            Refresh();
        }

        public void SetStudioName(string name)
        {
            Game.newGameStudioName = name;
            Refresh();
        }

        public void SetCeoName(string name)
        {
            // The CEO's name is stored in newGameAvatarName.
            Game.newGameAvatarName = name;
            Refresh();
        }

        public void NextLogo()
        {
            Game.newGameStudioLogoId = Next(ImgDB.Keys(ImgDB.logos.prefix).ToList(), Game.newGameStudioLogoId);
            Refresh();
        }

        public void NextAvatar()
        {
            Game.newGameAvatarId = Next(PlayerAvatars().ToList(), Game.newGameAvatarId);
            Refresh();
        }

        /// <summary>
        /// Only avatars whose data marks them "is-player" can be chosen.
        /// </summary>
        private static IEnumerable<string> PlayerAvatars() => DB.avatars.keys.Where(id => DB.avatars[id]["is-player"]);

        /// <summary>
        /// Cycles with wrap-around. For ids [a,b,c] and current c, the index is (2+1)%3 = 0, giving
        /// a. A current id not in the list gives -1+1 = 0, the first id.
        /// </summary>
        private static string Next(List<string> ids, string current) => ids[(ids.IndexOf(current) + 1) % ids.Count];

        private void Refresh()
        {
            studioName.text = Game.newGameStudioName;
            logo.text = Game.newGameStudioLogoId;
            ceoName.text = Game.newGameAvatarName;
            avatar.text = Game.newGameAvatarId;
        }
    }
}

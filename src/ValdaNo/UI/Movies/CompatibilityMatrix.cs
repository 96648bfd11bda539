/*
 * Fills up to five pair widgets from a movie's genres, theme and rating; any widget left
 * unassigned is skipped.
 */
using UnityEngine;

namespace ValdaNo.UI
{
    public class CompatibilityMatrix : MonoBehaviour
    {
        public PairInsightFullWidget genreVsSubgenre;
        public PairInsightFullWidget genreVsTheme;
        public PairInsightFullWidget subgenreVsTheme;
        public PairInsightFullWidget genreVsRating;
        public PairInsightFullWidget subgenreVsRating;

        public void Set(PlayerMovie movie)
        {
            // Without a second genre the first side is passed as null too, so the pair goes in
            // empty.
            genreVsSubgenre?.Set(movie.genre02.IsFilled() ? movie.genre01 : null, movie.genre02);
            genreVsTheme?.Set(movie.genre01, movie.theme);
            subgenreVsTheme?.Set(movie.genre02, movie.theme);
            genreVsRating?.Set(movie.genre01, movie.rating);
            subgenreVsRating?.Set(movie.genre02, movie.rating);
        }
    }
}

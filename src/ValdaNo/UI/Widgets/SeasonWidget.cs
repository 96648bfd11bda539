/*
 * Shows a season's event icon and market icon, its two genre affinities, and whether the given
 * film size earns the season's large-film bonus.
 */
using ValdaNo.Data;
using ValdaNo.Localization;
using UnityEngine;

namespace ValdaNo.UI
{
	public class SeasonWidget : MonoBehaviour
	{
		public IconWidget eventIcon;
		public IconWidget marketIcon;
		public AffinityWidget genre1Icon;
		public AffinityWidget genre2Icon;
		public MarkerWidget largeMovieIcon;

		public void Set( string seasonId, string genre1, string genre2, string size )
		{
			var season = (Season)DB.seasons[seasonId];

			var marketTarget = "UNSET";
			// A season that lists two markets is shown as "All". Otherwise the first recognised
			// market decides the label, and "UNSET" stays when neither market matches.
			if( season.markets.Count == 2 ) marketTarget = "All";
			else if( season.markets.Contains( TargetDefs.domestic ) ) marketTarget = "Domestic";
			else if( season.markets.Contains( TargetDefs.international ) ) marketTarget = "International";

			eventIcon?.Set( seasonId, DB.seasons, DB.seasons );
			marketIcon?.Set( marketTarget, DB.seasons, DB.seasons );
			genre1Icon?.Set( genre1, seasonId );
			genre2Icon?.Set( genre2, seasonId );

			var isLarge = size == SizeDefs.large || size == SizeDefs.blockbuster;
			// The marker shows true or false only for seasons whose `xlFilmBonus` equals 2. In
			// that case only large or blockbuster sizes are true. Any other season passes null to
			// the marker.
			largeMovieIcon?.SetState( seasonId != null && season.xlFilmBonus == 2 ? isLarge : (bool?)null );
		}
	}
}

/*
 * MovieBinder holds the movie for a UI subtree. MovieBinding finds and caches the nearest parent
 * binder and reads its movie on every access.
 */
using ValdaNo.Services;
using ValdaNo.UI;
using UnityEngine;

namespace ValdaNo.UI {
public class MovieBinder : MonoBehaviour {
	public bool autoBindToNew;
	PlayerMovie _movie;
	public PlayerMovie movie {
		get {
			// Only when nothing is bound: the draft for the current game time is fetched and
			// cached. Binding null makes the next read fetch a draft again.
			if (_movie == null && autoBindToNew) {
				_movie = MoviesSvc.I.GetDraft(GameTimeSvc.I.current);
			}
			return _movie;
		}
		private set => _movie = value;
	}

	public void Bind(PlayerMovie movie) {
		this.movie = movie;
	}
}

public class MovieBinding : MonoBehaviour {
	[Header("Auto-Filled")]
	[SerializeField]
	MovieBinder binder;

	public PlayerMovie movie => Get();

	PlayerMovie Get() {
		if (binder is null) {
			binder = GetComponentInParent<MovieBinder>();
		}
		return binder?.movie;
	}
}
}

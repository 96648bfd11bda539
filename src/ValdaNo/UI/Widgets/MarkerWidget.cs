using ValdaNo.Data;
using ValdaNo.Localization;
using UnityEngine;

namespace ValdaNo.UI
{
	public class MarkerWidget : MonoBehaviour
	{
		public IconWidget icon;
		public GameObject markerOn;
		public GameObject markerOff;

		public void Set( string id, bool? state, IIconsScope icoScope, ILocalizationScope locScope )
		{
			icon?.Set( id, icoScope, locScope );
			// An empty id hides both markers, whatever state is passed.
			SetState( id.IsFilled() ? state : null );
		}

		// null hides the marker, else it shows its on or off state
		public void SetState( bool? state )
		{
			markerOn?.SetActive( state == true );
			markerOff?.SetActive( state == false );
		}
	}
}

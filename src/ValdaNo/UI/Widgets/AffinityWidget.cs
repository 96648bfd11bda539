/*
 * Shows an affinity level icon for a pair of keys, using the level name from AffinitySvc.
 */
using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.UI
{
	public class AffinityWidget : MonoBehaviour
	{
		public NullableWidget nullable;
		public IconWidget icon;

		public void Set( string keyA, string keyB )
		{
			// A blank keyA is treated as null, so the pair needs keyA filled and keyB non-null to
			// show.
			if( nullable != null && nullable.CheckForNull( keyA.IsFilled() ? keyB : null ) ) return;

			var level = (AffinityLevels)AffinitySvc.I[keyA, keyB];
			icon?.Set( level.ToString(), AffinitySvc.I, AffinitySvc.I );
		}
	}
}

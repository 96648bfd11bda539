/*
 * FranchiseBinder holds a franchise id given to Bind. FranchiseBinding finds and caches the
 * nearest parent binder, and returns a null id when there is none.
 */
using UnityEngine;

namespace ValdaNo.UI {
public class FranchiseBinder : MonoBehaviour {
	public string id { get; private set; }

	public void Bind(string id) {
		this.id = id;
	}
}

public class FranchiseBinding : MonoBehaviour {
	[Header("Auto-Filled")]
	[SerializeField]
	FranchiseBinder binder;

	public string id => Get();

	string Get() {
		if (binder is null) {
			binder = GetComponentInParent<FranchiseBinder>();
		}
		return binder?.id;
	}
}
}

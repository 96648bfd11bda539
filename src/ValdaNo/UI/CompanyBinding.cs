/*
 * CompanyBinder holds the Studio given to Bind. On each read, CompanyBinding finds the nearest
 * parent binder once, caches it, and returns that binder's current company.
 */
using ValdaNo.Data;
using UnityEngine;

namespace ValdaNo.UI {
public class CompanyBinder : MonoBehaviour {
	public Studio company { get; private set; }

	public void Bind(Studio company) {
		this.company = company;
	}
}

public class CompanyBinding : MonoBehaviour {
	[Header("Auto-Filled")]
	[SerializeField]
	CompanyBinder binder;

	public Studio company => Get();

	Studio Get() {
		if (binder is null) {
			binder = GetComponentInParent<CompanyBinder>();
		}
		return binder.company;
	}
}
}

/*
 * Three separate interfaces, each exposing only a read-only string prefix.
 */
using UnityEngine;

namespace ValdaNo.Data {

	public interface ITechScope {
		string prefix { get; }
	}

	public interface IIconsScope {
		string prefix { get; }
	}

	public interface IImageScope {
		string prefix { get; }
	}

}

/*
 * Read-only lookup by string id; the out T lets IIndexer<Derived> stand in for IIndexer<Base>.
 */
namespace ValdaNo {
	public interface IIndexer<out T> {
		T this[string id] {
			get;
		}
	}
}

/*
 * Subscribers receive struct messages one at a time through Process.
 */
namespace ValdaNo.Messaging {
	public interface IMessageSubscriber<in T> where T : struct {
		void Process(T message);
	}

}

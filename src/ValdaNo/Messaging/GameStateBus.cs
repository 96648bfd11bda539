/*
 * Lazily created singleton bus carrying plain Messages values, such as data resets.
 */
namespace ValdaNo.Messaging{
	public class GameStateBus : MessageBus<Messages> {
		private static GameStateBus instance;
		public static GameStateBus I { get { return instance??(instance=new GameStateBus()); } }
	}
}

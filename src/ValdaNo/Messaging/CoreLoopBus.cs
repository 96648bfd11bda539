/*
 * Lazily created singleton bus for core-loop messages, each pairing an event type with an optional
 * entity id that the one-argument constructor leaves null.
 */
namespace ValdaNo.Messaging{
	public class CoreLoopBus : MessageBus<CoreLoopMsg> {
		private static CoreLoopBus instance;
		public static CoreLoopBus I { get { return instance??(instance=new CoreLoopBus()); } }
	}

	public struct CoreLoopMsg{
		public readonly CoreLoopEvents type;
		public readonly string entityId;
		public CoreLoopMsg(CoreLoopEvents type){
			this.type=type;
			entityId=null;
		}
		public CoreLoopMsg(CoreLoopEvents type,string entityId){
			this.type=type;
			this.entityId=entityId;
		}
	}
}

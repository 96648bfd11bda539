/*
 * Same lazy singleton pattern for DC event messages; a message holds a DcEvents type and an entity
 * id, which is null when the one-argument constructor is used.
 */
namespace ValdaNo.Messaging{
	public class DcEventBus : MessageBus<DcEventMsg> {
		private static DcEventBus instance;
		public static DcEventBus I { get { return instance??(instance=new DcEventBus()); } }
	}

	public struct DcEventMsg{
		public readonly DcEvents type;
		public readonly string entityId;
		public DcEventMsg(DcEvents type){
			this.type=type;
			entityId=null;
		}
		public DcEventMsg(DcEvents type,string entityId){
			this.type=type;
			this.entityId=entityId;
		}
	}
}

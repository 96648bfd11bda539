/*
 * Contract for types that fill themselves from a parsed JsonNode.
 */
namespace ValdaNo.Data {
	public interface ICustomJsonFormat {
		void Deserialize(JsonNode node);
	}
}

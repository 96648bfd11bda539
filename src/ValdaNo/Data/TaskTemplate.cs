/*
 * Gives a typed, read-only view of one task template JsonNode: each property applies an explicit
 * cast to one named key, and techReqs stays a raw node. The struct holds only the node reference,
 * so all copies read the same underlying node.
 */
namespace ValdaNo.Data
{
    public struct TaskTemplate
    {
        public JsonNode root;

        public static implicit operator TaskTemplate(JsonNode n) => new TaskTemplate() { root = n };

        public string type => (string)root["type"];
        public string set => (string)root["set"];
        public string ruleId => (string)root["rule"];
        public bool hidden => (bool)root["hidden"];
        public bool passive => (bool)root["passive"];
        public string cardKey => (string)root["card-key"];
        public string iconKey => (string)root["icon-key"];
        public string taskConfigKey => (string)root["task-config-key"];
        public string taskListKey => (string)root["task-list-key"];
        public int staffCountReq => (int)root["staff-count-req"];
        public int sortPriority => (int)root["sort-priority"];
        public JsonNode techReqs => root["tech-reqs"];
    }
}

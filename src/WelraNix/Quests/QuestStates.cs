namespace WelraNix.Quests
{
/// <summary>
/// Five states, stored per key in IQuest.states.
/// </summary>
public enum QuestStates
{
    STOPPED,
    WAITING,
    RUNNING,
    SUCCESS,
    FAILURE
}
}

/*
 * Gives typed, read-only access to one difficulty entry held in a JSON node, looking each key up
 * again on every property read rather than caching.
 */
using ValdaNo.Data;

#nullable enable

public class DifficultySetting
{
    JsonNode root = null;

    public static implicit operator DifficultySetting(JsonNode n) => new DifficultySetting() { root = n };

    public string desc => (string)root["desc-key"];

    public int seedMoney => (int)root["seed-money"];
    public string royaltyDealId => (string)root["start-deal"];
    public string loanId => (string)root["start-loan"];
    public int unlockedThemes => (int)root["start-themes"];
}

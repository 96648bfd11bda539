using System;

namespace WelraNix.Quests
{
/// <summary>
/// Bit flags, so ACTION and CONDITION combine as 3.
/// </summary>
[Flags]
public enum StateDefs
{
    ACTION = 1 << 0,
    CONDITION = 1 << 1
}
}

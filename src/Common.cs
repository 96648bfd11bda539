/*
 * Shared enums and one interface: talent roles, region and distribution scopes, dropdown fold
 * state, date and duration display formats, and a tab activation notice.
 */
using UnityEngine;

public enum TalentRoles
{
    LEAD,
    SUPPORT,
    DIRECTOR
}

public enum Regions
{
    None,
    Domestic,
    International,
    Worldwide
}

public enum DistributionType
{
    None,
    Self,
    ThirdParty,
    Worldwide
}

public enum DropdownState
{
    Folded,
    Expanded
}

public enum DateFormats
{
    YMD_NUM,
    YM_NUM,
    YQ_NUM,
    Y_NUM,
    YMD_TXT,
    YM_TXT,
    YQ_TXT,
    YM_SHORT,
    YQ_SHORT,
    YM_HUD,
    YS_SHORT
}

public enum DurationFormats
{
    YMD_TXT,
    YM_TXT,
    Y_TXT
}

/// <summary>
/// Implementers are handed true or false for whether their tab is now active.
/// </summary>
public interface ITabNotify
{
    void StateChanged(bool isActive);
}

/*
 * Each frame outside loading, refreshes the cash, prestige and floored research point displays
 * from the studio, calling each display only when its value changed since the previous frame.
 */
using ValdaNo.Services;
using TMPro;
using UnityEngine;

namespace ValdaNo.UI
{
  /// <summary>
  /// Shows information on the current context.
  /// </summary>
  public class PlayerStatsWidget : MonoBehaviour
  {
    public CurrencyWidget cash;
    public NumberWidget prestige;
    public NumberWidget researchPoints;

    /// <summary>
    /// Starting at -1 makes the first frame after loading refresh all three displays unless a value
    /// really is -1.
    /// </summary>
    private long curBalance = -1;
    private float curPrestige = -1;
    private float curRPs = -1;

    private void Update()
    {
      if(Game.isLoading)
      {
        return;
      }

      if (curBalance != Game.studio.cash)
      {
        cash?.Set(Game.studio.cash);
      }

      if (curPrestige != Game.studio.prestige)
      {
        prestige?.Set(Game.studio.prestige);
      }

      if (curRPs != Game.studio.researchPoints)
      {
        researchPoints?.Set(Mathf.FloorToInt(Game.studio.researchPoints));
      }

      curBalance = Game.studio.cash;
      curPrestige = Game.studio.prestige;
      curRPs = Game.studio.researchPoints;
    }
  }
}

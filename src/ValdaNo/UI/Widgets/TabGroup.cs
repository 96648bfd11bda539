/*
 * Keeps a set of toggles in step with panels shown through a GuiPanelSwapper: turning a toggle on
 * switches every other off and swaps to its panel, and clicking the active toggle cannot turn it
 * off. On enable it closes all panels and opens one chosen tab; InstantSwapTo can pick a tab and
 * optionally lock it for the next enable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
  /// <summary>
  /// Handles visual transitions between panels part of the GuiPanelSwapper.
  /// </summary>
  public class TabGroup : MonoBehaviour
  {
    [Serializable]
    public class Tab
    {
      public Toggle toggle;
      public GuiPanel panel;
    }

    public List<Tab> tabs = new List<Tab>();
    public GuiPanelSwapper swapper;
    public OptInt defaultTab;
    public bool animateOnOpen;

    private bool forced;
    private GuiPanel locked;

    public void InstantSwapTo(GuiPanel panel, bool locked = false)
    {
      // A lock makes only that tab interactable and is chosen first in OnEnable, which then clears
      // it, so it lasts until the next enable.
      this.locked = locked ? panel : null;
      // Stops Awake from switching off the toggles set here when this runs before Awake.
      forced = true;
      tabs.ForEach(tab => tab.toggle.SetIsOnWithoutNotify(tab.panel == panel));
      tabs.ForEach(tab => Validate(tab));
      swapper.InstantSwapTo(panel);
    }

    private void Validate(Tab tab)
    {
      if (locked != null)
      {
        tab.toggle.interactable = tab.panel == locked;
        return;
      }

      tab.toggle.interactable = tab.toggle.GetComponents<IConstraint>().Aggregate(true, (current, constraint) => current & constraint.Evaluate());
    }

    private void Awake()
    {
      tabs.ForEach(tab => tab.toggle.onValueChanged.AddListener(value => TabStateChanged(value, tab)));
      if (!forced)
      {
        tabs.ForEach(tab => tab.toggle.SetIsOnWithoutNotify(false));
      }
    }

    private void OnEnable()
    {
      tabs.ForEach(tab => Validate(tab));
      // Tab choice order: the locked tab, then the first visible, interactable tab already on,
      // then defaultTab with its index capped at the last tab, then the first visible,
      // interactable tab.
      Tab onTab = tabs.FirstOrDefault(t => t.panel == locked);
      if (onTab == null)
      {
        onTab = tabs.FirstOrDefault(t => t.toggle.gameObject.activeInHierarchy && t.toggle.interactable && t.toggle.isOn);
      }
      if (onTab == null)
      {
        onTab = defaultTab.active ? tabs[Mathf.Min(defaultTab.value, tabs.Count - 1)] : null;
      }
      if (onTab == null)
      {
        onTab = tabs.FirstOrDefault(t => t.toggle.gameObject.activeInHierarchy && t.toggle.interactable);
      }
      locked = null;

      foreach (Tab t in tabs)
      {
        var isOnTab = t == onTab;
        t?.toggle.SetIsOnWithoutNotify(isOnTab);
        t?.panel.InstantClose();
      }

      if (onTab == null || onTab.panel.state == GuiPanel.States.OPENING || onTab.panel.state == GuiPanel.States.OPENED)
      {
        return;
      }

      if (animateOnOpen)
      {
        swapper.SwapTo(onTab.panel);
      }
      else
      {
        swapper.InstantSwapTo(onTab.panel);
      }
    }

    private void OnDisable()
    {
      // Toggles and panels are reset on disable only when a default tab is configured.
      if(!defaultTab.active)
      {
        return;
      }

      foreach (Tab t in tabs)
      {
        t?.toggle.SetIsOnWithoutNotify(false);
        t?.panel.InstantClose();
      }
    }

    private void TabStateChanged(bool value, Tab tab)
    {
      if (value)
      {
        tabs.ForEach(t => t.toggle.SetIsOnWithoutNotify(t == tab));
        swapper.SwapTo(tab.panel);
      }
      else
      {
        // Turning off the active tab is undone, so clicking it again keeps it on.
        tab.toggle.SetIsOnWithoutNotify(true);
      }
    }
  }
}

/*
 * Displays one marketing campaign option for a movie as a toggle, with its description, icon, cost
 * and per-segment coverage. Set reads the task template, fills every segment widget and enables
 * the toggle only when the template's tech requirements are met. Toggle changes are forwarded to a
 * callback assigned through IToggleBacked, while ForceToggled changes the state without notifying
 * it.
 */
using System.Collections.Generic;
using ValdaNo.Data;
using ValdaNo.Research;
using ValdaNo.Rules;
using ValdaNo.Services;
using ValdaNo.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
  public class MarketingCampaignWidget : MonoBehaviour, IInteractable, IToggleBacked
  {
    public Toggle toggle;
    [Space]
    public IconWidget icon;
    public LocTextWidget desc;
    public CurrencyWidget cost;
    [Space]
    public List<SegmentCoverageWidget> segments;

    private UnityEngine.Events.UnityAction<bool> callback;
    private TaskTemplate template;

    private void Awake()
    {
      if (toggle != null)
      {
        toggle.onValueChanged.AddListener(OnToggleChanged);
      }
    }

    public void Set(string templateId, string movieId)
    {
      template = TaskSvc.I.Template(templateId);

      desc?.Set(template.cardKey, TaskSvc.I);

      icon?.Set(template.iconKey, TaskSvc.I);

      cost?.Set(TaskSvc.GetCost(templateId, movieId));

      var movie = (PlayerMovie)MoviesSvc.I[movieId];
      var segmentSize = MarketingSvc.campaignSegmentSize;
      for (int i = 0; i < DB.marketing["segments"].Count; i++)
      {
        var segId = DB.marketing["segments"][i];
        segments[i].SetSegment(segId, segmentSize);
        for (int j = 0; j < segments[i].marketLines.Count; j++)
        {
          segments[i].SetData(j, j < movie.markets.Count ? MarketingSvc.I.GetCoverage(movie, movie.markets[j], templateId, i) : 0, j < movie.markets.Count ? segmentSize : 0);
        }
      }

      toggle.interactable = TechSvc.I.CheckReqs(template.techReqs);
    }

    public bool interactable
    {
      get
      {
        return toggle.interactable;
      }
      set
      {
        toggle.interactable = value;
      }
    }

    public ToggleGroup group
    {
      set
      {
        toggle.group = value;
      }
    }

    UnityEngine.Events.UnityAction<bool> IToggleBacked.onToggleChange
    {
      set
      {
        callback = value;
      }
    }

    bool IToggleBacked.isOn => toggle.isOn;

    public void ForceToggled(bool state)
    {
      // SetIsOnWithoutNotify skips onValueChanged, so the forwarded callback is not invoked.
      toggle.SetIsOnWithoutNotify(state);
    }

    private void OnToggleChanged(bool v)
    {
      callback?.Invoke(v);
    }
  }
}

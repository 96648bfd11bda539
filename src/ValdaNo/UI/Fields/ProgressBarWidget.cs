/*
 * Drives a filled Image as a progress bar and reports visibility and value changes to an optional
 * live-control FX profile. Set stores the value times scale, draws it through Show and colours the
 * fill from the first matching ColorData band. Show maps the value to fillAmount after reserving
 * pixel-sized caps and pads at the ends, so the fill is not a plain linear fraction of the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelraNix.UI;
using WelraNix.UI.LiveControls;
using ValdaNo.Localization;
using ValdaNo.Services;
using ValdaNo.UI.UStyles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
  public class ProgressBarWidget : MonoBehaviour, ILiveControl<float>
  {
    public Image overlay = null;
    public Image fill = null;
    public NullableWidget nullable;
    public float current = 1f;
    [Header("Value Min/Max")]
    public float min = 0f;
    public float max = 100f;
    /// <summary>
    /// minPad is a pixel length that fills in step as the value rises from min to minPadTo; maxPad
    /// fills in step as it rises from maxPadFrom to max.
    /// </summary>
    [Header("Value Padding")]
    public float minPadTo = 0f;
    public float minPad = 0f;
    [Space]
    public float maxPadFrom = 100f;
    public float maxPad = 0f;
    [Header("Caps")]
    public float minCap = 0f;
    public float maxCap = 0f;
    [Header("Visuals")]
    public bool useScaleForRange = false;
    public float scale = 1f;
    /// <summary>
    /// A band matches when range.x &lt;= reference &lt; range.y, so a value exactly equal to
    /// range.y falls to a later band.
    /// </summary>
    public List<ColorData> colorData;
    [Header("FX")]
    public LiveControlProfile fxProfile;

    private bool nullValue;

    private void OnValidate()
    {
      Set(current);
    }

    private void Reset()
    {
      // Try to find overlay image automatically
      overlay = GetComponentsInChildren<Image>().FirstOrDefault(i => i.type == Image.Type.Filled);
    }

    LiveControlProfile ILiveControl.profile => fxProfile;
    public ILiveControlState state { get; } = new LiveControlStateFlt();
    Transform ILiveControl.transform => transform;

    public float value => current;

    public float display
    {
      set
      {
        Show(value);
      }
    }

    public bool isNull => nullValue;

    private void OnEnable()
    {
      fxProfile?.SignalState(this, LcStates.VISIBLE);
    }

    private void OnDisable()
    {
      fxProfile?.SignalState(this, LcStates.HIDDEN);
    }

    public void Set(float min, float max, float currentValue)
    {
      this.min = min;
      this.max = max;
      Set(currentValue);
    }

    public void Set(float? value)
    {
      // On null the stored value becomes 0 and isNull true, but Show is not called, so the bar
      // keeps its previous fill.
      if (nullable != null && nullable.CheckForNull(value))
      {
        nullValue = true;
        current = 0;
        fxProfile?.SignalValue(this, LcChange.AUTO);
        return;
      }

      nullValue = false;
      current = value ?? 0;

      // Bands are matched against the unscaled input unless useScaleForRange is on: input 0.5 with
      // scale 100 draws 50 but matches bands against 0.5.
      float colorRefVal = current;
      current = current * scale;
      Show(current);

      if (useScaleForRange)
      {
        colorRefVal = colorRefVal * scale;
      }

      // set color
      if (fill != null && colorData.Count > 0)
      {
        var data = colorData.FirstOrDefault(data =>
          colorRefVal >= data.range.x &&
        colorRefVal < data.range.y);

        if (data != null)
        {
          fill.color = data.color;
        }
      }

      fxProfile?.SignalValue(this, LcChange.AUTO);
    }

    private void Show(float value)
    {
      float fillPerc = Normalize(min, max, value);

      float remainingFullBarPerc = 1f;
      float minCapPerc = PixelToNormalized(minCap);
      float maxCapPerc = PixelToNormalized(maxCap);
      remainingFullBarPerc -= (minCapPerc + maxCapPerc);

      float minPadPerc = PixelToNormalized(minPad);
      float maxPadPerc = PixelToNormalized(maxPad);
      float minPadEnd = Normalize(min, max, minPadTo);
      float maxPadEnd = Normalize(min, max, maxPadFrom);
      remainingFullBarPerc -= (minPadPerc + maxPadPerc);

      // Each pad fills in proportion to how far the value is into its zone: with min 0, max 100
      // and minPadTo 20, a value of 10 gives minPadRatio 0.5; a zone end of 0 or 1 uses a divisor
      // of 1.
      float minPadRatio = Mathf.Min(fillPerc, minPadEnd) / (minPadEnd == 0 ? 1 : minPadEnd);
      float maxPadRatio = Mathf.Max(fillPerc - maxPadEnd, 0) / (1 - maxPadEnd == 0 ? 1 : 1 - maxPadEnd);

      float normFillDistance = fillPerc * remainingFullBarPerc;
      // On a 200 px horizontal bar with 10 px caps and no pads, each cap is 0.05 and the span 0.9,
      // so a half value gives 0.05 + 0.45 = 0.5 and a full one 0.95, leaving the max cap unfilled.
      float fillResult = minCapPerc + (minPadPerc * minPadRatio) + normFillDistance + (maxPadPerc * maxPadRatio);

      overlay.fillAmount = fillResult;
    }

    private float PixelToNormalized(float value)
    {
      RectTransform rect = ((RectTransform)transform);
      float maxValue = 1;
      switch (overlay.fillMethod)
      {
        case Image.FillMethod.Vertical:
          maxValue = rect.rect.height;
          break;
        case Image.FillMethod.Horizontal:
          maxValue = rect.rect.width;
          break;
        case Image.FillMethod.Radial90:
          maxValue = 90; // inaccurate
          break;
        case Image.FillMethod.Radial180:
          maxValue = 180; // inaccurate
          break;
        case Image.FillMethod.Radial360:
          maxValue = 360; // inaccurate
          break;
      }

      return value / maxValue;
    }

    private float Normalize(float min, float max, float value)
    {
      return (Mathf.Clamp(value, min, max) - min) / (max - min);
    }

    [Serializable]
    public class ColorData
    {
      public Vector2 range;
      public ColorSwatch color;
    }
  }
}

/*
 * Shows a string in a TextMeshPro field and reports visibility and value changes to an optional
 * live-control FX profile. Set stores the text and writes it to the field, while the display
 * setter writes to the field only, so the reported value can differ from what is on screen.
 */
using WelraNix.UI;
using WelraNix.UI.LiveControls;
using ValdaNo.Localization;
using ValdaNo.UI.UStyles;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace ValdaNo.UI
{
  public class RawTextWidget : MonoBehaviour, ILiveControl<string>
  {
    [FormerlySerializedAs("control")]
    public TMP_Text field = null;
    public NullableWidget nullable;
    [Header("FX")]
    public LiveControlProfile fxProfile;

    private string text;

    private void Reset()
    {
      field = GetComponent<TMP_Text>();
    }

    ILiveControlState ILiveControl.state { get; } = new LiveControlStateStr();
    LiveControlProfile ILiveControl.profile => fxProfile;
    string ILiveControl <string>.value => text;

    string ILiveControl<string>.display
    {
      set
      {
        field.text = value;
      }
    }

    /// <summary>
    /// Looks at the on-screen text rather than the stored value, so it follows whatever display
    /// last wrote.
    /// </summary>
    bool ILiveControl<string>.isNull => field.text.IsFilled() == false;

    Transform ILiveControl.transform => transform;

    private void OnEnable()
    {
      fxProfile?.SignalState(this, LcStates.VISIBLE);
    }

    private void OnDisable()
    {
      fxProfile?.SignalState(this, LcStates.HIDDEN);
    }

    public void Set(string text)
    {
      // A null per the NullableWidget clears both the stored and the shown text to empty.
      if (nullable != null && nullable.CheckForNull(text))
      {
        this.text = "";
        field.text = "";
        fxProfile?.SignalValue(this, LcChange.AUTO);
        return;
      }

      this.text = text;
      field.text = text;
      fxProfile?.SignalValue(this, LcChange.AUTO);
    }

    public void SetColor(Color color)
    {
      if (field != null)
      {
        field.color = color;
      }
    }

    public void SetColor(ColorSwatch swatch)
    {
      if (field != null && swatch != null)
      {
        field.color = swatch.color;
      }
    }
  }
}

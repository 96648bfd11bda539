/*
 * Shows a float as the fillAmount of an Image, mapped linearly from a configurable range, and
 * signals visibility and value changes to an optional live-control FX profile. Set stores the
 * value in at and redraws; SetRange changes the range and redraws the stored value; the display
 * setter draws a value without storing it.
 */
using WelraNix.UI;
using WelraNix.UI.LiveControls;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
  /// <summary>
  /// Adjusts the fill size of images by a given value.
  /// </summary>
  [RequireComponent(typeof(RectTransform))]
  public class RangeFillerWidget : MonoBehaviour, ILiveControl<float>
  {
    public NullableWidget nullable;
    public RectTransform area;
    public Image bar;
    public Vector2 range = new Vector2(0, 1);

    [Header("FX")]
    public LiveControlProfile fxProfile;

    [Header("Test")]
    [SerializeField] private float at = 1f;

    private bool pending;

    public float current => at;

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

    public bool isNull => false;

    private RectTransform rt => bar.transform as RectTransform;

    private void Reset()
    {
      area = transform.parent as RectTransform;
      bar = transform.GetComponent<Image>();
    }

    private void OnValidate()
    {
      if (bar == null || area == null)
      {
        return;
      }

      // Previews only outside play mode, and only once both bar and area are assigned.
      if (Application.isPlaying == false)
      {
        Set(at);
      }
    }

    private void OnEnable()
    {
      fxProfile?.SignalState(this, LcStates.VISIBLE);
    }

    private void OnDisable()
    {
      fxProfile?.SignalState(this, LcStates.HIDDEN);
    }

    private void Update()
    {
      if (pending)
      {
        Show(at);
      }
    }

    private void Show(float value)
    {
      // Only the upper end is capped: with range (10, 20), a value of 15 gives 0.5 and 25 gives 1.
      bar.fillAmount = Mathf.Min(1f, (value - range.x) / (range.y - range.x));
    }

    private void Refresh()
    {
      Show(at);
      if (DetectZeroScale(out pending))
      {
        return;
      }

      var root = area.GetRootSpaceRect();
      this.rt.SetRootSpaceRect(root);

      var normAt = Mathf.Min(1, (at - range.x) / (range.y - range.x));
      bar.fillAmount = normAt;

      fxProfile?.SignalValue(this, LcChange.AUTO);
    }

    private bool DetectZeroScale(out bool isZeroScale)
    {
      isZeroScale = transform.lossyScale.x == 0 || transform.lossyScale.y == 0;
      return isZeroScale;
    }

    public void Set(float? at)
    {
      // A null per the NullableWidget sets at to 0 without redrawing, so the bar keeps its last
      // fill.
      if (nullable != null && nullable.CheckForNull(at))
      {
        this.at = 0;
        fxProfile?.SignalValue(this, LcChange.AUTO);
        return;
      }

      this.at = at ?? 0;
      fxProfile?.SignalValue(this, LcChange.AUTO);
      Show(this.at);
    }

    public void SetRange(float min, float max)
    {
      range = new Vector2(min, max);
      Show(at);
    }
  }
}

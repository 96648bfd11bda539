/*
 * Marks a UI element as the target of the tutorial step named by stepId. While enabled it is
 * registered with TutorialSvc under that id, and area is referenceRect when set, else its own
 * rect. In the editor it refits its own rect to referenceRect with the margin. Awake subscribes to
 * whichever watched controls are set, and any of their events runs the callback given through
 * SetCallback.
 */
using System;
using WelraNix;
using WelraNix.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI.Tutorials
{
public class TutorialFocus : MonoBehaviour
{
    public string stepId        = "UNSET";
    public OptFloat margin       = new();
    [Space]
    public RectTransform referenceRect;
    public OptFloat offset;
    [Space]
    public AlignmentAxis anchor = AlignmentAxis.Bottom;

    public GuiWindow        window          { get; private set; }
    public TMP_InputField   watchedText;
    public Button           watchedButton;
    public MonoBehaviour    watchedSelector;
    public BetterSlider     watchedSlider;
    public Toggle           watchedToggle;

    public RectTransform area => referenceRect != null ? referenceRect : (RectTransform) transform;

    private Action callback;

    private void OnValidate()
    {
        if (Application.isPlaying) return;

        if (transform is not RectTransform) Debug.LogError("NOT A RECTTRANSFORM: " + name);

        Recompute();
    }

    /// <summary>
    /// Needs a parent Canvas; 0 is passed to Get, and a null margin also yields 0.
    /// </summary>
    [ContextMenu("Recompute")]
    public void Recompute()
    {
        if (referenceRect != null && GetComponentInParent<Canvas>() != null)
            ((RectTransform) transform).FitToOther(referenceRect, margin?.Get(0) ?? 0);
    }

    private void OnEnable() => TutorialSvc.I.RegisterFocus(this);

    private void OnDisable() => TutorialSvc.I.UnregisterFocus(this);

    /// <summary>
    /// Listeners are added once and call through the callback field, so SetCallback can swap or
    /// clear the target without resubscribing.
    /// </summary>
    private void Awake()
    {
        window = GetComponentInParent<GuiWindow>();
        watchedText?.onEndEdit.AddListener(_ => callback?.Invoke());
        watchedButton?.onClick.AddListener(() => callback?.Invoke());

        if (watchedSelector is ISingleSelector s) s.onSelected += () => callback?.Invoke();

        watchedSlider?.onEndEdit.AddListener(_ => callback?.Invoke());
        watchedToggle?.onValueChanged.AddListener(_ => callback?.Invoke());
    }

    public bool hasWatch =>
        watchedButton != null || watchedSelector != null || watchedSlider != null || watchedToggle != null ||
        watchedText   != null;

    /// <summary>
    /// Checks the button first, then the slider, then the toggle; a focus with none of these counts
    /// as interactable.
    /// </summary>
    public bool interactable
    {
        get
        {
            Selectable s = watchedButton ?? (Selectable) watchedSlider ?? watchedToggle;
            return s == null || s.interactable;
        }
    }

    public void SetCallback(Action callback) => this.callback = callback;
}
}

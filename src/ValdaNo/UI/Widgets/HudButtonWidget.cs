/*
 * Clears the window stack, stacks the target window and locks the optional LockableWidget while
 * that window is in the stack. Leaving the stack unlocks it, and each frame the button's
 * interactability is recomputed from its constraints.
 */
using System.Linq;
using ValdaNo.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
  /// <summary>
  /// Opens a given window, with support for constraints.
  /// 
  /// This widget will destack all other windows on triggering.
  /// </summary>
  public class HudButtonWidget : MonoBehaviour
  {
    public Button button;
    public LockableWidget lockable;
    public GuiWindow target;

    private void Reset()
    {
      button = GetComponent<Button>();
    }

    private void Awake()
    {
      button.onClick.AddListener(() => Trigger());
    }

    private void Start()
    {
      // Removing first keeps at most one Unlock listener from this instance on the exit event.
      WindowStacker.I.onExit.RemoveListener(Unlock);
      WindowStacker.I.onExit.AddListener(Unlock);
    }

    private void Update()
    {
      Validate();
    }

    private void Unlock()
    {
      if (lockable != null)
      {
        lockable.SetLocked(false);
      }
    }

    private void Trigger()
    {
      WindowStacker.I.DestackAll();
      target.Stack();
      if (lockable != null)
      {
        lockable.SetLocked(WindowStacker.I.IsIn(target));
      }
    }

    private void Validate()
    {
      // Every IConstraint on the button's object is evaluated, since & does not short-circuit;
      // with none attached the button stays interactable.
      button.interactable = button.gameObject.GetComponents<IConstraint>().Aggregate(true, (current, constraint) => current & constraint.Evaluate());
    }
  }
}

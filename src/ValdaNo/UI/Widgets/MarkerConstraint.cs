/*
 * Sets its Selectable's interactability from whether every listed marker passes MarkerSvc's check,
 * on enable and optionally every frame, but only while a game is running. As an IConstraint, other
 * widgets can also call Evaluate directly.
 */
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Gameplay;
using ValdaNo.Services;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ValdaNo.UI
{
  /// <summary>
  /// This behaviour controls the interactability of its selectable,
  /// based on whether all of its markers are set.
  /// </summary>
  public class MarkerConstraint : MonoBehaviour, IConstraint
  {
    public Selectable selectable;
    [FormerlySerializedAs("autoRefresh")]
    public bool onUpdate;
    public List<string> markers;
    public bool onEnable = true;

    private void OnValidate()
    {
      // Fills selectable from the same object in the editor when it is unset.
      if (selectable is null)
      {
        selectable = GetComponent<Selectable>();
      }
    }

    private void OnEnable()
    {
      if (!Game.isInGame || !onEnable)
      {
        return;
      }

      selectable.interactable = Evaluate();
    }

    private void Update()
    {
      if (!Game.isInGame || !onUpdate)
      {
        return;
      }

      selectable.interactable = Evaluate();
    }

    public bool Evaluate()
    {
      // An empty marker list evaluates to true.
      return markers.Aggregate(true, (current, id) => current & MarkerSvc.I.Check(id));
    }
  }
}

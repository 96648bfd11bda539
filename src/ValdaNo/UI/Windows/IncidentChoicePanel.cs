/*
 * One selectable incident choice: a toggle in a shared group plus description and effect texts. It
 * reports its choice id to a callback when the toggle turns on.
 */
using WelraNix.Quests;
using ValdaNo.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
public class IncidentChoicePanel : MonoBehaviour
{
	// Fields
	//-------

    public Toggle           toggle;
    public LocTextWidget    desc;
    public LocTextWidget    effect;

    Action<string> onSelected;
    string choiceId;


	// Callbacks
	//----------

    void Awake()
    {
        toggle?.onValueChanged.AddListener(OnValueChanged);
    }
    

    void OnValueChanged(bool value)
    {
        // Only a toggle turning on reports, so switching within the group sends just the newly
        // chosen id.
        if (value)
            onSelected?.Invoke(choiceId);
    }


	// Implementation
	//---------------

    public void Set(ToggleGroup group, string id, string descKey, string effectKey, Action<string> callback,
        object arg01 = null, object arg02 = null, object arg03 = null, object arg04 = null, object arg05 = null, object arg06 = null )
    {
        // Set can be called again; it replaces the id and callback that the toggle listener uses.
        choiceId = id;
        onSelected = callback;

        toggle.group = group;

        desc?  .Set(descKey, null, null, arg01, arg02, arg03, arg04, arg05, arg06);
        effect?.Set(effectKey, null, null, arg01, arg02, arg03, arg04, arg05, arg06);
    }
}
}

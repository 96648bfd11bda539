/*
 * Asset listing tutorial steps in the order TutorialSvc checks them; each step has an id, a block
 * type that picks its canvas, and a text key.
 */
using System.Collections.Generic;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.UI.Tutorials
{
[CreateAssetMenu(fileName = "TutorialBlock", menuName = "ValdaNo/Tutorials/Block")]
public class TutorialBlock : ScriptableObject
{
    public List<Step> steps;

    [System.Serializable]
    public class Step
    {
        public string      stepId;
        public BlockTypes type;
        public string      contentKey;
    }
}
}

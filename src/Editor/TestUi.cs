/*
 * Pushes number into numberWidget from the TEST menu, and on every inspector change while a widget
 * is assigned.
 */
using UnityEngine;
using ValdaNo.UI;

public class TestUi : MonoBehaviour
{
    public bool aaa;
    public float number;
    public NumberWidget numberWidget;

    [ContextMenu("TEST")]
    public void Test()
    {
        numberWidget.Set(number);
    }

    public void OnValidate()
    {
        if (numberWidget != null)
            Test();
    }
}

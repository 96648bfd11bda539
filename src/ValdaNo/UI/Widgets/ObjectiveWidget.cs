/*
 * Holds references to a description and success and failure icons, with no behaviour.
 */
using UnityEngine;

namespace ValdaNo.UI
{
  public class ObjectiveWidget : MonoBehaviour
  {
    public LocTextWidget description;
    public RawIconWidgetOLD successIcon;
    public RawIconWidgetOLD failureIcon;
  }
}

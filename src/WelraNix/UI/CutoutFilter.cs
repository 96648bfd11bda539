using UnityEngine;

namespace WelraNix.UI
{
    // While enabled, lets the pointer reach the controls under the cutout hole (the raycaster's part).
    public class CutoutFilter : MonoBehaviour
    {
    }
}

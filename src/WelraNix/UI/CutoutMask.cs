using UnityEngine.UI;

namespace WelraNix.UI
{
    // The graphic whose rect is the hole cut in a darkening overlay (the stencil inversion is the renderer's part).
    public class CutoutMask : Image
    {
    }
}

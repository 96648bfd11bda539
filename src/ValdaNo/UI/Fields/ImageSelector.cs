using ValdaNo.Data;
using UnityEngine;

namespace ValdaNo.UI
{
  /// <summary>
  /// A selector for images within a given image scope.
  /// </summary>
  public class ImageSelector : RichSelector<string, ImageWidget>
  {
    private IImageScope scope;

    public override bool hasSelection => single != null;

    public void SetScope(IImageScope scope)
    {
      this.scope = scope;
    }

    /// <summary>
    /// Reads scope at setup time, so SetScope must come before the elements are built.
    /// </summary>
    protected override void SetupElement(string id, ImageWidget widget)
    {
      widget.Set(id, scope);
    }
  }
}

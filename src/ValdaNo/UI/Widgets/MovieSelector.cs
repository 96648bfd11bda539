using System;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Services;
using ValdaNo.UI;
using Steamworks;
using UnityEngine;

namespace ValdaNo.UI
{
  /// <summary>
  /// Displays a list of selectable movie elements from a pool,
  /// allowing the user to choose exactly one at a time.
  /// </summary>
  public class MovieSelector : RichSelector<PlayerMovie, MovieWidget>
  {
    private Func<PlayerMovie, float?> pricing;

    /// <summary>
    /// A selection exists only while the single selected element is non-null.
    /// </summary>
    public override bool hasSelection => single != null;

    protected override void SetupElement(PlayerMovie movie, MovieWidget widget)
    {
      widget.Set(movie?.id);
      // Without a pricing function the widget's price is left untouched.
      if (pricing != null)
      {
        // Pricing may return null for a movie.
        widget.SetPrice(pricing?.Invoke(movie));
      }
    }

    public void SetPricing(Func<PlayerMovie, float?> pricing)
    {
      this.pricing = pricing;
    }
  }
}

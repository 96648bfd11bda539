/*
 * Shows a movie alongside an award icon from AwardsSvc.
 */
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.UI
{
  public class AwardCandidateWidget : MonoBehaviour {
    public MovieWidget movie;
    public IconWidget award;

    //---

    public void Set(string movieId, string awardId)
    {
      movie?.Set(movieId);
      award?.Set(awardId, AwardsSvc.I, AwardsSvc.I);
    }
  }
}

/*
 * Fills one company row (rank, name, logo, CEO, prestige and financial-score bars, combined score)
 * from the distributor services for a company id, and tints the background and key texts when the
 * row is highlighted. Every target widget is optional, so a row prefab can omit any of them.
 */
using System.Linq;

using UnityEngine;

using ValdaNo.UI.UStyles;
using ValdaNo.Services;
using ValdaNo.Data;
using static UnityEngine.Mathf;
using ValdaNo.Entities;
using ValdaNo.Rules;
#pragma warning disable CS0618

namespace ValdaNo.UI 
{
   public class CompanyWidget : MonoBehaviour {
      public RawTextWidget ranking;
      public RawTextWidget companyName;
      public ImageWidget companyLogo;
      public RawTextWidget companyCeo;
      public ProgressBarWidget prestigeBar;
      public ProgressBarWidget finScoreBar;

      public RawTextWidget score;

      [Header("Visuals")]
      public IconWidget background;
      public ColorSwatch backgroundOn;
      public ColorSwatch backgroundOff;

      public ColorSwatch textOn;
      public ColorSwatch textOff;

      /// <summary>
      /// A ranking of -1 leaves the rank text as it was, so callers that don't rank can still
      /// refresh the rest.
      /// </summary>
      public void Set(string id, int ranking = -1, bool highlighted = false) {
         if(ranking != -1) this.ranking?.Set("#"+ranking.ToString());
         var item = DistribSvc.I.Distributor(id);
         
         companyName?.Set( DistribSvc.I.Name(id));
         companyLogo?.Set(item.logo, ImgDB.logos);

         // A CEO is looked up only for the player's studio, as the first staffer whose role is
         // "ceo". For any other id, staffId stays null and the CEO text is set from whatever the
         // indexer returns for null, read through ?.name.
         var staffId = id != "player-studio" ? null : Game.studio.staffIds.FirstOrDefault( staffId => StaffSvc.I[staffId].roleId=="ceo" );
         var staffer = StaffSvc.I[staffId];
         companyCeo?.Set(staffer?.name);

         prestigeBar?.Set(item.prestige);
         finScoreBar?.Set(item.finScore);
         // The score is the two bar values summed, scaled by 10 and rounded, e.g. prestige 0.42
         // and finScore 0.35 give 0.77 × 10 = 7.7, shown as "8".
         score?.Set( RoundToInt( (item.prestige + item.finScore)*10 ).ToString() );

         // Colours are applied only when both swatches of a pair are assigned, so a row without
         // swatches keeps its authored colours.
         if(backgroundOn!=null && backgroundOff!=null) {
            background?.SetColor(highlighted ? backgroundOn : backgroundOff);
         }

         if(textOn != null && textOff!= null) {
            this.ranking?  .SetColor(highlighted ? textOn : textOff);
            companyName?.SetColor(highlighted ? textOn : textOff);
            score?.        SetColor(highlighted ? textOn : textOff);
         }
      }
   }
}

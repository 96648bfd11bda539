/*
 * Shows a movie's critic and audience results, either all at once or as a timed reveal. OnEnable
 * reads the bound movie and picks one icon per score by threshold. It then fills one review row
 * per magazine review and hides any unused rows. When animated is set, the rows fade in one after
 * another while their numbers spin. After all rows, the critic panel opens and then the audience
 * panel. The skip overlay stays visible until the sequence finishes, and clicking it jumps to the
 * final state.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ValdaNo;
using ValdaNo.Services;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ValdaNo.UI {
    /// <summary>
    /// Each review row needs matching entries in scoreFields, blurbFields and reviewCanvasGroups,
    /// because all three lists are read with the same index. The loops run up to scoreFields.Count,
    /// so the other two lists must be at least that long.
    /// </summary>
    [RequireComponent(typeof(MovieBinding))]
    public class ReviewPanel: MonoBehaviour {
    
    	#region References
    
    	public MovieBinding binding;
    
    	public Button skipOverlay;
    	
    	public bool animated = true;
    	[Space]
    	public List<TextMeshProUGUI> scoreFields;
    	public List<LocTextWidget> blurbFields;
    	public List<CanvasGroup> reviewCanvasGroups;
    	
    	[Space]
    	public GuiPanel avocadoPanel;
    	public NumberWidget avocadoScore;
    	public RectTransform avocadoFreshA;
    	public RectTransform avocadoFreshB;
    	public RectTransform avocadoStale;
    	public float avocadoThresholdA = 8;
    	public float avocadoThresholdB = 6;
    	
    	[Space]
    	public GuiPanel sodaPanel;
    	public NumberWidget sodaScore;
    	public RectTransform sodaFullA;
    	public RectTransform sodaFullB;
    	public RectTransform sodaEmpty;
    	public float sodaThresholdA = 8;
    	public float sodaThresholdB = 6;
    	
    	[Header("Tweening")]
    	public float counterDuration;
    	public float fadeDuration;
    	public int counterLoops;
    	public Ease easeType;
    
    	/// <summary>
    	/// Created again on every OnEnable, but only when animated is set; otherwise it keeps
    	/// whatever value it had before.
    	/// </summary>
    	private Sequence tweenSequence;
    
    	private PlayerMovie movie => binding.movie;
    
    	private void Reset() => binding = GetComponent<MovieBinding>();
    	        
        private void Awake() {
        	skipOverlay.onClick.AddListener(JumpToReviewEnd);
    	}
    	        
    	#endregion
    
    	/// <summary>
    	/// Completes the running sequence so every row shows its final value, then opens both score
    	/// panels at once without their opening animation. It does nothing in non-animated mode.
    	/// </summary>
    	private void JumpToReviewEnd() {
    		if (animated) {
    			tweenSequence.Complete();
    			avocadoPanel.InstantOpen();
    			sodaPanel.InstantOpen();	
    		}
    	}
    
    	/// <summary>
    	/// The three icon conditions are exclusive. With the default thresholds of 8 and 6, a
    	/// critics score of 7 fails the A test, passes the B test and fails the stale test, so only
    	/// avocadoFreshB is shown.
    	/// </summary>
    	public void OnEnable() {
    		var avocadoValue = movie.criticsScore;
    		avocadoFreshA.gameObject.SetActive(avocadoValue >= avocadoThresholdA);
    		avocadoFreshB.gameObject.SetActive(avocadoValue >= avocadoThresholdB && avocadoValue < avocadoThresholdA);
    		avocadoStale.gameObject.SetActive(avocadoValue < avocadoThresholdB);
    		avocadoScore.Set(movie.criticsScore);
    
    		var sodaValue = movie.audienceScore;
    		sodaFullA.gameObject.SetActive(sodaValue >= sodaThresholdA);
    		sodaFullB.gameObject.SetActive(sodaValue >= sodaThresholdB && sodaValue < sodaThresholdA);
    		sodaEmpty.gameObject.SetActive(sodaValue < sodaThresholdB);
    		sodaScore.Set(movie.audienceScore);
    
    		// The panels are closed instantly here so that the callbacks appended later can play
    		// their opening.
    		if (animated) avocadoPanel.InstantClose();
    		if (animated) sodaPanel.InstantClose();
    
    		// SetUpdate(true) makes the sequence ignore Time.timeScale, so the reveal still plays
    		// while the game is paused.
    		if (animated) tweenSequence = DOTween.Sequence().SetUpdate(true);
    		if (animated) skipOverlay.gameObject.SetActive(true);
    		var loopCount = Mathf.Min(scoreFields.Count, movie.magReviews.Count);
    		for (var i = 0; i < loopCount; i++) {
    			reviewCanvasGroups[i].gameObject.SetActive(true);
    			if (animated) {
    				reviewCanvasGroups[i].alpha = 0;
    				// Append puts each row's fade after the previous row's. Join runs that row's
    				// number counter at the same time as its fade.
    				tweenSequence
    					.Append(reviewCanvasGroups[i].DOFade(1, fadeDuration).SetUpdate(true))
    					.Join(ScoreAnimation(movie.magReviews[i].score, scoreFields[i]));
    					blurbFields[i].Set(movie.magReviews[i].blurbKey);
    			} else {
    				scoreFields[i].text = movie.magReviews[i].score.ToString("0.0");
    				blurbFields[i].Set(movie.magReviews[i].blurbKey);
    			}
    		}
    
    		// Appended after every row, so the panels open only once all reviews have been
    		// revealed.
    		if (animated) tweenSequence.AppendCallback(() => { avocadoPanel.Open(); });
    		else avocadoPanel.InstantOpen();
    		if (animated) tweenSequence.AppendCallback(() => { sodaPanel.Open(); });
    		else sodaPanel.InstantOpen();
    		
    		// Hides the rows left over when the movie has fewer reviews than there are score
    		// fields.
    		for (var i = loopCount; i < scoreFields.Count; i++) reviewCanvasGroups[i].gameObject.SetActive(false);
    		if (animated) tweenSequence.OnComplete(() => { skipOverlay.gameObject.SetActive(false); });
    	}
    	
    	/// <summary>
    	/// Tweens a raw value from 0 to counterLoops*21 + score*2. DisplayReviewValue wraps that
    	/// value every 21 units, so the counter runs through 0.0 to 10 counterLoops times and stops
    	/// on the score. For example, counterLoops 2 and score 7.5 give an end value of 57; 57 % 21
    	/// is 15, and 15 / 2 is 7.5.
    	/// </summary>
    	private Tweener ScoreAnimation(float score, TMP_Text field) {
    		return DOTween.To(x => DisplayReviewValue(x, field), 0f, counterLoops * 7 * 3f + score * 2, counterDuration).SetEase(easeType);
    	}
    
    	/// <summary>
    	/// Rounds the value and wraps it into the range 0 to 20, then halves it, so only half steps
    	/// from 0 to 10 are shown. A score that is not a multiple of 0.5 ends on the nearest half
    	/// step. The value 10 is printed without a decimal.
    	/// </summary>
    	private void DisplayReviewValue(float loopValue, TMP_Text field) {
    		var starValue = (Mathf.RoundToInt(loopValue) % 21) / 2f;
    		field.text = starValue.ToString(starValue >= 10 ? "0" : "0.0");
    	}
    	
    	/// <summary>
    	/// Finishes the reveal early. It is skipped when no sequence exists or when the sequence
    	/// has already completed or is no longer active.
    	/// </summary>
    	public void Close() {
    		if (tweenSequence != null && tweenSequence.IsActive() && !tweenSequence.IsComplete()) tweenSequence.Complete();
    	}
    }
}

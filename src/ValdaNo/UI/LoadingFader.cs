/*
 * Covers loading with a CanvasGroup, using DOTween. FadeOut tweens alpha to 1 and then holds for
 * blackoutDuration. FadeIn tweens alpha back to 0.
 */
using UnityEngine;
using WelraNix.GameFlow;
using DG.Tweening;
using System.Threading.Tasks;

namespace ValdaNo.UI {
public class LoadingFader : MonoBehaviour, ILoadingFader {
	public CanvasGroup canvasGroup;

	[Space]
	public float fadeOutDuration = 0.25f;
	public Ease fadeOutEase = Ease.Linear;

	[Space]
	public float blackoutDuration = 0.25f;

	[Space]
	public float fadeInDuration = 0.25f;
	public Ease fadeInEase = Ease.Linear;


	public async Awaitable FadeOut() {
		Debug.Log("[FADER] Fading out (fade: " + fadeOutDuration + "s, blackout: " + blackoutDuration + "s)");
		// The true argument runs the tween on unscaled time, so the fade still completes when
		// Time.timeScale is zero.
		await canvasGroup.DOFade(1, fadeOutDuration).SetEase(fadeOutEase).SetUpdate(UpdateType.Normal, true).AsyncWaitForCompletion();
		await Task.Delay(System.TimeSpan.FromSeconds(blackoutDuration));
	}

	public async Awaitable FadeIn() {
		Debug.Log("[FADER] Fading in (fade: " + fadeInDuration + "s)");
		await canvasGroup.DOFade(0, fadeInDuration).SetEase(fadeInEase).SetUpdate(UpdateType.Normal, true).AsyncWaitForCompletion();
	}
}
}

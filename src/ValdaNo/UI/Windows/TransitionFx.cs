/*
 * Defines the transition interface that GuiPanel drives: Open, Close, and an inTransition flag
 * polled while waiting, with SetState choosing between the first two. Three implementations
 * follow. One plays a DOTweenAnimation forward or backward, one tweens a RectTransform's scale
 * between zero and one, and one switches a PlayableDirector between open and close timeline
 * assets. Instant calls jump to the end pose without animating.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;

namespace ValdaNo.UI
{
#region abstract
public abstract class TransitionFx : MonoBehaviour
{
	// Accessors
	//----------

    public abstract bool inTransition { get; }


	// Implementation
	//---------------

    public abstract void Open(bool instant = false);
    public abstract void Close(bool instant = false);


    public void SetState(bool open, bool instant = false)
    {
        if (open)
            Open(instant);
        else
            Close(instant);
    }
}
#endregion


#region doTween
public class DoTweenFx : TransitionFx
{
	// Fields
	//-------

    public DOTweenAnimation dotAnimation;
    bool forward;

	// Accessors
	//----------

    public override bool inTransition
    {
        // Warning: this is super slow!
        get
        {
            // An empty tween list leaves allDone true, so no transition is reported.
            bool allDone = true;

            foreach (var tween in dotAnimation.GetTweens())
            {
                // Normalized progress: a 0.5 s tween at 0.25 s gives 0.5, which counts as moving
                // in either direction; at 0.496 s it gives 0.992, which is done when going
                // forward.
                float pos = tween.position / tween.Duration();
                allDone &= forward && pos >= .99f || !forward && pos <= .01f;
            }

            return !allDone;
        }
    }


	// Implementation
	//---------------

    public override void Open(bool instant = false)
    {
        // forward records the direction that inTransition checks the tweens against.
        forward = true;

        // DOComplete jumps straight to the end pose, while DORewind in Close returns to the start.
        if (instant)
            dotAnimation.DOComplete();
        else
            dotAnimation.DOPlayForward();
    }


    public override void Close(bool instant = false)
    {
        forward = false;

        if (instant)
            dotAnimation.DORewind();
        else
            dotAnimation.DOPlayBackwards();
    }
}
#endregion


#region lerpScale
public class LerpScaleFx : TransitionFx
{
	// Fields
	//-------

    public RectTransform target;
    public float duration = 0.25f;
    public Ease ease = Ease.InOutQuad;

    bool _inTransition;
    Tween tween;

	// Accessors
	//----------

    public override bool inTransition => tween != null && !tween.IsComplete();


	// Implementation
	//---------------

    public override void Open(bool instant = false)
    {
        if (instant)
        {
            // The running tween is killed first, so two scale tweens never act on target at once.
            tween?.Kill();
            target.localScale = Vector3.one;
        }
        else
        {
            tween?.Kill();
            // DOScale starts from the current scale, so an interrupted close reopens from where it
            // stopped.
            tween = target.DOScale(Vector3.one, duration);
        }
    }


    public override void Close(bool instant = false)
    {
        if (instant)
        {
            tween?.Kill();
            target.localScale = Vector3.zero;
        }
        else
        {
            tween?.Kill();
            tween = target.DOScale(Vector3.zero, duration);
        }
    }
}
#endregion


#region Timeline
[RequireComponent(typeof(PlayableDirector))]
public class TimelineFx : TransitionFx
{
	// Fields
	//-------

     public PlayableDirector director;
     public PlayableAsset    open;
     public PlayableAsset    close;

     [Space]
    public bool debug;

    void Reset()
    {
        // In the editor, Reset fills director from the PlayableDirector that RequireComponent
        // guarantees on this object.
        director = GetComponent<PlayableDirector>();
    }

	// Accessors
	//----------

    public override bool inTransition => director.state == PlayState.Playing;


    // Callbacks
    //----------

    void Awake()
    {
        // The director event logs are registered once here, so turning debug on later does not add
        // them.
        if (debug)
        {
            director.played += (d) => Debug.Log($"PlayableDirector {d.name}: Played event");
            director.stopped += (d) => Debug.Log($"PlayableDirector {d.name}: Stopped event");
            director.paused += (d) => Debug.Log($"PlayableDirector {d.name}: Paused event");
        }
    }


    void Update()
    {
        if (debug)
            Debug.Log($"PlayableDirector {director.name}: {director.state} / {director.time}s");
    }


	// Implementation
	//---------------

    public override void Open(bool instant = false)
    {
        // Without an open asset the call does nothing and leaves the director as it was.
        if (open == null)
            return;

        director.Stop();
        director.playableAsset = open;
        // duration is read after the new asset is assigned, so an instant open lands on the open
        // timeline's last frame.
        director.time = instant ? director.duration : 0f;

        if (instant)
        {
            // Evaluate applies that pose at once, and after Stop the director is not Playing, so
            // inTransition reports false.
            director.Evaluate();
            director.Stop();

            if (debug)
                Debug.Log($"PlayableDirector {director.name}: Open -> Evaluating {director.playableAsset.name} ({director.state} / {director.time}s + / {gameObject.activeInHierarchy})");
        }
        else
        {
            // Evaluating at time 0 before Play applies the first frame straight away.
            director.Evaluate();
            director.Play();

            if (debug)
                Debug.Log($"PlayableDirector {director.name}: Open -> Playing {director.playableAsset.name} ({director.state} / {director.time}s + / {gameObject.activeInHierarchy})");
        }
    }


    public override void Close(bool instant = false)
    {
        if (close == null)
            return;

        // Close mirrors Open, using the close asset instead.
        director.Stop();
        director.playableAsset = close;
        director.time = instant ? director.duration : 0f;

        if (instant)
        {
            director.Evaluate();
            director.Stop();

            if (debug)
                Debug.Log($"PlayableDirector {director.name}: Close -> Evaluating {director.playableAsset.name} ({director.state} / {director.time}s + / {gameObject.activeInHierarchy})");
        }
        else
        {
            director.Evaluate();
            director.Play();

            if (debug)
                Debug.Log($"PlayableDirector {director.name}: Close -> Playing {director.playableAsset.name} ({director.state} / {director.time}s + / {gameObject.activeInHierarchy} / {director.playableGraph.IsPlaying()})");
        }
    }
}
#endregion
}

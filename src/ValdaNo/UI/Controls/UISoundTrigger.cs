/*
 * Plays one UI sound clip through GameAudioSettings when a chosen UI event reaches this object.
 * Every handler is implemented, but each one calls Play only when playEvent names its own event. A
 * component therefore reacts to exactly one event type, and None silences it; sounding on two
 * events takes a second component.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValdaNo.Audio;

namespace ValdaNo.UI
{
    public class UISoundTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISubmitHandler
    {
        public enum EventType
        {
            None,
            PointerClick,
            PointerDown,
            PointerUp,
            PointerEnter,
            PointerExit,
            Submit,
        }

        public EventType playEvent;
        public AudioClip sound;

        public void Play()
        {
            // Without a clip nothing is played, and no call reaches the audio settings.
            if (!sound)
                return;
            GameAudioSettings.I.PlayUiSound(sound);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (playEvent == EventType.PointerClick)
                Play();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (playEvent == EventType.PointerDown)
                Play();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (playEvent == EventType.PointerUp)
                Play();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (playEvent == EventType.PointerEnter)
                Play();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (playEvent == EventType.PointerExit)
                Play();
        }

        public void OnSubmit(BaseEventData eventData)
        {
            if (playEvent == EventType.Submit)
                Play();
        }
    }
}

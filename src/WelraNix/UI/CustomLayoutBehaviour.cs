/*
 * Subclasses call Track on the rects they depend on and then ProcessTrackers, which forces at most
 * one immediate rebuild of this rect when any tracked rect is new or has moved or resized since it
 * was last tracked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelraNix.UI
{
    // A layout that rebuilds itself when one of the rect transforms it tracks moves or resizes.
    [RequireComponent(typeof(RectTransform))]
    public abstract class CustomLayoutBehaviour : UIBehaviour
    {
        protected readonly List<RectTransform> elements = new();
        private readonly List<(Vector3 position, Rect rect)> states = new();
        private bool dirty;

        public RectTransform rectTransform => (RectTransform)transform;

        protected void Track(RectTransform element)
        {
            // The state is world position plus rect, so a change to either counts, while a
            // rotation or scale change alone does not.
            var state = (element.position, element.rect);
            var i = elements.IndexOf(element);
            if (i == -1)
            {
                elements.Add(element);
                states.Add(state);
                dirty = true;
            }
            else if (!states[i].Equals(state))
            {
                states[i] = state;
                dirty = true;
            }
        }

        protected void Track(List<RectTransform> list) => list.ForEach(Track);

        protected void ProcessTrackers()
        {
            if (!dirty) return;
            dirty = false;
            LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
        }
    }
}

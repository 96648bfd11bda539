// Stand-in for Coffee.UIEffects (UIEffect package): UIEffectTweener, as a clock that plays from its start.
using UnityEngine;

namespace Coffee.UIEffects
{
    public class UIEffectTweener : MonoBehaviour
    {
        public float duration = 1f;
        public float time { get; private set; }

        public void Restart() => time = 0f;

        private void Update() => time = Mathf.Min(time + Time.deltaTime, duration);
    }
}

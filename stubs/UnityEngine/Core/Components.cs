// Stand-in for UnityEngine's built-in components: Canvas, CanvasGroup, Camera, Renderer, Animator (and its controller).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        public Canvas rootCanvas
        {
            get
            {
                var root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                {
                    root = t.GetComponent<Canvas>() ?? root;
                }
                return root;
            }
        }

        internal override void OnAttached()
        {
            if (transform.parent == null)
            {
                var rt = (RectTransform)transform;
                rt.sizeDelta = new Vector2(Screen.width, Screen.height);
                rt.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();

        public static Camera main => all.FirstOrDefault(c => c != null && c.isActiveAndEnabled);

        public RenderTexture targetTexture { get; set; }

        internal override void OnAttached() => all.Add(this);

        public void Render() => System.Array.Fill(targetTexture.pixels, new Color(0, 0, 0, 1));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3(position.x - eye.x + Screen.width / 2f, position.y - eye.y + Screen.height / 2f, position.z - eye.z);
        }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials { get; set; } = new Material[0];
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        RuntimeAnimatorController.State state;
        float enteredAt = Time.time;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public static int StringToHash(string name) => (int)Crc32.Compute(System.Text.Encoding.UTF8.GetBytes(name));

        // A trigger that enters one of the controller's states is used up there; any other stays set.
        public void SetTrigger(int id)
        {
            var next = runtimeAnimatorController?.states.FirstOrDefault(s => StringToHash(s.trigger) == id);
            if (next == null)
            {
                parameters[id] = true;
                return;
            }
            state = next;
            enteredAt = Time.time;
        }

        public void SetBool(int id, bool value) => parameters[id] = value;

        // A state's marker is on while the state plays, its exit transition included.
        public bool GetBool(string name) => Current()?.marker == name || parameters.TryGetValue(StringToHash(name), out var v) && v is bool b && b;

        public void SetInteger(int id, int value) => parameters[id] = value;

        public bool IsInTransition(int layerIndex) => Current() != null && Time.time - enteredAt >= state.length;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => Current() == null
            ? new AnimatorStateInfo(0, Time.time - enteredAt)
            : new AnimatorStateInfo(StringToHash(state.name), (Time.time - enteredAt) / state.length);

        // The triggered state plays for its length, then leaves through the exit transition for the entry state.
        RuntimeAnimatorController.State Current()
        {
            var end = state == null ? 0 : state.length + runtimeAnimatorController.transitionDuration;
            if (state != null && Time.time - enteredAt >= end)
            {
                state = null;
                enteredAt += end;
            }
            return state;
        }
    }

    // Stand-in for the controller asset an Animator plays, as far as the states that a trigger enters: each state's
    // name, its length in seconds and the bool that its state behaviour holds on while it plays; every such state
    // leaves for the entry state through an exit transition of transitionDuration seconds.
    public class RuntimeAnimatorController : Object
    {
        [System.Serializable]
        public class State
        {
            public string name;
            public string trigger;
            public string marker;
            public float length;
        }

        public List<State> states = new List<State>();
        public float transitionDuration;
    }

    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(int shortNameHash, float normalizedTime)
        {
            this.shortNameHash = shortNameHash;
            this.normalizedTime = normalizedTime;
        }

        public int shortNameHash { get; }

        public float normalizedTime { get; }

        public bool IsName(string name) => Animator.StringToHash(name) == shortNameHash;
    }
}

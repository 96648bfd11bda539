// Stand-in for UnityEngine's built-in components: Canvas, CanvasGroup, Camera, Renderer, Animator.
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
        readonly float enteredAt = Time.time;

        public static int StringToHash(string name) => (int)Crc32.Compute(System.Text.Encoding.UTF8.GetBytes(name));

        public void SetTrigger(int id) => parameters[id] = true;

        public void SetBool(int id, bool value) => parameters[id] = value;

        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out var v) && v is bool b && b;

        public void SetInteger(int id, int value) => parameters[id] = value;

        public bool IsInTransition(int layerIndex) => false;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(0, Time.time - enteredAt);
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

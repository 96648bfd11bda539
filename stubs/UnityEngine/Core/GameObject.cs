// Stand-in for UnityEngine.GameObject: components, activation, hierarchy queries and scene membership.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;
        internal bool activeSelfFlag = true;
        internal bool template;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while Unity gives a plain Transform to
            // objects created this way.
            transform = new RectTransform();
            transform.gameObjectRef = this;
            components.Add(transform);
            MoveToScene(SceneManager.building ?? SceneManager.active);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => activeSelfFlag;

        /// <summary>
        /// A destroyed object reports false here, whereas Unity throws MissingReferenceException
        /// when a destroyed GameObject is accessed.
        /// </summary>
        public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag)
            {
                return;
            }
            activeSelfFlag = value;
            Engine.SyncTree(this);
        }

        internal void MoveToScene(SceneData target)
        {
            if (transform.parent == null)
            {
                sceneData?.roots.Remove(this);
                target.roots.Add(this);
            }
            sceneData = target;
            foreach (var child in transform.children)
            {
                child.gameObject.MoveToScene(target);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObjectRef = this;
            components.Add(component);
            component.OnAttached();
            Wiring.Wire(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Register(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (!component.destroyed && component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }
    }
}

// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject.
using System;
using System.Collections;
using System.Threading;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject => gameObjectRef;

        public Transform transform => gameObjectRef.transform;

        public override string name
        {
            get => gameObjectRef.name;
            set => gameObjectRef.name = value;
        }

        internal virtual void OnAttached()
        {
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>(bool includeInactive = false) => gameObject.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag != value)
                {
                    enabledFlag = value;
                    if (this is MonoBehaviour behaviour)
                    {
                        Engine.Sync(behaviour);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => enabledFlag && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool live;
        internal bool started;
        CancellationTokenSource destroyCancellation;

        public CancellationToken destroyCancellationToken => (destroyCancellation ??= new CancellationTokenSource()).Token;

        internal void CancelOnDestroy() => destroyCancellation?.Cancel();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void StopAllCoroutines()
        {
            foreach (var coroutine in Engine.coroutines)
            {
                if (coroutine.owner == this)
                {
                    coroutine.done = true;
                }
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) => Create(type, null);

        internal static ScriptableObject Create(Type type, Action<ScriptableObject> load)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = "";
            Wiring.Wire(instance);
            load?.Invoke(instance);
            Engine.Send(instance, Engine.Message.Awake);
            Engine.Send(instance, Engine.Message.OnEnable);
            return instance;
        }
    }
}

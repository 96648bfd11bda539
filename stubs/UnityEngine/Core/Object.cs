// Stand-in for UnityEngine.Object: identity, Unity's "fake null" for destroyed objects, Destroy and Instantiate.
namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => id;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => Alive(o);

        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj);

        /// <summary>
        /// Any argument other than a GameObject throws here, whereas Unity also accepts a component
        /// and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).MoveToScene(SceneManagement.SceneManager.persistent);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloning.Instantiate(original, parent);
    }
}

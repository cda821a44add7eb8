// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines, InvokeRepeating).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        /// <summary>
        /// Write-only here, unlike Unity, where Component.tag can also be read.
        /// </summary>
        public string tag { set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb) Runtime.RefreshBehaviour(mb);
            }
        }

        public bool isActiveAndEnabled => enabledFlag && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        // Coroutines -----------------------------------------------------------------------
        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Runtime.coroutines)
                if (c.owner == this && c.routine == routine) c.done = true;
        }

        /// <summary>Stops only coroutines started by that name: none are (the game starts none by name).</summary>
        public void StopCoroutine(string methodName) { }

        public void StopAllCoroutines()
        {
            foreach (var c in Runtime.coroutines)
                if (c.owner == this) c.done = true;
        }

        // InvokeRepeating by method name ------------------------------------------------------------
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Runtime.invokes.Add(new Runtime.Invocation { owner = this, method = methodName, due = Runtime.time + time, interval = repeatRate });
    }
}

// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with listeners added in code.
// The stand-in's Instantiate copies the listeners (as Unity copies persistent ones); a listener whose
// target is in the cloned tree then points at the clone.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added while invoking take effect next time.</summary>
    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void Invoke() { calls?.Invoke(); }
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void Invoke(T0 arg0) { calls?.Invoke(arg0); }
    }
}

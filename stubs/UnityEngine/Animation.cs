// A plain stand-in for Unity, not Unity: the Animator, its controller asset and particle systems.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    // Host side: filled by the host as the animation clips would be.
    public class RuntimeAnimatorController : Object
    {
        internal static readonly RuntimeAnimatorController empty = new RuntimeAnimatorController();

        public string defaultState = "Idle";
        // Metres per second of root motion at Forward 1.
        public float rootMotionSpeed;
        internal readonly Dictionary<string, float> m_States = new Dictionary<string, float>();
        internal readonly List<(string name, string method, float delay)> m_Events = new List<(string, string, float)>();

        public RuntimeAnimatorController State(string name, float length) { m_States[name] = length; return this; }
        public RuntimeAnimatorController Event(string name, string method, float delay) { m_Events.Add((name, method, delay)); return this; }

        internal bool HasState(string name) { return m_States.ContainsKey(name); }
        internal float LengthOf(string name) { return m_States.TryGetValue(name, out float l) ? l : 1f; }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Length, m_Time;

        public float length { get { return m_Length; } }
        public float normalizedTime { get { return m_Length > 0 ? m_Time / m_Length : 0f; } }
        public bool IsName(string name) { return name == m_Name || (name != null && name.EndsWith("." + m_Name)); }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public float speed { get; set; } = 1f;
        public Vector3 deltaPosition { get; private set; }

        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        readonly List<string> m_Triggers = new List<string>();
        readonly List<string> m_Order = new List<string>();
        readonly List<Pending> m_Pending = new List<Pending>();
        string m_State;
        float m_StateTime;

        class Pending { public float remaining; public string method; public int order; }
        int m_Scheduled;

        RuntimeAnimatorController Controller { get { return runtimeAnimatorController != null ? runtimeAnimatorController : RuntimeAnimatorController.empty; } }
        string CurrentState { get { return m_State ?? Controller.defaultState; } }

        static string NameOf(int hash)
        {
            return s_Names.TryGetValue(hash, out string n) ? n : hash.ToString(CultureInfo.InvariantCulture);
        }

        void Touch(string name) { if (!m_Order.Contains(name)) m_Order.Add(name); }

        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetFloat(string name, float value) { Touch(name); m_Floats[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            float next = dampTime <= 0f ? value : current + (value - current) * Mathf.Clamp01(deltaTime / dampTime);
            if (Math.Abs(value - next) < 1e-4f) next = value;
            SetFloat(name, next);
        }

        public bool GetBool(string name) { return (m_Bools.TryGetValue(name, out bool b) && b) || m_Triggers.Contains(name); }
        public void SetBool(string name, bool value)
        {
            bool was = m_Bools.TryGetValue(name, out bool b) && b;
            Touch(name);
            m_Bools[name] = value;
            if (value && !was) Schedule(name);
        }

        public void SetTrigger(string name) { Touch(name); if (!m_Triggers.Contains(name)) m_Triggers.Add(name); }
        /// <summary>
        /// An id becomes a name only if s_Names holds it. Otherwise the trigger is stored under the
        /// id's decimal text, so it does not match the same trigger set by name. In Unity, a hash
        /// from Animator.StringToHash and the name address one parameter.
        /// </summary>
        public void SetTrigger(int id) { SetTrigger(NameOf(id)); }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        /// <summary>
        /// The layer argument is ignored because the stub keeps one state machine, where Unity
        /// plays the state on the given layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Enter(stateName, float.IsInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime);
            Schedule(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state = CurrentState;
            return new AnimatorStateInfo { m_Name = state, m_Length = Controller.LengthOf(state), m_Time = m_StateTime };
        }

        void Enter(string state, float normalizedTime)
        {
            m_State = state == Controller.defaultState ? null : state;
            m_StateTime = normalizedTime * Controller.LengthOf(state);
        }

        void Schedule(string name)
        {
            foreach (var e in Controller.m_Events)
                if (e.name == name) m_Pending.Add(new Pending { remaining = e.delay, method = e.method, order = m_Scheduled++ });
        }

        internal override void Tick(float dt)
        {
            if (!enabled || speed == 0f) return;
            float step = dt * speed;
            RuntimeAnimatorController controller = Controller;

            // A trigger whose state is already playing has no transition to take, so it stays set.
            foreach (string trigger in m_Triggers.Where(t => t != m_State).ToList())
            {
                m_Triggers.Remove(trigger);
                Schedule(trigger);
                if (controller.HasState(trigger)) Enter(trigger, 0f);
            }

            m_StateTime += step;
            if (m_State != null && m_StateTime >= controller.LengthOf(m_State) - 1e-5f)
            {
                m_State = null;
                m_StateTime = 0f;
            }

            foreach (Pending p in m_Pending) p.remaining -= step;
            List<Pending> due = m_Pending.Where(p => p.remaining <= 1e-5f).OrderBy(p => p.remaining).ThenBy(p => p.order).ToList();
            foreach (Pending p in due)
            {
                m_Pending.Remove(p);
                Engine.Send(gameObject, p.method, null);
                if (m_Destroyed || gameObject == null) return;
            }

            // Root motion comes only from rootMotionSpeed times the Forward parameter along
            // transform.forward, not from the clips' curves as in Unity.
            deltaPosition = transform.forward * (controller.rootMotionSpeed * GetFloat("Forward") * step);
            bool handled = false;
            foreach (MonoBehaviour m in gameObject.GetComponents<MonoBehaviour>())
                if (Engine.FindMethod(m.GetType(), "OnAnimatorMove", 0) != null)
                {
                    handled = true;
                    Engine.Call(m, "OnAnimatorMove");
                }
            if (!handled && applyRootMotion) transform.position += deltaPosition;
        }

        internal override string Describe()
        {
            var sb = new StringBuilder("animator state=" + CurrentState);
            foreach (string n in m_Order)
            {
                if (m_Floats.TryGetValue(n, out float f)) sb.Append(' ').Append(n).Append('=').Append(f.ToString("0.00", CultureInfo.InvariantCulture));
                else if (m_Bools.TryGetValue(n, out bool b)) sb.Append(' ').Append(n).Append('=').Append(b ? "True" : "False");
                else if (m_Triggers.Contains(n)) sb.Append(' ').Append(n).Append("(trigger)");
            }
            if (!enabled) sb.Append(" (disabled)");
            return sb.ToString();
        }
    }

    public class ParticleSystem : Component
    {
        bool m_Playing;
        float m_Time;
        int m_Emitted;

        public bool isPlaying { get { return m_Playing; } }
        public float time { get { return m_Time; } set { m_Time = Math.Max(0f, value); } }
        /// <summary>
        /// Counts every particle ever passed to Emit and never drops, unlike Unity, where
        /// particleCount is the number of particles still alive.
        /// </summary>
        public int particleCount { get { return m_Emitted; } }

        // As Unity's Play() and Stop(), which default to the child systems too.
        public void Play() { foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true)) ps.m_Playing = true; }
        public void Stop() { foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true)) ps.m_Playing = false; }
        public void Emit(int count) { if (count > 0) m_Emitted += count; }

        internal override void Tick(float dt) { if (m_Playing) m_Time += dt; }


        internal override string Describe()
        {
            return "particles " + (m_Playing ? "playing" : "stopped") + " emitted=" + m_Emitted;
        }
    }
}

// Stands in for UnityEngine.Events: UnityAction delegates and UnityEvent (runtime listeners, plus the
// persistent calls a prefab file can give: {"m_Calls": [{"target": "Path/To/Obj", "method": "Btn_X", "argument": "1"}]}).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // One inspector-set call: a public method of a component on target, with an optional argument.
    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string method = "";
        public string argument = "";

        /// <summary>
        /// Unity binds each persistent call to one chosen component and method, with a typed
        /// argument; this stub tries every public instance method of that name on each component of
        /// target, invokes the first one with zero or one parameter, and converts the argument from
        /// its string form.
        /// </summary>
        public void Invoke(object[] dynamicArgs)
        {
            if (target == null || string.IsNullOrEmpty(method))
            {
                return;
            }
            foreach (Component comp in target.GetComponents<Component>())
            {
                if (comp == null)
                {
                    continue;
                }
                foreach (MethodInfo info in comp.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (info.Name != method)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = info.GetParameters();
                    if (ps.Length == 0)
                    {
                        info.Invoke(comp, null);
                        return;
                    }
                    if (ps.Length == 1)
                    {
                        Type t = ps[0].ParameterType;
                        object value;
                        if (!string.IsNullOrEmpty(argument))
                        {
                            value = t.IsEnum ? Enum.Parse(t, argument) : Convert.ChangeType(argument, t, CultureInfo.InvariantCulture);
                        }
                        else if (dynamicArgs != null && dynamicArgs.Length == 1 && (dynamicArgs[0] == null || t.IsInstanceOfType(dynamicArgs[0])))
                        {
                            value = dynamicArgs[0];
                        }
                        else
                        {
                            value = t.IsValueType ? Activator.CreateInstance(t) : null;
                        }
                        info.Invoke(comp, new object[] { value });
                        return;
                    }
                }
            }
            Debug.LogWarning("UnityEvent: no public " + method + " on " + target.name);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> m_Calls = new List<PersistentCall>();

        protected void InvokePersistent(object[] args)
        {
            if (m_Calls == null)
            {
                return;
            }
            foreach (PersistentCall call in m_Calls.ToArray())
            {
                call.Invoke(args);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> m_Listeners = new List<UnityAction>();

        private List<UnityAction> Listeners
        {
            get { return m_Listeners ?? (m_Listeners = new List<UnityAction>()); }
        }

        public void AddListener(UnityAction call)
        {
            Listeners.Add(call);
        }

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in Listeners.ToArray())
            {
                call();
            }
        }
    }
}

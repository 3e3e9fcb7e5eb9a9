/*
 * Stands in for UnityEngine.Component and UnityEngine.Behaviour: parts attached to a GameObject.
 * A Behaviour can be enabled and disabled, which runs OnEnable and OnDisable.
 */
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        /// <summary>
        /// Unity's Component also has GetComponents with a Type argument and overloads that fill a
        /// given list, but this stub has only the generic array form.
        /// </summary>
        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        // Awake has run; OnEnable has run without a later OnDisable; Start has run.
        internal bool awoken;
        internal bool live;
        internal bool started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                Engine.Sync(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return live; }
        }
    }
}

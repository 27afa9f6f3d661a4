// Stand-in for M4u's M4uProperty<T> (written for this project from its callers; not M4u's code).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace M4u
{
    // A bindable value. Setting a different value raises Changed, which the binding side (here: any
    // subscriber) listens to. The value is stored with its component (copied by Instantiate).
    [Serializable]
    public class M4uProperty<T>
    {
        [SerializeField] private T value;

        [field: NonSerialized]
        public event Action<T> Changed;

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                var handler = Changed;
                if (handler != null)
                {
                    handler(value);
                }
            }
        }
    }
}

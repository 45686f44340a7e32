// Stand-in for Unity's exposed references (Unity can't be had here): a reference that an asset
// holds by name, resolved through a table (the PlayableDirector) to a scene object.
using System;

namespace UnityEngine
{
    public struct PropertyName : IEquatable<PropertyName>
    {
        readonly string id;
        public PropertyName(string name) { id = name ?? ""; }
        public static implicit operator PropertyName(string name) => new PropertyName(name);
        public bool Equals(PropertyName other) => (id ?? "") == (other.id ?? "");
        public override bool Equals(object other) => other is PropertyName p && Equals(p);
        public override int GetHashCode() => (id ?? "").GetHashCode();
        public override string ToString() => id ?? "";
    }

    public interface IExposedPropertyTable
    {
        void SetReferenceValue(PropertyName id, Object value);
        Object GetReferenceValue(PropertyName id, out bool idValid);
    }

    [Serializable]
    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;

        // The table's object under exposedName, or defaultValue when the table has none.
        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null)
            {
                var value = resolver.GetReferenceValue(exposedName, out bool valid);
                if (valid) return value as T;
            }
            return defaultValue as T;
        }
    }
}

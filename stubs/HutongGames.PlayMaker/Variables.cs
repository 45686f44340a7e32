// Part of the stand-in for PlayMaker (a Unity plug-in), which can't be had here.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// Name and UseVariable are only stored here. Nothing in this class binds a variable to an FSM
    /// variable of that name, as PlayMaker does, so two actions share a value only by holding the
    /// same instance.
    /// </summary>
    public abstract class NamedVariable
    {
        protected NamedVariable() { }
        protected NamedVariable(string name) { Name = name; }
        public string Name { get; set; }
        public bool UseVariable { get; set; }
        public bool IsNone => UseVariable && string.IsNullOrEmpty(Name);
        public abstract object RawValue { get; set; }
    }

    public class FsmFloat : NamedVariable
    {
        public FsmFloat() { }
        public FsmFloat(string name) : base(name) { }
        public float Value { get; set; }
        public override object RawValue { get => Value; set => Value = (float)value; }
        public static implicit operator FsmFloat(float value) => new FsmFloat { Value = value };
        public override string ToString() => Value.ToString();
    }

    public class FsmInt : NamedVariable
    {
        public FsmInt() { }
        public FsmInt(string name) : base(name) { }
        public int Value { get; set; }
        public override object RawValue { get => Value; set => Value = (int)value; }
        public static implicit operator FsmInt(int value) => new FsmInt { Value = value };
        public override string ToString() => Value.ToString();
    }

    public class FsmBool : NamedVariable
    {
        public FsmBool() { }
        public FsmBool(string name) : base(name) { }
        public bool Value { get; set; }
        public override object RawValue { get => Value; set => Value = (bool)value; }
        public static implicit operator FsmBool(bool value) => new FsmBool { Value = value };
        public override string ToString() => Value.ToString();
    }

    public class FsmString : NamedVariable
    {
        public FsmString() { }
        public FsmString(string name) : base(name) { }
        public string Value { get; set; } = "";
        public override object RawValue { get => Value; set => Value = (string)value; }
        public static implicit operator FsmString(string value) => new FsmString { Value = value };
        public override string ToString() => Value ?? "";
    }

    public class FsmGameObject : NamedVariable
    {
        public FsmGameObject() { }
        public FsmGameObject(string name) : base(name) { }
        public GameObject Value { get; set; }
        public override object RawValue { get => Value; set => Value = (GameObject)value; }
        public static implicit operator FsmGameObject(GameObject value) => new FsmGameObject { Value = value };
        public override string ToString() => Value == null ? "None" : Value.ToString();
    }

    public class FsmObject : NamedVariable
    {
        public FsmObject() { }
        public FsmObject(string name) : base(name) { }
        public Object Value { get; set; }
        public override object RawValue { get => Value; set => Value = (Object)value; }
        public static implicit operator FsmObject(Object value) => new FsmObject { Value = value };
        public override string ToString() => Value == null ? "None" : Value.ToString();
    }

    public class FsmColor : NamedVariable
    {
        public FsmColor() { }
        public FsmColor(string name) : base(name) { }
        public Color Value { get; set; }
        public override object RawValue { get => Value; set => Value = (Color)value; }
        public static implicit operator FsmColor(Color value) => new FsmColor { Value = value };
        public override string ToString() => Value.ToString();
    }

    public class FsmVector2 : NamedVariable
    {
        public FsmVector2() { }
        public FsmVector2(string name) : base(name) { }
        public Vector2 Value { get; set; }
        public override object RawValue { get => Value; set => Value = (Vector2)value; }
        public static implicit operator FsmVector2(Vector2 value) => new FsmVector2 { Value = value };
        public override string ToString() => Value.ToString();
    }

    public class FsmVector3 : NamedVariable
    {
        public FsmVector3() { }
        public FsmVector3(string name) : base(name) { }
        public Vector3 Value { get; set; }
        public override object RawValue { get => Value; set => Value = (Vector3)value; }
        public static implicit operator FsmVector3(Vector3 value) => new FsmVector3 { Value = value };
        public override string ToString() => Value.ToString();
    }

    public class FsmQuaternion : NamedVariable
    {
        public FsmQuaternion() { }
        public FsmQuaternion(string name) : base(name) { }
        public Quaternion Value { get; set; }
        public override object RawValue { get => Value; set => Value = (Quaternion)value; }
        public static implicit operator FsmQuaternion(Quaternion value) => new FsmQuaternion { Value = value };
        public override string ToString() => Value.ToString();
    }

    public class FsmRect : NamedVariable
    {
        public FsmRect() { }
        public FsmRect(string name) : base(name) { }
        public Rect Value { get; set; }
        public override object RawValue { get => Value; set => Value = (Rect)value; }
        public static implicit operator FsmRect(Rect value) => new FsmRect { Value = value };
        public override string ToString() => Value.ToString();
    }

    public class FsmMaterial : NamedVariable
    {
        public FsmMaterial() { }
        public FsmMaterial(string name) : base(name) { }
        public Material Value { get; set; }
        public override object RawValue { get => Value; set => Value = (Material)value; }
        public static implicit operator FsmMaterial(Material value) => new FsmMaterial { Value = value };
        public override string ToString() => Value == null ? "None" : Value.ToString();
    }

    public class FsmTexture : NamedVariable
    {
        public FsmTexture() { }
        public FsmTexture(string name) : base(name) { }
        public Texture Value { get; set; }
        public override object RawValue { get => Value; set => Value = (Texture)value; }
        public static implicit operator FsmTexture(Texture value) => new FsmTexture { Value = value };
        public override string ToString() => Value == null ? "None" : Value.ToString();
    }

    public class FsmArray : NamedVariable
    {
        public FsmArray() { }
        public FsmArray(string name) : base(name) { }
        public object[] Values { get; set; } = new object[0];
        public int Length => Values == null ? 0 : Values.Length;
        public object Get(int index) => Values[index];
        public override object RawValue { get => Values; set => Values = (object[])value; }
        public override string ToString() => "Array[" + Length + "]";
    }

    public class FsmEvent
    {
        static readonly Dictionary<string, FsmEvent> events = new Dictionary<string, FsmEvent>();
        public static FsmEvent Finished { get; } = GetFsmEvent("FINISHED");

        public FsmEvent(string name) { Name = name; }
        public string Name { get; }

        public static FsmEvent GetFsmEvent(string name)
        {
            lock (events)
            {
                if (!events.TryGetValue(name, out var e)) events[name] = e = new FsmEvent(name);
                return e;
            }
        }

        public override string ToString() => Name;
    }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption { get; set; }
        public FsmGameObject GameObject { get; set; } = new FsmGameObject();
    }

    public static class ActionHelpers
    {
        public static int GetRandomWeightedIndex(FsmFloat[] weights)
        {
            if (weights == null || weights.Length == 0) return -1;
            float sum = 0f;
            foreach (var w in weights) if (w != null) sum += w.Value;
            if (sum <= 0f) return -1;
            float pick = UnityEngine.Random.Range(0f, sum);
            int last = -1;
            for (int i = 0; i < weights.Length; i++)
            {
                float w = weights[i] == null ? 0f : weights[i].Value;
                if (w <= 0f) continue;
                if (pick < w) return i;
                pick -= w;
                last = i;
            }
            return last; // pick == sum (Range's max is inclusive): the last weighted entry
        }
    }
}

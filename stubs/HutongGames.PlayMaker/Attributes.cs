// Part of the stand-in for PlayMaker (a Unity plug-in), which can't be had here.
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(ActionCategory category) { Category = category.ToString(); }
        public ActionCategoryAttribute(string category) { Category = category; }
        public string Category { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text) { Text = text; }
        public string Text { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
        public UIHintAttribute(UIHint hint) { Hint = hint; }
        public UIHint Hint { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CheckForComponentAttribute : Attribute
    {
        public CheckForComponentAttribute(Type type0) { Type0 = type0; }
        public CheckForComponentAttribute(Type type0, Type type1) { Type0 = type0; Type1 = type1; }
        public CheckForComponentAttribute(Type type0, Type type1, Type type2) { Type0 = type0; Type1 = type1; Type2 = type2; }
        public Type Type0 { get; }
        public Type Type1 { get; }
        public Type Type2 { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HasFloatSliderAttribute : Attribute
    {
        public HasFloatSliderAttribute(float minValue, float maxValue) { MinValue = minValue; MaxValue = maxValue; }
        public float MinValue { get; }
        public float MaxValue { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HasIntSliderAttribute : Attribute
    {
        public HasIntSliderAttribute(int minValue, int maxValue) { MinValue = minValue; MaxValue = maxValue; }
        public int MinValue { get; }
        public int MaxValue { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CompoundArrayAttribute : Attribute
    {
        public CompoundArrayAttribute(string name, string firstArrayName, string secondArrayName)
        {
            Name = name; FirstArrayName = firstArrayName; SecondArrayName = secondArrayName;
        }
        public string Name { get; }
        public string FirstArrayName { get; }
        public string SecondArrayName { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ObjectTypeAttribute : Attribute
    {
        public ObjectTypeAttribute(Type objectType) { ObjectType = objectType; }
        public Type ObjectType { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ArrayEditorAttribute : Attribute
    {
        public ArrayEditorAttribute(VariableType variableType, string elementName = "", int fixedSize = 0, int minSize = 0, int maxSize = 65536)
        {
            VariableType = variableType; ElementName = elementName; FixedSize = fixedSize; MinSize = minSize; MaxSize = maxSize;
        }
        public VariableType VariableType { get; }
        public string ElementName { get; }
        public int FixedSize { get; }
        public int MinSize { get; }
        public int MaxSize { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TitleAttribute : Attribute
    {
        public TitleAttribute(string text) { Text = text; }
        public string Text { get; }
    }
}

// Stands in for Odin Inspector (Sirenix.OdinInspector, Sirenix.Serialization): editor attributes with no run-time behaviour, and SerializedMonoBehaviour as a plain MonoBehaviour.
using System;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
    /// <summary>Shows a method as a button in the Inspector.</summary>
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute() { }
        public ButtonAttribute(string name) { Name = name; }
        public string Name { get; set; }
    }

    public class ReadOnlyAttribute : Attribute { }

    public class ShowInInspectorAttribute : Attribute { }

    public class HideReferenceObjectPickerAttribute : Attribute { }

    /// <summary>Offers the values that the named member returns as a dropdown in the Inspector.</summary>
    public class ValueDropdownAttribute : Attribute
    {
        public ValueDropdownAttribute(string memberName) { MemberName = memberName; }
        public string MemberName { get; set; }
    }

    /// <summary>One entry of a value dropdown: the text shown and the value it stands for.</summary>
    public struct ValueDropdownItem<T>
    {
        public string Text;
        public T Value;

        public ValueDropdownItem(string text, T value)
        {
            Text = text;
            Value = value;
        }
    }

    public class ValueDropdownList<T> : List<ValueDropdownItem<T>>
    {
        /// <summary>Adds the value, shown as its ToString().</summary>
        public void Add(T value) { base.Add(new ValueDropdownItem<T>(value == null ? "Null" : value.ToString(), value)); }
        public void Add(string text, T value) { base.Add(new ValueDropdownItem<T>(text, value)); }
    }

    /// <summary>Odin's serializer is not rebuilt: this is only a MonoBehaviour.</summary>
    public abstract class SerializedMonoBehaviour : UnityEngine.MonoBehaviour { }
}

namespace Sirenix.Serialization
{
    /// <summary>src imports this namespace and takes nothing from it; a using needs one type in it.</summary>
    internal static class NamespaceMarker { }
}

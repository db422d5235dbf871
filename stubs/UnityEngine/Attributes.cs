// Stands in for the UnityEngine attributes that src places (Inspector and component attributes); they carry no behaviour here.
using System;

namespace UnityEngine
{
    /// <summary>Makes a non-public field serialized. No AttributeUsage: src also places it on properties.</summary>
    public sealed class SerializeField : Attribute { }

    /// <summary>Hides a serialized field in the Inspector; it stays serialized.</summary>
    public sealed class HideInInspector : Attribute { }

    /// <summary>Where the component appears in the editor's Add Component menu.</summary>
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { componentMenu = menuName; }
        public string componentMenu { get; }
    }

    /// <summary>Adds a method to the component's context menu in the editor.</summary>
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { menuItem = itemName; }
        public string menuItem { get; }
    }

    /// <summary>Runs the script's messages in edit mode too. No AttributeUsage: src also places it on methods.</summary>
    public sealed class ExecuteInEditMode : Attribute { }

    /// <summary>Component types that must sit on the same object; AddComponent adds them first.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }

    /// <summary>Base of the attributes that draw a field in the Inspector in their own way.</summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }
}

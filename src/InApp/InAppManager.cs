using System;
using UnityEngine;


namespace InApp
{
    /// <summary>
    /// A abstract class that support object Referencing
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class RefTemplate<T>
    {
        /// <summary>
        /// Boxes a value so that it can be shared and changed by reference.
        /// </summary>
        public T Value;
        public RefTemplate(T v) { Value = v; }
    }

    /// <summary>
    /// an abstract class that fills the parameter basically
    /// </summary>
    public abstract class TemplateAttribute
    {
        string _name;
        InAppType _type;
        protected TemplateAttribute()
        {

        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }
        public InAppType Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }
    }


    //  this part is usefull for implementing economy tree
    /// <summary>
    /// This class is A currency on game!
    /// </summary>
    public class Currency
    {
        /// <summary>
        /// Plain integer holder with no range checks; negative values are accepted.
        /// </summary>
        int _value;
        public Currency() { }
        public int Value
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
            }
        }
    }
    /// <summary>
    /// This abstract class is for economy!
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class Economy<T>
    {
        /// <summary>
        /// The item this economy prices; subclasses set it in their constructors.
        /// </summary>
        protected T purchable;
        protected int nextLevelPrice;
        protected Economy() { }
        public Currency Currency
        {
            get;
            set;
        }

        public int[] PriceList
        {

            get;
            set;
        }
    }
    /// <summary>
    /// Tthis class is for attribute economy!
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AtrribiuteEconomy<T> : Economy<Attribute<T>>
    {
        public AtrribiuteEconomy(Attribute<T> a)
        {
            purchable = a;
        }
        /// <summary>
        /// The getter reads PriceList at the item's current level, so PriceList must be set and
        /// longer than CurrentLevel. The setter stores into a separate field that the getter never
        /// reads.
        /// </summary>
        public int NextLevelPrice
        {
            get
            {
                return PriceList[purchable.CurrentLevel];
            }

            set
            {
                nextLevelPrice = value;
            }
        }
    }


    //this method is usefull for implementing attribute class
    public class IntAttribute : Attribute<int>
    {

        public AtrribiuteEconomy<int>[] economy;

        public IntAttribute() : base() { }

        public void testc()
        {
          

            // economy must already be assigned with at least two slots, or this throws.
            economy[0] = new AtrribiuteEconomy<int>(this);

            economy[1] = new AtrribiuteEconomy<int>(this);
        }
    }

    /// <summary>
    /// a class that inherits attribute from Template class, this class define an Attribute
    /// calss like variables, this class implements atributes with Max level and current level values!
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class Attribute<T> : TemplateAttribute
    {
        /// <summary>
        /// Level bounds are not checked against each other; CurrentLevel may be set above MaxLevel.
        /// </summary>
        int maxLevel;
        int currentLevel;
        protected Attribute()
        {

        }
        public int MaxLevel
        {
            get
            {
                return maxLevel;
            }

            set
            {
                maxLevel = value;
            }
        }

        public int CurrentLevel
        {
            get
            {
                return currentLevel;
            }

            set
            {
                currentLevel = value;
            }
        }
    }


     public class Item
    {
        public Item()
        {

        }
    }

}

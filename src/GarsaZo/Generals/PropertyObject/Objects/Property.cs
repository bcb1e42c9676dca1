/*
 * A serializable named float with a flag that PropertyObject.Mod checks before changing the value.
 */
using System;
using UnityEngine;

namespace GarsaZo.Generals.PropertyObject.Objects
{
    [System.Serializable]
    public sealed class Property
    {
        [SerializeField]
        string name;
        [SerializeField]
        float value;
        [SerializeField]
        bool isModable;
       

        public string Name { get { return name; } set { name = value; } }
        /// <summary>
        /// The field shares the setter parameter's name, so this.value selects the field.
        /// </summary>
        public float Value { get { return value; } set { this.value = value; } }
        public bool IsModable { get { return isModable; } set { isModable = value; } }

    }
} 

using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using GarsaZo.Generals.PropertyObject.Interfaces;
using GarsaZo.Generals.Debugging;

namespace GarsaZo.Generals.PropertyObject
{
    /*
	* Provides a simple IPropertyObject
	* 
	* */
    [System.Serializable]
    public class PropertyObject : MonoLogHelper, IPropertyObject 
    {
		public const int MAX_CAPACITY = 10;

        [HideInInspector]
		[SerializeField]
		public List<Objects.Property> propertyList;

        Objects.Property lastProp = new Objects.Property();
		

        string lastName = string.Empty;

		/// <summary>
		///Memoization for the current prop before Set be called.
		/// </summary>
		///<returns><c>false</c>, if p roperty could not be fined or optionaly created <c>true</c> otherwise.</returns>
		/// <param name="name">The Name of the Property</param>
		public bool Exist(string name, bool autoAdd = false)
		{
			var found = SetLastProp(name);
			if (!found && autoAdd)
			{
				return Add(name, 0, true);
			}
			return found;
		}

		/// <summary>
		/// Add the specified name, value and isModable.
		/// </summary>
		/// <returns><c>true</c>, if was added, <c>false</c> otherwise.</returns>
		/// <param name="name">Name.</param>
		/// <param name="value">Value.</param>
		/// <param name="isModable">If set to <c>true</c> is modable.</param>
		public bool Add(string name, float value, bool isModable = false)
        {
			if (propertyList == null)
			{
				CreateNewList();
			}

			if (propertyList.Count < MAX_CAPACITY)
            {
                
				Objects.Property newProp = new Objects.Property();

                newProp.Name = name;
                newProp.Value = value;
                newProp.IsModable = isModable;
                propertyList.Add(newProp);
                


                return true;
            }
            return false;
        }

		/// <summary>
		/// Del the specified name.
		/// </summary>
		/// <returns><c>true</c>, if was deled, <c>false</c> otherwise.</returns>
		/// <param name="name">Name.</param>
		public bool Del(string name)
        {
            SetLastProp(name);
            if (propertyList.Remove(lastProp))
            {
                lastName = string.Empty;
                return true;
            }
            return false;
        }

		/// <summary>
		/// Get the specified name. Check the bool 
		/// </summary>
		/// <returns>True if a property with the given name was found.</returns>
		/// <param name="name">Name.</param>
		/// <param name="value">The value.</param>
        public bool Get (string name, out float value)
        {
			return TryToGetValueFromProperty(name, out value);
        }

		/// <summary>
		/// Get the specified name. Needs Extra Exception comannds, since it does not bring an error return value.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="name">the Name of the Property.</param>
        public float Get (string name)
		{
			float value = 0;
			TryToGetValueFromProperty(name, out value);
			return value;
        }

		/// <summary>
		/// Mod the specified name, newValue and overwrite.
		/// </summary>
		/// <returns><c>true</c>, if was moded, <c>false</c> otherwise.</returns>
		/// <param name="name">Name.</param>
		/// <param name="newValue">New value.</param>
		/// <param name="overwrite">If set to <c>true</c> overwrite.</param>
		public bool Mod(string name, float newValue, bool overwrite = false)
        {
            if(SetLastProp(name) && (lastProp.IsModable))
            {
                if (overwrite)
                {
                    lastProp.Value = newValue;
                }
                else
                {
                  lastProp.Value = lastProp.Value + newValue;
                }
                return true;
            }
            return false;
        }

		/// <summary>
		///Removes all Property from the Object
		/// </summary>
		public bool ClearAll()
		{
			if (propertyList != null)
			{
				propertyList.Clear();
				lastName = string.Empty;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Creates a empty list with edgy capacity.
		/// </summary>
		public void CreateNewList ()
		{
			propertyList = new List<Objects.Property>();
			propertyList.Capacity = MAX_CAPACITY;
		} 

		/// <summary>
		/// Pattern to get the value from the Property, so it won´t conflict with the output int.
		/// </summary>
		/// <returns><c>true</c>, if to get value from property was tryed, <c>false</c> otherwise.</returns>
		/// <param name="name">Name.</param>
		/// <param name="value">Value.</param>
		bool TryToGetValueFromProperty (string name, out float value)
		{
			value = 0;
			if (SetLastProp(name))
			{
				value = lastProp.Value;
				return true;
			}		
			return false;
		}

		/// <summary>
		/// Loklup the Property in the list t
		/// </summary>
		/// <returns><c>true</c>, if last property was set, <c>false</c> otherwise.</returns>
		/// <returns><c>false</c>, if p roperty could not be fined or optionaly created <c>true</c> otherwise.</returns>
		/// <param name="name">The Name of the Property</param>
		bool SetLastProp (string name)
		{
			if (propertyList == null)
			{
				CreateNewList();
			}
			if ((name != lastName) || (name == "-") || (lastProp == null))
			{
				lastProp = propertyList.Find(x => x.Name == name);
			}
			if (lastProp != null)
			{
				lastName = name;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Name only for ContextInspectorDebug so you can clear from Inspactor
		/// </summary>
		public void OnClearAll()
		{
			ClearAll();
		}
	}
}

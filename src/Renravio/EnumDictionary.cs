/*
 * Maps every value of an enum to a value stored in a Dictionary, and reads enum order and names
 * from EnumMeta. The indexers accept the enum value itself, its position in Enum.GetValues order,
 * or its name. The last two resolve through EnumMeta to the enum value before touching the
 * dictionary. The constructor sizes the dictionary to the enum's value count and sets every key to
 * default(TValue). EnumEvents instead gives every key its own UnityEvent, so all of them can be
 * invoked or cleared together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Renravio
{
	//an extended Dictionary class for enum indexing
	public class EnumDict<TEnum, TValue>
        where TEnum : IComparable, IConvertible, IFormattable
    {
		protected Dictionary<TEnum, TValue> dict;

		//construct
		public EnumDict()
		{
			this.Init();
			this.Fill(default(TValue));
		}

		//public interface
		public EnumMeta<TEnum> Meta
		{
			get { return new EnumMeta<TEnum>(); }
		}

		public int Count
		{
            get { return EnumMeta<TEnum>.Count; }
		}

		protected Dictionary<TEnum, TValue> Dict
		{
			get { return this.dict; }
		}

		public TValue this[TEnum v]
		{
			get { return this.dict[v]; }
			set { this.dict[v] = value; }
		}

		public TValue this[int i]
		{
			get { return this[EnumMeta<TEnum>.GetEntry(i).Value]; }
			set { this[EnumMeta<TEnum>.GetEntry(i).Value] = value; }
		}

		public TValue this[string s]
		{
			get { return this[EnumMeta<TEnum>.GetEntry(s).Value]; }
			set { this[EnumMeta<TEnum>.GetEntry(s).Value] = value; }
		}

		//protected methods
		protected void Init() 
		{
			this.dict = new Dictionary<TEnum, TValue>(this.Count);
		}

		protected void Fill(TValue value)
		{
			if (this.dict != null)
			{
				for (int i = 0; i < this.Count; i++)
				{
					this[i] = value;
				}
            }
		}

	}

	//an easy explicit implementation based on EnumDict for UnityEvents
    public class EnumEvents<TEnum> : EnumDict<TEnum, UnityEngine.Events.UnityEvent>
        where TEnum : IComparable, IConvertible, IFormattable
    {
		//construct
		public EnumEvents() : base()
		{
			// The base constructor has already built and filled a dictionary, and this Init
			// replaces it, so the new UnityEvents go into a fresh dictionary.
			this.Init();
            for (int i = 0; i < this.Count; i++)
            {
                this[i] = new UnityEngine.Events.UnityEvent();
            }
        }

        public void Invoke()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Invoke();
            }
        }

        public void RemoveAllListeners()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].RemoveAllListeners();
            }
        }
    }
}

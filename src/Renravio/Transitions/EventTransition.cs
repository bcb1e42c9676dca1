using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using Renravio.Services;
using GarsaZo;
using GarsaZo.Generals;
using GarsaZo.ServiceLoader;

namespace Renravio.Transitions{
	/// <summary>
	/// A transition which holds a set of events keyed by the values of an enum.
	/// </summary>
	public class EventTransition<TEnum> : Transition where TEnum : IComparable, IFormattable, IConvertible
    {
        protected EnumEvents<TEnum> events = new EnumEvents<TEnum>();

        public EventTransition()
        {
        }

        public EnumEvents<TEnum> Events
        {
            get { return events; }
        }
    }
}

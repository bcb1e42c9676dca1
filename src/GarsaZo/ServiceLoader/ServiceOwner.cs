using System;
using UnityEngine;

namespace GarsaZo.ServiceLoader
{
	/// <summary>
	/// Needed to implement the Owner Pattern.
	/// </summary>
	[Serializable]
    public class ServiceOwner
    {

#pragma warning disable 0649
        [SerializeField]
        public AbstractNeedInitService service;
#pragma warning restore 0649

    }
}

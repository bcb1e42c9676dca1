/*
 * Internal to its assembly; implementers migrate their data given the old and new version numbers.
 */
using UnityEngine;

namespace Fungus
{
	/// <summary>
	/// Interface implemented by fungus script if it is capable of updating its data to the current version
	/// </summary>
	internal interface IUpdateable
	{
		void UpdateToVersion(int oldVersion, int newVersion);
	}
}

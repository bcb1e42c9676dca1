/*
 * One method that rewrites a StringBuilder in place and reports a bool result.
 */
using UnityEngine;
using System.Text;

namespace Fungus
{
	/// <summary>
	/// Interface for an object which performs string substitution on a string builder.
	/// </summary>
	public interface ISubstitutionHandler
	{
		bool SubstituteStrings(StringBuilder input);
	}
}

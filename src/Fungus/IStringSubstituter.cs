using UnityEngine;
using System.Text;

namespace Fungus
{
	// Interface for components that want to perform custom substitution handling
	public interface IStringSubstituter
	{
		/**
		 * Single instanced stringbuilder, gets cleared after every use through the show or message commands
		 */
		StringBuilder _StringBuilder { get; }
		
		/**
		 * Caches list of string substitution handlers, should only be called once by the component after it has beeen initialised
		 *
		 * If it's null, the it will call the SubstitutionHandler.FindStringSubstitutionHandlers to cache it, which can be an expensive call in a big project
		 */
		void CacheSubstitutionHandlers();

		// Performs string substitution and returns result
		string SubstituteStrings(string input);
		
		// Performs string substitution
		bool SubstituteStrings(StringBuilder input);
	}
}

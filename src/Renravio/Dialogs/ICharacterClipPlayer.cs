using UnityEngine;

namespace Renravio.Dialogs
{
	/// <summary>
	/// The second layer of expression playing, closest to the animator and the clip's details (e.g. the oogatron)
	/// </summary>
	public interface ICharacterClipPlayer
	{
		/// <summary>
		/// Plays the specified clip data.
		/// </summary>
		/// <param name="clipData">The data.</param>
		void PlayCharacterClip(CharacterClipPlayData clipData);
	}
}

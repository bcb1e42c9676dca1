using System;

namespace Renravio.Dialogs
{
	/// <summary>
	/// Interface for objects that can play character clip data
	/// </summary>
	public interface IDialogCharacter
	{
		/// <summary>
		/// Called when the character is placed on a particular spot on the stage
		/// </summary>
		event Action<StageSpot> onStageEnter;

		/// <summary>
		/// Called when the character leaves the stage
		/// </summary>
		event Action onStageLeave;

		/// <summary>
		/// Gets the character's name
		/// </summary>
		string CharName { get; }

		/// <summary>
		/// Gets the spot on the stage where this character prefers to be known
		/// </summary>
		StageSpot DefaultStageSpot { get; }

		/// <summary>
		/// Plays the character clip.
		/// </summary>
		/// <param name="charClipData">The data.</param>
		void PlayCharacterClip(CharacterClipPlayData charClipData);

		/// <summary>
		/// Enters the stage.
		/// </summary>
		/// <param name="spot">The spot.</param>
		void EnterStage(StageSpot spot);

		/// <summary>
		/// Enters the stage.
		/// </summary>
		void EnterStage();

		/// <summary>
		/// Leaves the Stage.
		/// </summary>
		void LeaveStage();
	}
}

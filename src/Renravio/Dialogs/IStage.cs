using System.Collections.Generic;

namespace Renravio.Dialogs
{
	/// <summary>
	/// Interface for a StageView. Multiple objects can request or release enter spots,
	/// automatically changing the zooming and movement on the stage to accomodate everyone.
	/// </summary>
	public interface IStage
	{
		/// <summary>
		/// Proclaims a cast of actors using the stage. The cast is also announced on the stage itself, and will be
		/// automatically signaled at appropriate times. The stage will determine the most comfortable spot for all
		/// players to be seen.
		/// </summary>
		/// <param name="cast">The cast.</param>
		void ProclaimCast(IEnumerable<IDialogCharacter> cast);

		/// <summary>
		/// Enters the stage.
		/// </summary>
		/// <param name="character">The character.</param>
		/// <param name="spot">The spot.</param>
		void EnterStage(IDialogCharacter character, StageSpot spot);

		/// <summary>
		/// Enters the stage.
		/// </summary>
		/// <param name="character">The character.</param>
		void EnterStage(IDialogCharacter character);

		/// <summary>
		/// Leaves the stage.
		/// </summary>
		/// <param name="character">The character.</param>
		void LeaveStage(IDialogCharacter character);
	}
}

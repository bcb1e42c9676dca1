/*
 * Combines IStage and ICharacterClipPlayer into one interface that adds no members.
 */
namespace Renravio.Dialogs
{
	public interface IDialog : IStage, ICharacterClipPlayer
	{
	}
}

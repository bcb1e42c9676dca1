/*
 * Audio actions; an unset field reads as PlayOnce, the zero value.
 */
namespace Fungus
{
	/// <summary>
	/// Action types for PlayAudio() method of the flowchart.
	/// </summary>
	public enum ControlAudioType
	{
		PlayOnce,
		PlayLoop,
		PauseLoop,
		StopLoop,
		ChangeVolume
	}
}

/*
 * OnStart and OnVoiceover receive audio clips, and OnEnd takes a flag; the other callbacks are
 * bare notifications for input, pause, resume and glyphs.
 */
using UnityEngine;

namespace Fungus
{
	/// <summary>
	/// Interface implemented by classes that can listen to writer callbacks.
	/// The writer will call these methods when the events occur.
	/// </summary>
	public interface IWriterListener 
	{
		void OnInput();

		void OnStart(AudioClip audioClip);

		void OnPause();

		void OnResume();

		// Pass in true to stop any audio that playing (e.g. if by playing a new line)
		void OnEnd(bool stopAudio);

		void OnGlyph();

		void OnVoiceover(AudioClip voiceOverClip);
	}
}

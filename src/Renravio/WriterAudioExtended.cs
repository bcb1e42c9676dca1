/*
 * Exposes the writer audio's protected target audio source so other code can read and replace it.
 */
using UnityEngine;
using Fungus;


namespace Renravio
{
	public class WriterAudioExtended : WriterAudio
	{

		public AudioSource TargetAudioSource
		{
			get {
				return targetAudioSource;
			}
			
			set {
				targetAudioSource = value;
			}
		}
	}
}

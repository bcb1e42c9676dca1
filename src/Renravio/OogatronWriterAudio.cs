using UnityEngine;
using Fungus;
using Renravio.Services;
using GarsaZo.ServiceLoader;

namespace Renravio
{
	public class OogatronWriterAudio : WriterAudio
	{
		[SerializeField]
		public AudioService audioService;

		private Renravio.Oogatron.Layers.IndexEntry speechLayerEntry;
		private bool hasSpeechLayerEntry = false;

		protected override void Awake()
		{
			audioService = ServiceLocator.Instance.GetService<AudioService>();

			hasSpeechLayerEntry = audioService.Player.GetSpeechLayerEntry(out speechLayerEntry);

			if (hasSpeechLayerEntry)
			{
				targetAudioSource = speechLayerEntry.audioSource;
				targetAudioSource.outputAudioMixerGroup = speechLayerEntry.audioMixer;
			}

			base.Awake();
		}

		public override void OnVoiceover(AudioClip voiceOverClip)
		{
			float volumeSpeechLayer;
			audioService.Player.GetSpeechLayerVolume(out volumeSpeechLayer);

			if (targetAudioSource == null)
			{
				return;
			}

			// Set flag signifying that we're playing voiceover.
			// This will pause typing sounds until voiceover is done.
			playingVoiceover = true;

			// Use the volume of the speech layer.
			targetAudioSource.volume = volumeSpeechLayer;
			targetVolume = volumeSpeechLayer;

			// Play voiceover clip.
			targetAudioSource.loop = false;
			targetAudioSource.clip = voiceOverClip;
			targetAudioSource.Stop();
			targetAudioSource.loop = false;
			targetAudioSource.Play();
		}
	}
}

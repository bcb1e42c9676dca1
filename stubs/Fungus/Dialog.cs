// Stand-in for Fungus: SayDialog, Character, Writer and WriterAudio.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fungus
{
	public class SayDialog : MonoBehaviour
	{
		public static SayDialog ActiveSayDialog { get; set; }
		public Text nameText;

		/// <summary>
		/// Sets only the name text here, while Fungus's SayDialog also colors the name and handles
		/// the character's portrait.
		/// </summary>
		public virtual void SetCharacter(Character character)
		{
			if (nameText != null) nameText.text = character != null ? character.NameText : "";
		}
	}

	public class Character : MonoBehaviour
	{
		public string nameText = "";
		public virtual string NameText { get { return nameText; } }
	}

	// Puts text out at writingSpeed characters per second into targetText (or the Text on its object).
	public class Writer : MonoBehaviour, IDialogInputListener
	{
		public Text targetText;
		public float writingSpeed = 60f;
		protected bool inputFlag;

		protected virtual void Awake()
		{
			if (targetText == null) targetText = GetComponent<Text>();
		}

		protected void Notify(Action<IWriterListener> call)
		{
			foreach (var l in GetComponents<IWriterListener>()) call(l);
		}

		public virtual void OnNextLineEvent()
		{
			inputFlag = true;
			Notify(l => l.OnInput());
		}

		/// <summary>
		/// Puts the content out as plain characters with no text tags or punctuation pauses, unlike
		/// Fungus's Writer, which parses its markup tags while writing.
		/// </summary>
		public virtual IEnumerator Write(string content, bool clear, bool waitForInput, bool stopAudio, AudioClip audioClip, Action onComplete)
		{
			if (clear) targetText.text = "";
			string before = targetText.text;
			inputFlag = false;
			Notify(l => l.OnStart(audioClip));
			float elapsed = 0f;
			int shown = 0;
			while (shown < content.Length)
			{
				int due = writingSpeed <= 0f ? content.Length : Mathf.Min(content.Length, 1 + (int)(elapsed * writingSpeed));
				if (due > shown)
				{
					shown = due;
					targetText.text = before + content.Substring(0, shown);
					Notify(l => l.OnGlyph());
				}
				if (shown < content.Length)
				{
					yield return null;
					elapsed += Time.deltaTime;
				}
			}
			if (waitForInput)
			{
				inputFlag = false;
				while (!inputFlag) yield return null;
			}
			Notify(l => l.OnEnd(stopAudio));
			if (onComplete != null) onComplete();
		}
	}

	public class WriterAudio : MonoBehaviour, IWriterListener
	{
		[SerializeField] protected float volume = 1f;
		[SerializeField] protected bool loop = true;
		[SerializeField] protected AudioSource targetAudioSource;
		[SerializeField] protected AudioMode audioMode;
		[SerializeField] protected List<AudioClip> beepSounds = new List<AudioClip>();
		[SerializeField] protected AudioClip soundEffect;
		protected float targetVolume;
		protected bool playingVoiceover;

		protected virtual void Awake()
		{
			if (targetAudioSource == null) targetAudioSource = GetComponent<AudioSource>();
			if (targetAudioSource == null) targetAudioSource = gameObject.AddComponent<AudioSource>();
		}

		public virtual void OnInput() { }
		public virtual void OnPause() { }
		public virtual void OnResume() { }

		public virtual void OnStart(AudioClip audioClip)
		{
			if (audioClip != null) OnVoiceover(audioClip);
			else if (audioMode == AudioMode.SoundEffect && soundEffect != null)
			{
				targetVolume = targetAudioSource.volume = volume;
				targetAudioSource.clip = soundEffect;
				targetAudioSource.loop = loop;
				targetAudioSource.Play();
			}
		}

		public virtual void OnEnd(bool stopAudio)
		{
			if (stopAudio || !playingVoiceover) targetAudioSource.Stop();
			playingVoiceover = false;
		}

		public virtual void OnGlyph()
		{
			if (playingVoiceover || audioMode != AudioMode.Beeps || beepSounds.Count == 0) return;
			targetVolume = targetAudioSource.volume = volume;
			targetAudioSource.PlayOneShot(beepSounds[UnityEngine.Random.Range(0, beepSounds.Count)]);
		}

		public virtual void OnVoiceover(AudioClip voiceOverClip)
		{
			playingVoiceover = true;
			targetVolume = targetAudioSource.volume = volume;
			targetAudioSource.loop = false;
			targetAudioSource.clip = voiceOverClip;
			targetAudioSource.Play();
		}
	}
}

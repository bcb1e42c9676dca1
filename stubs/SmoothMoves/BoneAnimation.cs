// Stand-in for SmoothMoves: BoneAnimation with named clips, play state and user triggers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public class UserTriggerEvent
	{
		public string tag;
	}

	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	[Serializable]
	public class BoneAnimationClip
	{
		public string name;
		public float length;
		public bool loop;
		public List<float> triggerTimes = new List<float>();
		public List<string> triggerTags = new List<string>();
	}

	public class BoneAnimation : MonoBehaviour
	{
		[SerializeField] protected List<BoneAnimationClip> clips = new List<BoneAnimationClip>();
		[SerializeField] protected string defaultClipName;
		protected BoneAnimationClip current;
		protected float time;
		protected bool playing;
		protected UserTriggerDelegate userTriggerDelegate;

		// Host API: adds a clip (the first one becomes the default clip, see clip) and user triggers on it.
		public BoneAnimationClip AddClip(string name, float length, bool loop = false)
		{
			var c = new BoneAnimationClip { name = name, length = length, loop = loop };
			clips.Add(c);
			if (string.IsNullOrEmpty(defaultClipName)) defaultClipName = name;
			return c;
		}

		public void AddUserTrigger(string clipName, float time, string tag)
		{
			var c = this[clipName];
			c.triggerTimes.Add(time);
			c.triggerTags.Add(tag);
		}

		public BoneAnimationClip this[string name]
		{
			get { return clips.Find(c => c.name == name); }
		}

		public BoneAnimationClip clip { get { return this[defaultClipName]; } set { defaultClipName = value.name; } }

		public bool isPlaying { get { return playing; } }

		public bool IsPlaying(string name) { return playing && current.name == name; }

		public void RegisterUserTriggerDelegate(UserTriggerDelegate triggerDelegate) { userTriggerDelegate += triggerDelegate; }

		public bool Play(PlayMode mode = PlayMode.StopSameLayer) { return Play(defaultClipName, mode); }

		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			var c = this[name];
			if (c == null) return false;
			if (current != c) time = 0f;
			current = c;
			playing = true;
			if (time == 0f) Fire(-1f, 0f);
			return true;
		}

		public void CrossFade(string name) { Play(name); }

		/// <summary>
		/// Ignores fadeLength and switches to the clip at once, with no blending between the clips.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void Stop()
		{
			playing = false;
			time = 0f;
		}

		public void Rewind() { time = 0f; }

		protected void Fire(float from, float to)
		{
			var c = current;
			for (int i = 0; i < c.triggerTimes.Count; i++)
				if (c.triggerTimes[i] > from && c.triggerTimes[i] <= to && userTriggerDelegate != null)
					userTriggerDelegate(new UserTriggerEvent { tag = c.triggerTags[i] });
		}

		// Advances the playing clip; passed triggers fire, a looping clip wraps, others stop at the end.
		protected virtual void Update()
		{
			if (!playing) return;
			var c = current;
			float from = time;
			time += Time.deltaTime;
			while (playing && c == current)
			{
				Fire(from, Mathf.Min(time, c.length));
				if (time < c.length) return;
				if (!c.loop || c.length <= 0f)
				{
					Stop();
					return;
				}
				time -= c.length;
				from = -1f;
			}
		}
	}
}

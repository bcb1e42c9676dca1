/*
 * Drives the loading screen animator and registers itself as the singleton instance while it
 * exists. Show and Hide are coroutines: each fires its trigger, waits the configured real time,
 * then jumps straight to the visible or invisible state so the animator ends in a known state.
 */
using System.Collections;
using System.Collections.Generic;
using GarsaZo.ServiceLoader;
using UnityEngine;

namespace Renravio.UI.Controllers {
	public class LoadingScreenController : SingletonComponent<LoadingScreenController> {
		[SerializeField] private Animator animator;
		[SerializeField] private string showTrigger;
		[SerializeField] private float showTime;
		[SerializeField] private string hideTrigger;
		[SerializeField] private float hideTime;
		[SerializeField] private string invisibleState;
		[SerializeField] private string visibleState;

		public Animator Animator { get { return animator; } }

		public string ShowTrigger { get { return showTrigger; } }

		public float ShowTime { get { return showTime; } }

		public string HideTrigger { get { return hideTrigger; } }

		public float HideTime { get { return hideTime; } }

		private void Awake() {
			Singleton<LoadingScreenController>.RegisterInstance(this);
		}

		private void OnDestroy() {
			Singleton<LoadingScreenController>.DeregisterInstance(this);
		}

		private void OnEnable() {
		}

		private void OnDisable() {
		}

		public IEnumerator Show() {
			animator.SetTrigger(showTrigger);
			// A real-time wait keeps counting when the time scale is zero.
			yield return new WaitForSecondsRealtime(showTime);
			animator.Play(visibleState);
		}

		public IEnumerator Hide() {
			animator.SetTrigger(hideTrigger);
			yield return new WaitForSecondsRealtime(hideTime);
			animator.Play(invisibleState);
		}
	}
}

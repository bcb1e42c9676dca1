/*
 * Loads a cutscene scene additively, picks out its content, and plays and watches its bone
 * animation, reporting each stage through inspector events. The expected order is Load, then
 * FinalizeLoad once loading has finished, then Play and Stop, and finally Unload. Loading and
 * playback are each watched by a polling coroutine whose interval is set in the inspector.
 */
using GarsaZo.Persistence;

using Renravio.Services;
using Renravio.Persistence;

using SmoothMoves;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using System.Collections;

namespace Renravio.UI{

	/// <summary>
	/// Marks the root object of a cutscene scene that FinalizeLoad keeps active.
	/// </summary>
	public class CutsceneContent : MonoBehaviour{ }

	public class CutscenePlayer : MonoBehaviour
	{	

		[SerializeField]
		private string sceneName = string.Empty;

		[SerializeField]
		private float animationCheckInterval = 1.0f;
		[SerializeField]
		private float sceneCheckInterval = 1.0f;

		[SerializeField]
		private bool freeUnusedAssetsOnUnload = false;
	
		[SerializeField]
		private UnityEvent onLoadingFinished;
		[SerializeField]
		private UnityEvent onLoadingFailed;
		[SerializeField]
		private UnityEvent onLoadingFinalized;
		[SerializeField]
		private UnityEvent onAnimationStopped;

		private AsyncOperation loadOperation;
		private IEnumerator sceneCheckCoroutine;

		private GameObject cutsceneObject;
		private BoneAnimation boneAnimation;

		private Coroutine animationCheckCoroutine;

		// to make sure that the event is invoked only once
		// ( in other words, for one animation playback process )
		private bool invokedAnimationStopped = false;

		public void Load()
		{
			
			loadOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
			// A null operation means the scene load could not be started, so failure is reported
			// at once.
			if(loadOperation == null){

				onLoadingFailed.Invoke();
				return;

			}

			sceneCheckCoroutine = SceneCheckCoroutine();
			StartCoroutine(sceneCheckCoroutine);

		}

		private IEnumerator SceneCheckCoroutine()
		{
			while(true){

				try{

					// Both completion and full progress are required before the finished event
					// fires.
					if(loadOperation.isDone && loadOperation.progress == 1.0f){

						onLoadingFinished.Invoke();
						break;
					}
				
				}
				catch(System.Exception e){

					// An exception while polling ends the wait and is logged to the debug screen
					// before the failure event.
					DebugScreen.Push("Cutscene loading failed:\n{0}", e.ToString());
					onLoadingFailed.Invoke();
					break;

				}

				// C# does not allow yield return inside a try block that has a catch clause, so
				// the wait stays outside it.
				yield return new WaitForSeconds(sceneCheckInterval);
			}
		}

		public void FinalizeLoad()
		{
			
			Scene scene = SceneManager.GetSceneByName(sceneName);
			GameObject[] rootObjs = scene.GetRootGameObjects();

			// suche die cutscene, die den cutscene-child tag hat, alle anderen
			// werden deaktiviert
			foreach(GameObject each in rootObjs){

				// If several roots carry the marker, the last one found is kept.
				CutsceneContent cutsceneChild = each.GetComponent<CutsceneContent>();

				if(cutsceneChild != null){
					cutsceneObject = each;
					continue;
				}

				each.SetActive(false);

			}

			// abbrechen, falls cutscene objekt nicht gefunden wird
			if(cutsceneObject == null){

				// The finalized event fires even without a cutscene, leaving no bone animation
				// assigned.
				onLoadingFinalized.Invoke();
				return;

			}

			cutsceneObject.SetActive(true);

			boneAnimation = cutsceneObject.GetComponentInChildren<BoneAnimation>();
			

			onLoadingFinalized.Invoke();
		}
		
		public void Unload()
		{
			// Stopping coroutines first keeps polling from touching the scene after it is gone.
			StopAllCoroutines();
			cutsceneObject = null;
			boneAnimation = null;

			SceneManager.UnloadScene( sceneName );

			// Resources.UnloadUnusedAssets scans all loaded assets, which can be slow, so it stays
			// optional.
			if(freeUnusedAssetsOnUnload)	
				Resources.UnloadUnusedAssets();

		}



		public void Play(){

			if(animationCheckCoroutine != null)
				StopCoroutine(animationCheckCoroutine);
				
			invokedAnimationStopped = false;
			
			// Stopping and rewinding before playing makes every call start from the beginning.
			boneAnimation.Stop();
			boneAnimation.Rewind();
			boneAnimation.Play(PlayMode.StopAll);

			animationCheckCoroutine = StartCoroutine(AnimationCheckCoroutine());

		}

		private IEnumerator AnimationCheckCoroutine(){
			
			while(true){
			
				// check isPlaying
				if(!boneAnimation.isPlaying){

					onAnimationStopped.Invoke();
					// Records that the event fired, so Stop does not raise it a second time for
					// the same playback.
					invokedAnimationStopped = true;

					yield break;
				}
				
				// sleep
				yield return new WaitForSeconds(animationCheckInterval);
			}
			
		}
		public void Stop(){

			if(animationCheckCoroutine != null)
				StopCoroutine(animationCheckCoroutine);

			// invoke event message
			if(!invokedAnimationStopped){				

				// Reached only when the watcher has not reported the end, so one playback raises
				// the stopped event once.
				boneAnimation.Stop();
				onAnimationStopped.Invoke();

			}

		}
	}

}

/*
 * A MonoBehaviour that fetches the AudioService from the ServiceLocator once in Awake and forwards
 * playback calls to it, so scene objects such as UI events can trigger audio by string key without
 * holding the service themselves.
 */
using UnityEngine;
using GarsaZo.ServiceLoader;

namespace Renravio.Services
{
	/// <summary>
	/// Audio service connector for role seperation. 
	/// </summary>
	public class AudioServiceConnector : MonoBehaviour 
	{
		/// <summary>
		/// Cached in Awake; every public method dereferences it, so a call made before Awake
		/// throws.
		/// </summary>
		private AudioService audioService;
		
		#region Methods
		/// <summary>
		/// Ons Awake it stores the internal instances.
		/// </summary>
		private void Awake() {
			this.audioService = ServiceLocator.Instance.GetService<AudioService>();
		}

        public void Play(string clipKey)
        {
            audioService.Player.Play(clipKey);
        }

        public void Fade(string faderKey)
        {
            audioService.Player.Fade(faderKey);
        }

        public void Stop(string key)
        {
            audioService.Player.Stop(key);
        }

        public void StopLayer(string key)
        {
            audioService.Player.StopLayer(key);
        }

        public void PlayLevelMusic()
        {
            audioService.PlayLevelMusic();
        }
	    #endregion
    }
}

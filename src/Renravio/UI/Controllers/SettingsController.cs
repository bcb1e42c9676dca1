/*
 * Connects the settings screen to stored settings and progress. Enabling it copies stored sound
 * and music volumes into the sliders. The Apply methods copy slider positions into the settings
 * model and the audio player, while WriteSettings persists them. It also resets the savegame or
 * settings and offers debug shortcuts that push a level-graph cheat through to the saved game.
 */
using UnityEngine;
using UnityEngine.UI;

using Renravio.Services;
using Renravio.Persistence;
using Renravio.Levels;

namespace Renravio.UI.Controllers{

	public class SettingsController : MonoBehaviour
	{

		#region inspector properties

		[SerializeField]
		private Slider soundSlider = null;

		[SerializeField]
		private Slider musicSlider = null;

		#endregion

		#region runtime properties

		private LevelService levelService = null;
		private AudioService audioService = null;
		private PersistenceService persistenceService = null;

		#endregion

		void Awake()
		{
			levelService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<LevelService>();
			audioService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<AudioService>();
			persistenceService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<PersistenceService>();
		}
		void OnEnable(){		

			UpdateAll();
		
		}

		public void ResetSavegame()
		{
			// The fresh model is written first, then the level graph reloads from it so progress
			// in memory matches the emptied save.
			persistenceService.Savegame = new SavegameModel();

			persistenceService.WriteSavegame();
			levelService.LevelGraph.ReadFromSavegame();

		}
		public void ResetSettings()
		{
			persistenceService.Settings = new SettingsModel();

			persistenceService.WriteSettings();
			// Refreshes the sliders from the fresh defaults.
			UpdateAll();

		}
		public void WriteSettings()
		{
			persistenceService.WriteSettings();
		}

		public void ApplyCheat( LevelGraph.Cheat cheat, bool updateProgressionChanges = false )
		{

			// The graph must copy its state into the savegame model before that model is written;
			// reversing these two calls would store the pre-cheat state.
			levelService.ApplyCheat( cheat, updateProgressionChanges );

			levelService.LevelGraph.WriteToSavegame();
			persistenceService.WriteSavegame();

		}

		/// <summary>
		/// Parameterless wrappers let UI button events trigger each cheat, since the editor cannot
		/// pass an enum argument.
		/// </summary>
		public void ApplyCheatFinishAllNormalLevels(){

			ApplyCheat(LevelGraph.Cheat.FinishAllNormalLevels);
		}
		public void ApplyCheatFinishAllSecretLevels(){

			ApplyCheat(LevelGraph.Cheat.FinishAllSecretLevels);
		}
		public void ApplyCheatFindAllBottleMessages(){

			ApplyCheat(LevelGraph.Cheat.FindAllBottleMessages);
		}

		public void ApplyCheatFinishMostNormalLevels(){

			ApplyCheat(LevelGraph.Cheat.FinishMostNormalLevels);
		}
		public void ApplyCheatFinishMostSecretLevels(){

			ApplyCheat(LevelGraph.Cheat.FinishMostSecretLevels);
		}
		public void ApplyCheatFindMostBottleMessages(){

			ApplyCheat(LevelGraph.Cheat.FindMostBottleMessages);
		}

		public void ApplyCheatFinishLastLevel(){

			ApplyCheat(LevelGraph.Cheat.FinishLastLevel);
		}
		public void ApplyCheatFinishSecondLastLevel(){

			ApplyCheat(LevelGraph.Cheat.FinishSecondLastLevel);
		}

		public void UpdateAll()
		{
			// Each slider is optional, so a screen may show just one of them.
			if(soundSlider != null) UpdateSoundVolume();
			if(musicSlider != null) UpdateMusicVolume();
		}
		public void UpdateSoundVolume()
		{
			// normalizedValue maps the stored 0 to 1 value onto the slider's range: with a range
			// of 0 to 10, a stored 0.3 puts the slider at 3.
			soundSlider.normalizedValue = persistenceService.Settings.soundVolume;
		}
		public void UpdateMusicVolume()
		{
			musicSlider.normalizedValue = persistenceService.Settings.musicVolume;
		}

		public void ApplyAll()
		{
			ApplySoundVolume();
			ApplyMusicVolume();
		}
		public void ApplySoundVolume()
		{

			// Changes the settings in memory only; WriteSettings stores them.
			persistenceService.Settings.soundVolume = soundSlider.normalizedValue;
			audioService.Player.SetSoundVolume(persistenceService.Settings.soundVolume);
		
		}
		public void ApplyMusicVolume()
		{
			persistenceService.Settings.musicVolume = musicSlider.normalizedValue;
			audioService.Player.SetMusicVolume(persistenceService.Settings.musicVolume);

		}

	}

}

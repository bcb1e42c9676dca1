/*
 * Service owning the audio player and a music map. Init fetches the persistence and level
 * services, initializes the player with the saved sound and music volumes, and reports success
 * after the end of the frame; AfterAllInitialized then runs the player's post-init. Level music is
 * chosen by mapping the current level's graph node to a music name.
 */
namespace Renravio.Services
{
    using GarsaZo.ServiceLoader;
    using Oogatron;
    using System.Collections;
    using UnityEngine;

    public class AudioService : AbstractNeedInitService
    {
        [SerializeField]
        private OogatronPlayer                  player;
        public OogatronPlayer Player
        {  get { return player; }  }

        [SerializeField]
        private OogatronMusicMap                musicMap;


        // services
        private PersistenceService              persistenceService;
        private LevelService                    levelService;

        
        //
        // object state and behavior
        //

        public override string Name
        {  get { return "AudioService"; }  }


        public override void Close()
        {
        }


        public override IEnumerator Init()
        {
            // services
            persistenceService  = ServiceLocator.Instance.GetService<PersistenceService>();
            levelService        = ServiceLocator.Instance.GetService<LevelService>();

            player.Init();
            // Reads persistenceService.Settings during Init, so the persisted settings must be
            // reachable when this service initializes.
            player.SetSoundVolume(persistenceService.Settings.soundVolume);
            player.SetMusicVolume(persistenceService.Settings.musicVolume);

            yield return new WaitForEndOfFrame();

            initFinished.Invoke(this, true);
        }


        public override void AfterAllInitialized()
        {
            player.PostInit();
        }


        /// <summary>
        /// levelService is fetched in Init, so this works only after Init has run.
        /// </summary>
        public string GetLevelMusic()
        {
            int levelId = levelService.LevelId;

            Levels.LevelNode node = levelService.LevelGraph.GetNode(levelId);

            return musicMap.MapLevelNodeToMusic(node);
        }


        public void PlayLevelMusic()
        {
            string             music    = GetLevelMusic();

            player.Play(music);
        }
    }
}

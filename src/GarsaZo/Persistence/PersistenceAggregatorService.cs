using GarsaZo.ServiceLoader;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GarsaZo.Persistence
{
    /*
	 * Wyldfarer Persistence system, that divides its access to different AbstractPersistenceService to read and write to the save game
	 * The different services (can) have seperat persister components for them self to play around with settings at runtime!
     *
     * Initializes Before Monobehaviours which should be set up by this!!
	 */
    public class PersistenceAggregatorService : AbstractNeedInitService, IPersistenceService
    {
		[SerializeField]
		List<AbstractPersistenceService> persistenceServices;
        
        //has to be GameState write if GameIsOver, Wildfire, Sickness/Bug
        [SerializeField]
		AbstractPersisterComponent stdPersister;
		
        //save game version
        [SerializeField]
		int currentVersion;
		[SerializeField]
		int minimalVersion;
		int saveGameVersion;

		/*
		 * Read & Write & ClearAllData
		 * Top-Level-Interface
		 * 
		 * */
		public void Read()
		{
			persistenceServices.ForEach((pService) => pService.Read());
		}
		public void Write()
		{
			stdPersister.Write("version", string.Empty + currentVersion);
			persistenceServices.ForEach((pService) => pService.Write());
		}

		/*
		 * Delets all SaveGame data!
		 * */
		public void Reset()
		{
			persistenceServices.ForEach((pService) => pService.Reset());
		}

		public override string Name
		{
			get
			{
				return "persistenceAggregatorService";

			}
		}

		public override void Close()
		{
			if (SceneManager.GetActiveScene().name == "Game")
			{
				Write();
			}
		} 

		public override IEnumerator Init()
		{
			//So that Transition uses No Persister Read, but only to ReadStates
			yield return new WaitForEndOfFrame();
			ReadVersion();
			initFinished.Invoke(this, true);
		}

		
		protected void OnApplicationQuit()
		{
			Close();
		}



		public void ReadVersion()
		{
			string rawVersion = stdPersister.Read("version");
			saveGameVersion = string.IsNullOrEmpty(rawVersion) ? currentVersion : Convert.ToInt32(rawVersion);

			if (saveGameVersion < minimalVersion)
			{
				throw new Exception("Get a fucking up to date save game. Minimal supported version is " + minimalVersion + ". Shred your old save games!!!");
			}
		}






    }




}

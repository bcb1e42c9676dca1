using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarsaZo.Persistence;
using GarsaZo.ServiceLoader;
using GarsaZo.Generals;

namespace Renravio.Services
{
	/// <summary>
	/// Separates 4 diffrent IPersister:
	/// - a read gamesave persister
	/// - a read settings persister
	/// - a write gamesave persister
	/// - a write settings persister
	/// These 4 persisters can be chosen in the inspector as AbstractPersister game object components.
	/// </summary>
	public class PersistenceService : AbstractPersistenceService
	{
		#region Privates
		
		[SerializeField]
		private string savegameKey = "savegame";
		[SerializeField]
		private string settingsKey = "settings";

		[SerializeField]
		private bool readSavegameFromAppFolder = true;
		[SerializeField]
		private bool readSettingsFromAppFolder = true;
		[SerializeField]
		private bool writeSavegameToAppFolder = true;
		[SerializeField]
		private bool writeSettingsToAppFolder = true;
		
		[SerializeField]
		private AbstractPersisterComponent userFolderPersister;
		[SerializeField]
		private AbstractPersisterComponent appFolderPersister;

		#endregion
		
		#region Events
		
		public event Action onBeforeWriteSavegame = () => {};
		public event Action onAfterWriteSavegame = () => {};
		
		#endregion
		
		#region Properties
		
		public Persistence.SavegameModel Savegame { get; set; }
		public Persistence.SettingsModel Settings { get; set; }
		
		private AbstractPersisterComponent ReadSavegamePersister
		{
			get
			{
				return readSavegameFromAppFolder ? appFolderPersister : userFolderPersister;
			}
		}
		
		private AbstractPersisterComponent ReadSettingsPersister
		{
			get
			{
				return readSettingsFromAppFolder ? appFolderPersister : userFolderPersister;
			}
		}

		private AbstractPersisterComponent WriteSavegamePersister
		{
			get 
			{
				return writeSavegameToAppFolder ? appFolderPersister : userFolderPersister;
			}
		}
		
		private AbstractPersisterComponent WriteSettingsPersister
		{
			get 
			{
				return writeSettingsToAppFolder ? appFolderPersister : userFolderPersister;
			}
		}
		
		#endregion
		
		#region Methods
		
		public override string Name
		{
			get
			{
				return "PersistenceService";
			}
		}

		/// <summary>
		/// Writes the settings on close.
		/// </summary>
		public override void Close()
		{
			WriteSettings();
		}

		/// <summary>
		/// Simple init called by initializationManager.
		/// </summary>
		public override IEnumerator Init()
		{
			//initializing with default objects
			Read ();
			
			yield return new WaitForEndOfFrame();
			
			//notify savegameService
			initFinished.Invoke(this, true);
		}
		
		/// <summary>
		/// Reads the savegame and the settings.
		/// </summary>
		public override void Read ()
		{
			//read data from persister and create object or create default one if nothing was read
			Savegame = (AbstractPersistableSelfSerializable<JSonSerializer<Persistence.SavegameModel>>.Read(this.ReadSavegamePersister, 
			                    savegameKey) as Persistence.SavegameModel);

			if(Savegame == null)
			{
				Savegame = new Persistence.SavegameModel();
			}
				
			//read data from persister and create object or create default one if nothing was read
			Settings = (AbstractPersistableSelfSerializable<JSonSerializer<Persistence.SettingsModel>>.Read(this.ReadSettingsPersister,
			                    settingsKey) as Persistence.SettingsModel);
		
			if(Settings == null)
			{
				Settings = new Persistence.SettingsModel();
			}
		}

		/// <summary>
		/// Resets the current data.
		/// </summary>
		public override void Reset ()
		{
			WriteSavegamePersister.Write(savegameKey, string.Empty);
			WriteSettingsPersister.Write(settingsKey, string.Empty);
			Savegame = new Persistence.SavegameModel();
			Settings = new Persistence.SettingsModel();
		}

		/// <summary>
		/// Writes the savegame.
		/// </summary>
		public void WriteSavegame()
		{
			onBeforeWriteSavegame();
			
			//writing savegame
			Savegame.Write(this.WriteSavegamePersister, savegameKey);
			
			onAfterWriteSavegame();
		}

		/// <summary>
		/// Writes the settings.
		/// </summary>
		public void WriteSettings()
		{
			//writing settings
			Settings.Write(this.WriteSettingsPersister, settingsKey);
		}
		
		/// <summary>
		/// Writes the savegame and the settings.
		/// </summary>
		public override void Write ()
		{
			WriteSavegame();
			WriteSettings();
		}

		protected void OnDisable()
		{}

		protected void OnApplicationQuit() {
			Close();
		}
		#endregion
	}
}

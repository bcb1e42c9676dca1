/*
 * Tracks in-app purchase and restore state and picks a store link for the running platform. Init
 * resets both process states to Fail, fetches the persistence and UI services, derives the
 * platform and URL, and reports completion through initFinished. StartPurchase and StartRestore
 * decide from GamePurchased and the initialization flags whether to finish at once or go pending;
 * they show a matching UI message and fire the end callback only when they finish.
 * SetGamePurchased stores the flag in the persisted settings and writes them at once.
 */
using System;
using UnityEngine;

using GarsaZo.ServiceLoader;

namespace Renravio.Services
{
	/// <summary>
	/// Service to start a purchase and check running state.
	/// </summary>
	public class ShopService : AbstractNeedInitService
	{
		#region Static
		
		/// <summary>
		/// Result of a purchase or restore attempt; Pending means a request was started and no end
		/// callback has fired for it yet.
		/// </summary>
		public enum ProcessState 
		{
			Success,
			Pending,
			Fail
		}
		
		/// <summary>
		/// Store platform derived from Application.platform in InitPlatformData; it selects which
		/// configured URL becomes ShopUrl.
		/// </summary>
		public enum ShopPlatform
		{
			Invalid,
			Google,
			Apple,
			Amazon
		}

		#endregion

		#region Public
		
		/// <summary>
		/// Fired when an attempt finishes at once as Success or Fail; the empty lambdas let the
		/// code invoke these without a null check.
		/// </summary>
		public Action onPurchaseEnded = () => {};
		public Action onRestoreEnded = () => {};
		public Action onInitializationEnded = () => {};
		
		/// <summary>
		/// Receives the GamePurchased value after SetGamePurchased stores a new flag.
		/// </summary>
		public Action<bool> onGamePurchasedChanged = (bool a) => {};
		public Action<bool> onIsInitializedChanged = (bool a) => {};
		
		[SerializeField]
		public string fullVersionProductId;
		
		/// <summary>
		/// One URL per store; InitPlatformData copies the matching one into shopUrl and falls back
		/// to invalidShopUrl.
		/// </summary>
		[Header("Shop URLs")]
		[SerializeField]
		public string googleShopUrl;
		[SerializeField]
		public string appleShopUrl;
		[SerializeField]
		public string amazonShopUrl;
		[SerializeField]
		public string invalidShopUrl;
		
		/// <summary>
		/// When true, StartPurchase and StartRestore go to Pending even if iapInitialized is false.
		/// </summary>
		[SerializeField]
		public bool ignoreFailedInitialization;
		
		#endregion
		
		#region Properties
		
		public ShopPlatform Platform 
		{ 
			get 
			{ 
				return this.platform;
			}
		}
		
		public string ShopUrl
		{
			get
			{
				return this.shopUrl;
			}
		}
		
		public bool IsInitialized 
		{
			get 
			{
				return this.iapInitialized;
			}
		}
		
		public ProcessState PurchaseState 
		{
			get 
			{
				return this.purchaseState;
			}
		}
		
		public ProcessState RestoreState 
		{
			get 
			{
				return this.restoreState;
			}
		}

		public bool GamePurchased
		{
			get 
			{
				return true; // aktuell kostenlose version
			}
		}

		#endregion

		#region Members
		
		private ShopPlatform platform;
		private string shopUrl;
		
		private PersistenceService persistenceService;
		private UIService uiService;
		
		private bool iapInitialized;
		
		private ProcessState purchaseState;
		private ProcessState restoreState;
	
		#endregion
		
		#region Methods
		
		/// <summary>
		/// Gets the name of the service.
		/// </summary>
		/// <value>
		/// The name ("InAppPurchaseService").
		/// </value>
		public override string Name
		{
			get
			{
				return "InAppPurchaseService";
			}
		}
		
		/// <summary>
		/// Init this instance.
		/// </summary>
		public override System.Collections.IEnumerator Init()
		{
			//setup data
			this.iapInitialized = false;
			// Both states start as Fail, so PurchaseState and RestoreState read as failed until an
			// attempt is made.
			this.purchaseState = ProcessState.Fail;
			this.restoreState = ProcessState.Fail;
			
			//get required services
			this.persistenceService = ServiceLocator.Instance.GetService<PersistenceService>();
			this.uiService = ServiceLocator.Instance.GetService<UIService>();
			
			// Sets platform and shopUrl before initFinished fires, so Platform and ShopUrl are
			// ready once initialization is reported.
			this.InitPlatformData();

			Debug.Log("SHOP SERVICE: initialization started...");
			
			this.initFinished.Invoke(this, true);
			
			yield return new WaitForEndOfFrame();
		}
		
		/// <summary>
		/// Closes this instance.
		/// </summary>
		public override void Close()
		{

		}
		
		/// <summary>
		/// On after all initialized.
		/// </summary>
		public override void AfterAllInitialized()
		{
		}
		
		/// <summary>
		/// Inits the platform data.
		/// </summary>
		private void InitPlatformData()
		{
			//platform
			switch(Application.platform)
			{
			// Example: an iPhone build maps to Apple and the second switch copies appleShopUrl;
			// the editor or a desktop player hits default, giving Invalid and invalidShopUrl.
			case RuntimePlatform.IPhonePlayer:
				
				this.platform = ShopPlatform.Apple;
				break;
				
			case RuntimePlatform.Android:
				
				this.platform = ShopPlatform.Google;
				break;
				
			default:
				
				this.platform = ShopPlatform.Invalid;
				break;
			}

			switch(this.platform)
			{
			case ShopPlatform.Apple:
				
				this.shopUrl = appleShopUrl;
				break;
				
			case ShopPlatform.Google:
				
				this.shopUrl = googleShopUrl;
				break;
				
			case ShopPlatform.Amazon:
				
				this.shopUrl = amazonShopUrl;
				break;
				
			default:
				
				this.shopUrl = invalidShopUrl;
				break;								
			}
		}
		
		/// <summary>
		/// Sets the game bought state.
		/// </summary>
		/// <param name="state">If set to <c>true</c> bought.</param>
		public void SetGamePurchased(bool state) 
		{
			// Written right away, so the flag is stored even if the app ends before
			// PersistenceService.Close writes settings.
			this.persistenceService.Settings.gamePurchased = state;
			this.persistenceService.WriteSettings();
			
			Debug.LogFormat("SHOP SERVICE: game purchased: {0}", state);
			this.onGamePurchasedChanged(this.GamePurchased);
		}
		
		/// <summary>
		/// Opens the store shop URL.
		/// </summary>
		public void OpenShopUrl()
		{
			// shopUrl is only set by InitPlatformData, so this needs Init to have run.
			Application.OpenURL(this.shopUrl);
			Debug.LogWarning("SHOP SERVICE: shop url opened");
		}
		
		/// <summary>
		/// Starts the purchase.
		/// </summary>
		public void StartPurchase()
		{
			// Three outcomes: already purchased ends at once as Success; not initialized, unless
			// ignoreFailedInitialization is set, ends at once as Fail; otherwise the state becomes
			// Pending and onPurchaseEnded is not fired here.
			if(this.GamePurchased)
			{
				Debug.Log("SHOP SERVICE: purchase prematurely completed!");
				
				this.uiService.ShowMessage(UI.Controllers.MessageController.MessageType.PurchaseSuccess);
				this.purchaseState = ProcessState.Success;
				this.onPurchaseEnded();
			}
			else if(!this.ignoreFailedInitialization && !this.iapInitialized)
			{
				Debug.Log("SHOP SERVICE: purchase prematurely failed!");
				
				this.uiService.ShowMessage(UI.Controllers.MessageController.MessageType.PurchaseFailed);
				this.purchaseState = ProcessState.Fail;
				this.onPurchaseEnded();
			}
			else
			{
				Debug.Log("SHOP SERVICE: purchase started...");
				
				this.uiService.ShowMessage(UI.Controllers.MessageController.MessageType.PurchasePending);
				this.purchaseState = ProcessState.Pending;
			}
		}
		
		/// <summary>
		/// Starts the restore.
		/// </summary>
		public void StartRestore()
		{
			// Same branches as StartPurchase, using the restore messages, restoreState and
			// onRestoreEnded.
			if(this.GamePurchased)
			{
				Debug.Log("SHOP SERVICE: restore prematurely completed!");
				
				this.uiService.ShowMessage(UI.Controllers.MessageController.MessageType.RestoreSuccess);
				this.restoreState = ProcessState.Success;
				this.onRestoreEnded();
			}
			else if(!this.ignoreFailedInitialization && !this.iapInitialized)
			{
				Debug.Log("SHOP SERVICE: restore prematurely failed!");
				
				this.uiService.ShowMessage(UI.Controllers.MessageController.MessageType.RestoreFailed);
				this.restoreState = ProcessState.Fail;
				this.onRestoreEnded();
			}
			else
			{
				Debug.Log("SHOP SERVICE: restore started...");
				
				this.uiService.ShowMessage(UI.Controllers.MessageController.MessageType.RestorePending);
				this.restoreState = ProcessState.Pending;
			}
		}
        #endregion
	}
}

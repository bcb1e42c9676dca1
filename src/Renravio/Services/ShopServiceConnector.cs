using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using GarsaZo.ServiceLoader;
using GarsaZo.Generals.Events;

namespace Renravio.Services
{
	/// <summary>
	/// Shop service connector for role seperation.
	/// </summary>
	public class ShopServiceConnector : MonoBehaviour 
	{
		#region Members
		
		[SerializeField]
		public Button rateButton;
		[SerializeField]
		public Button purchaseButton;
		[SerializeField]
		public Button restoreButton;
		
		[SerializeField]
		public UnityEvent onLevelNotAllowedInDemo;
		[SerializeField]
		public BoolEvent onGamePurchasedChanged;
		[SerializeField]
		public BoolEvent onIsInitializedChanged;
		
		private ShopService shopService;
		private LevelService levelService;
		
		private bool initialized = false;
		private bool purchased = false;

		#endregion

		#region Methods
		
		/// <summary>
		/// Ons the awake.
		/// </summary>
		private void Awake() {
			this.shopService = ServiceLocator.Instance.GetService<ShopService>();
			this.levelService = ServiceLocator.Instance.GetService<LevelService>();
			
			this.levelService.onLevelNotAllowedInDemo += this.onLevelNotAllowedInDemo.Invoke;
			this.shopService.onGamePurchasedChanged += this.OnGamePurchasedChanged;
			this.shopService.onIsInitializedChanged += this.OnIsInitializedChanged;
		}
		
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		private void OnDestroy()
		{
			this.levelService.onLevelNotAllowedInDemo -= this.onLevelNotAllowedInDemo.Invoke;
			this.shopService.onGamePurchasedChanged -= this.OnGamePurchasedChanged;
			this.shopService.onIsInitializedChanged -= this.OnIsInitializedChanged;
		}
		
		/// <summary>
		/// Raises the enable event.
		/// </summary>
		private void OnEnable()
		{
			//pull initial values from service
			this.OnGamePurchasedChanged(this.shopService.GamePurchased);
			this.OnIsInitializedChanged(this.shopService.IsInitialized);
		}
		
		/// <summary>
		/// Raises the is initialized changed event.
		/// </summary>
		/// <param name="state">If set to <c>true</c> state.</param>
		private void OnIsInitializedChanged(bool state) 
		{
			this.initialized = state;
			this.UpdateButtons();
			
			this.onIsInitializedChanged.Invoke(state);
		}
		
		/// <summary>
		/// Raises the game purchased changed event.
		/// </summary>
		/// <param name="state">If set to <c>true</c> state.</param>
		private void OnGamePurchasedChanged(bool state) 
		{
			this.purchased = state;
			this.UpdateButtons();
			
			this.onGamePurchasedChanged.Invoke(state);
		}
		
		/// <summary>
		/// Updates the buttons.
		/// </summary>
		private void UpdateButtons()
		{
			if(this.rateButton != null)
			{
				this.rateButton.interactable = true;
			}
			
			if(this.purchaseButton != null)
			{
				this.purchaseButton.interactable = this.initialized && ! this.purchased;
			}
			
			if(this.restoreButton != null)
			{
				this.restoreButton.interactable = this.shopService.Platform == ShopService.ShopPlatform.Apple && this.initialized && ! this.purchased;
			}
		}

		/// <summary>
		/// Opens the shop URL.
		/// </summary>
		public void OpenShopUrl()
		{
			this.shopService.OpenShopUrl();
		}
		
		/// <summary>
		/// Starts the purchase.
		/// </summary>
		public void StartPurchase()
		{
			this.shopService.StartPurchase();
		}
		
		/// <summary>
		/// Starts the restore.
		/// </summary>
		public void StartRestore()
		{
			this.shopService.StartRestore();
		}
		
		/// <summary>
		/// Sets the bought state
		/// </summary>
		/// <param name="state">If set to <c>true</c> state.</param>
		public void SetGamePurchased(bool state)
		{
			Debug.LogFormat("SHOP SERVICE CONNECTOR: SetGamePurchased -> {0}", state);
			this.shopService.SetGamePurchased(state);
		}
		
		/// <summary>
		/// Toggles the bought state.
		/// </summary>
		public void ToggleGamePurchased()
		{
			bool state = ! this.shopService.GamePurchased;
			Debug.LogFormat("SHOP SERVICE CONNECTOR: ToggleGamePurchased -> {0}", state);
			this.shopService.SetGamePurchased(state);
		}

		#endregion
	}
}

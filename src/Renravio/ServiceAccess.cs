using GarsaZo.ServiceLoader;
using GarsaZo.Interfaces;
using Renravio.Services;

namespace Renravio {
	/// <summary>
	/// Service access.
	/// </summary>
	public class ServiceAccess
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Renravio.ServiceAccess"/> class.
		/// </summary>
		public ServiceAccess ()
		{
			this.audio = this.LoadService<AudioService>();
			this.dialog = this.LoadService<DialogService>();
			this.level = this.LoadService<LevelService>();
			this.localization = this.LoadService<LocalizationService>();
			this.persistence = this.LoadService<PersistenceService>();
			this.shop = this.LoadService<ShopService>();
			this.transition = this.LoadService<TransitionService>();
			this.ui = this.LoadService<UIService>();
		}
		
		#region Members
		
		private AudioService audio;
		private DialogService dialog;
		private LevelService level;
		private LocalizationService localization;
		private PersistenceService persistence;
		private ShopService shop;
		private TransitionService transition;
		private UIService ui;

		#endregion
		
		#region Properties
		
		/// <summary>
		/// Gets the Audio Service
		/// </summary>
		/// <value>The Audio Service</value>
		public AudioService Audio {
			get {
				return this.audio;
			}
		}
		
		/// <summary>
		/// Gets the Dialog Service
		/// </summary>
		/// <value>The Dialog Service</value>
		public DialogService Dialog {
			get {
				return this.dialog;
			}
		}
		
		/// <summary>
		/// Gets the level service.
		/// </summary>
		/// <value>The level service</value>
		public LevelService Level {
			get {
				return this.level;
			}
		}
		
		/// <summary>
		/// Gets the Localization Service
		/// </summary>
		/// <value>The Localization Service</value>
		public LocalizationService Localization {
			get {
				return this.localization;
			}
		}
		
		/// <summary>
		/// Gets the persistence service.
		/// </summary>
		/// <value>The Persistence Service</value>
		public PersistenceService Persistence {
			get {
				return this.persistence;
			}
		}
		
		/// <summary>
		/// Gets the Shop Service
		/// </summary>
		/// <value>The Shop Service</value>
		public ShopService Shop {
            get { 
				return this.shop;
			}
		}
		
		/// <summary>
		/// Gets the transition service.
		/// </summary>
		/// <value>The transition service</value>
		public TransitionService Transition {
			get {
				return this.transition;
			}
		}
		
		/// <summary>
		/// Gets the UI Service
		/// </summary>
		/// <value>The UI Service</value>
		public UIService UI {
			get {
				return this.ui;
			}
		}

		#endregion
		
		#region Methods

		/// <summary>
		/// Loads the service.
		/// </summary>
		/// <returns>The service.</returns>
		/// <typeparam name="TService">The 1st type parameter.</typeparam>
		public TService LoadService<TService>() where TService : AbstractNeedInitService
		{
			return ServiceLocator.Instance.GetService<TService>();
		}
		#endregion
	}
}

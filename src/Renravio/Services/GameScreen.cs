/*
 * Scene component that registers a screen with GameScreenService when it wakes and deregisters it
 * when destroyed, passing back the parent it had at wake time. Awake fills in defaults and caches
 * the screen's RectTransform, parent and scene; push, pop and swap forward to the service with
 * this screen.
 */
namespace Renravio.Services
{
    using GarsaZo.ServiceLoader;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class GameScreen : MonoBehaviour
    {
        [SerializeField]
        private string                          screenName;
        public string ScreenName
        {  get { return screenName; }  }

        [SerializeField]
        private string                          groupName;
        public string GroupName
        {  get { return groupName; }  }

        [SerializeField]
        private GameObject                      screenObject;
        public GameObject ScreenObject
        {  get { return screenObject; }  }

        private GameScreenService               screenService;
        public GameScreenService ScreenService
        {  get { return screenService; }  }

        private RectTransform                   screenTransform;
        public RectTransform ScreenTransform
        {  get { return screenTransform; }  }

        /// <summary>
        /// Uses activeInHierarchy, so it is false while any parent is inactive even if the screen
        /// object itself is active.
        /// </summary>
        public bool IsScreenEnabled
        {  get { return screenObject.activeInHierarchy; }  }

        private Transform                       originalParent;
        public Transform OriginalParent
        {  get { return originalParent; }  }

        private Scene                           originalScene;
        public Scene OriginalScene
        {  get { return originalScene; }  }

        private void Awake()
        {
            // An unset screen object means this GameObject itself, and an empty name falls back to
            // the GameObject's name.
            if (screenObject == null)
            {
                screenObject = gameObject;
            }

            if (screenName == string.Empty)
            {
                screenName = name;
            }

            // The screen object needs a RectTransform: without one screenTransform is null and
            // reading its parent throws.
            screenTransform = screenObject.GetComponent<RectTransform>();
            originalParent = screenTransform.parent;
            originalScene = screenObject.scene;

            // GameScreenService must already be registered with the ServiceLocator when this
            // object wakes.
            screenService = ServiceLocator.Instance.GetService<GameScreenService>();

            RegisterScreen();
        }
        

        private void OnDestroy()
        {
            DeregisterScreen();
        }


        private void OnEnable()
        {
        }


        public bool RegisterScreen()
        {
            return screenService.RegisterScreen(this, false);
        }


        public bool DeregisterScreen()
        {
            return screenService.DeregisterScreen(this, originalParent, false);
        }


        public bool PushScreen()
        {
            return screenService.PushScreen(this);
        }


        public bool PopScreen()
        {
            return screenService.PopScreen(this);
        }

        public bool SwapScreen(string toName)
        {
            // The target is looked up by name and handed to the service as returned, with no check
            // here.
            return screenService.SwapScreen(this, screenService.GetScreen(toName));
        }
    }
}

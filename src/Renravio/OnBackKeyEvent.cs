/*
 * Turns the Escape key, polled each frame, into UI actions. On press it can quit the application,
 * raise onKeyDown and click a configured button; on release it raises onKeyUp. Nothing happens
 * while the UI service reports input blocking, or, when requiredTopLevelGameScreen is set, unless
 * that screen is the top one of its group. Services are looked up once in Awake, which Unity runs
 * before the first Update.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using GarsaZo.ServiceLoader;
using Renravio.Services;

namespace Renravio
{
    public class OnBackKeyEvent : UnityEngine.MonoBehaviour
    {
        [UnityEngine.Header("Premade Behaviour")]
        [UnityEngine.SerializeField]
        bool quitApplication;


        [UnityEngine.SerializeField]
        Button pushButton;


        [UnityEngine.SerializeField]
        GameScreen requiredTopLevelGameScreen;

        [UnityEngine.Header("Custom Behaviour")]
        [UnityEngine.SerializeField]
        UnityEvent onKeyDown;
        [UnityEngine.SerializeField]
        UnityEvent onKeyUp;

        UIService uiService;
        GameScreenService gameScreenService;

        private void Awake()
        {
            this.uiService = ServiceLocator.Instance.GetService<UIService>();
            this.gameScreenService = ServiceLocator.Instance.GetService<GameScreenService>();
        }

        private void Update()
        {
            if(this.uiService.IsInputBlocking)
            {
                return;
            }

            if (this.requiredTopLevelGameScreen != null)
            {
                var group = this.gameScreenService.GetGroup(this.requiredTopLevelGameScreen.GroupName);
                var topLevel = this.gameScreenService.GetTopScreen(group);
                // Compares by reference against the top screen of the required screen's own group.
                if (topLevel != this.requiredTopLevelGameScreen)
                {
                    return;
                }
            }

            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
            {
                if (this.quitApplication)
                {
                    // Quitting is skipped when running as a WebGL player.
                    if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.WebGLPlayer)
                    {
                        UnityEngine.Application.Quit();
                    }
                }
                if (this.onKeyDown != null)
                {
                    this.onKeyDown.Invoke();
                }
                if (this.pushButton != null)
                {
                    // Invokes the click listeners directly, without checking whether the button is
                    // interactable.
                    this.pushButton.onClick.Invoke();
                }
            }
            if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape))
            {
                if (this.onKeyUp != null)
                {
                    this.onKeyUp.Invoke();
                }
            }
        }
    }
}

/*
 * Registers this object's transform with the level service on Awake and passes null on destroy, so
 * the registration does not outlive the object.
 */
using UnityEngine;

namespace Renravio.Levels
{
  public class TutorialErazerMarker : MonoBehaviour
  {
    Services.LevelService levelService;

    void Awake ()
    {
      levelService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<Services.LevelService> ();
      levelService.RegisterTutorialErazerMarker (transform);
    }

    void OnDestroy ()
    {
      levelService.RegisterTutorialErazerMarker (null);
    }
  }

}

/*
 * Scene component that registers a named screen group with GameScreenService in Awake, after
 * defaulting the group object to its own GameObject and the name to the GameObject's name, and
 * caches the group's RectTransform.
 */
namespace Renravio.Services
{
    using GarsaZo.ServiceLoader;
    using UnityEngine;

    public class GameScreenGroup : MonoBehaviour
    {
        [SerializeField]
        private string                          groupName;
        public string GroupName
        {  get { return groupName; }  }

        [SerializeField]
        private GameObject                      groupObject;
        public GameObject GroupObject
        {  get { return groupObject; }  }

        private GameScreenService               screenService;

        private RectTransform                   groupTransform;
        public RectTransform GroupTransform
        {
            get { return groupTransform; }
        }

        private void Awake()
        {
            if (groupObject == null)
            {
                groupObject = gameObject;
            }

            if (groupName == string.Empty)
            {
                groupName = name;
            }

            groupTransform = groupObject.GetComponent<RectTransform>();

            // GameScreenService must already be registered with the ServiceLocator before this
            // Awake runs.
            screenService = ServiceLocator.Instance.GetService<GameScreenService>();

            screenService.RegisterGroup(this);
        }
    }
}

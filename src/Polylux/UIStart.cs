/*
 * Spawns a copy of a UI root prefab under this object, resets its local position, scale and
 * rotation, and hands it the UI camera for its canvas. Subclasses can call InstantiateUIContext
 * with their own derived prefab type.
 */
using GarsaZo.Generals.Debugging;
using UnityEngine;
using UnityEngine.Events;

namespace Polylux
{
    public class UIStart : MonoBehaviour
    {
		[SerializeField]
		private UIRootContextNeedsCam rootContextPrefab;
		[SerializeField]
		private Camera uiCamera;

		protected Camera UICamera { get { return this.uiCamera; } }

        public virtual void LoadUIContext()
		{
            InstantiateUIContext(rootContextPrefab);
		}

		protected T InstantiateUIContext<T>(T context) where T : UIRootContextNeedsCam
		{
            // The parameter is reassigned to the new copy, so the prefab itself stays unchanged.
            context = Instantiate(context);
            SetupContextPosition(context.transform);
            context.UICamera = UICamera;
            return context;
		}

		protected void SetupContextPosition(Transform t)
		{
			t.SetParent(transform, false);
			t.localPosition = new Vector3(0, 0, 0);
			t.localScale = new Vector3 (1, 1, 1);
			t.localRotation = Quaternion.identity;
		}
    }
}

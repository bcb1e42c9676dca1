/*
 * Fades the magnifier in and out. Visibility changes from the UI service set an Animator bool, and
 * every frame the current blendFactor becomes the alpha of a white colour on the renderer's shared
 * material.
 */
using Renravio.Services;

using UnityEngine;

namespace Schatzaffe.UI
{
	public class MagnifierBlender : MonoBehaviour
	{

		[SerializeField]
		protected MeshRenderer meshRenderer;

		[SerializeField]
		protected string shaderPropColor;

		[SerializeField]
		[Header("Animator Parameters:")]
		protected string isVisible = "isVisible";

		[SerializeField, HideInInspector]
		protected float blendFactor;

		protected Animator animator;
		protected Material material;

		protected int colorId;
		protected int isVisibleId;

		private Renravio.Services.IUIServiceAccessor uiService;

		protected void Awake()
		{

			animator = GetComponent<Animator>();
			material = meshRenderer.sharedMaterial;

			// Property and parameter IDs are computed once, so per-frame calls avoid string
			// lookups.
			colorId = Shader.PropertyToID(shaderPropColor);
			isVisibleId = Animator.StringToHash(isVisible);

			uiService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<Renravio.Services.UIService>();
			uiService.onMagnifierVisibilityChange += SetVisible;

		}

		void OnDestroy(){

			// Unsubscribing keeps the service from calling this component after it is destroyed.
			uiService.onMagnifierVisibilityChange -= SetVisible;

		}
		public void SetVisible(bool state)
		{
			animator.SetBool(isVisibleId, state);
		}

		protected void Update()
		{

			// Writing to sharedMaterial changes every renderer that uses this material.
			material.SetColor(colorId, new Vector4(1,1,1,blendFactor));

		}
	}
}

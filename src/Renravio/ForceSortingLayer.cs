/*
 * Once on Awake, overrides the sorting layer and order of Renderers and Canvases, either on this
 * GameObject alone or also on its children. Settings chooses separately whether the layer and the
 * order are changed, and a flag left false keeps the component's current value. The GameObject
 * overload picks the targets and hands each one to the Renderer or Canvas overload, which code can
 * also call directly.
 */
using UnityEngine;
using GarsaZo.Generals.PropertyAttributes;

namespace Renravio
{
    public class ForceSortingLayer : MonoBehaviour
    {
        [System.Serializable]
        public struct Settings
        {
            [SerializeField] public bool changeLayer;
            /// <summary>
            /// This value is assigned to sortingLayerID, so it must be a sorting layer ID, not a
            /// layer index.
            /// </summary>
            [SerializeField, SortingLayer] public int layer;
            [SerializeField] public bool changeOrder;
            [SerializeField] public int order;
        }

        [SerializeField] private bool recursive       = false;
        [SerializeField] private bool applyToRenderer = false;
        [SerializeField] private bool applyToCanvas   = false;

        [SerializeField] public Settings settings;

        void Awake()
        {
            Apply(this.gameObject, settings, applyToRenderer, applyToCanvas, recursive);
        }

        public static void Apply(Canvas canvas, Settings settings)
        {
            // Every canvas passed here gets the main camera and its own sorting, even when neither
            // change flag is set. overrideSorting lets a nested canvas sort independently of its
            // parent.
            canvas.worldCamera = Camera.main;
            canvas.overrideSorting = true;

            if (settings.changeLayer)
            {
                canvas.sortingLayerID = settings.layer;
            }

            if (settings.changeOrder)
            {
                canvas.sortingOrder = settings.order;
            }
        }

        public static void Apply(Renderer renderer, Settings settings)
        {
            if (settings.changeLayer)
            {
                renderer.sortingLayerID = settings.layer;
            }

            if (settings.changeOrder)
            {
                renderer.sortingOrder = settings.order;
            }
        }

        public static bool Apply(GameObject gameObject, Settings settings, bool applyToRenderer, bool applyToCanvas, bool recursive)
        {
            // The non-recursive mode handles only the single Renderer or Canvas that GetComponent
            // returns on this object.
            if (!recursive)
            {
                if (applyToRenderer)
                {
                    Renderer renderer = gameObject.GetComponent<Renderer>();
                    if (renderer != null)
                    {
                        Apply(renderer, settings);
                    }
                }

                if (applyToCanvas)
                {
                    Canvas canvas = gameObject.GetComponent<Canvas>();
                    if (canvas != null)
                    {
                        Apply(canvas, settings);
                    }
                }
            }
            else
            {
                if (applyToRenderer)
                {
                    // GetComponentsInChildren includes components on this GameObject itself but
                    // skips inactive children.
                    Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
                    for (int i = 0; i < renderers.Length; i++)
                    {
                        Apply(renderers[i], settings);
                    }
                }

                if (applyToCanvas)
                {
                    Canvas[] canvases = gameObject.GetComponentsInChildren<Canvas>();
                    for (int i = 0; i < canvases.Length; i++)
                    {
                        Apply(canvases[i], settings);
                    }
                }
            }

            // The result is always true; no path reports failure.
            return true;
        }
    }
}

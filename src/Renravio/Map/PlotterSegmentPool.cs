/*
 * Pools segment objects under the int keys from PlotterSegmentKeyGenerator, using a fixed pool
 * size and a factory that only moves segments between parents. Inactive segments sit disabled
 * under the inactive parent. Init hangs a segment under its line's transform at (offset, 0) with
 * identity rotation, so the line's own rotation orients the dotted row. Deinit parks the segment
 * under the inactive parent again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renravio.Map
{    
    public class PlotterSegmentPool : InstancePoolDict<int, GameObject, PlotterSegmentParameters>
    {
        public PlotterSegmentPool( int poolSize, RectTransform inactiveParent, GameObject prefab) 
            : base( new PlotterSegmentFactory{ inactiveParent = inactiveParent, prefab = prefab}, poolSize, null)
        {

        }
    }

    public struct PlotterSegmentFactory : InstancePool<GameObject, PlotterSegmentParameters>.IInstanceFactory
    {
        public RectTransform inactiveParent;
        public GameObject prefab;

        public GameObject Create()
        {
            GameObject instance = Object.Instantiate( prefab);
            instance.transform.SetParent( this.inactiveParent, false);
            instance.SetActive( false);
            return instance;
        }

        public void Destroy( GameObject instance)
        {
            Object.Destroy( instance);
        }

        public bool Init( GameObject instance, PlotterSegmentParameters parameters)
        {            
            var rectTransform = instance.GetComponent<RectTransform>();
            rectTransform.SetParent( parameters.activeParent);
            // Position is local to the line, so the segment needs no rotation or world coordinates
            // of its own.
            rectTransform.anchoredPosition = new Vector2( parameters.offset, 0.0f);
            rectTransform.localRotation = Quaternion.identity;
            instance.SetActive( true);
            return true;
        }

        public bool Deinit( GameObject instance)
        {            
            instance.transform.SetParent( this.inactiveParent);            
            instance.SetActive( false);
            return true;
        }
    }
}

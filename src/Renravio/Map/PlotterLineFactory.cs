/*
 * Creates, activates and recycles line objects for the line pool, and fills each activated line
 * with segments from the shared segment pool. Create makes a disabled instance under the inactive
 * parent. Init sets the line's counter to one and its key range, places and rotates it under the
 * active parent, then adds one segment per key at growing offsets. Deinit returns all of those
 * segment keys and parks the line under the inactive parent again.
 */
using UnityEngine;

namespace Renravio.Map
{
    public struct PlotterLineFactory : InstancePool<GameObject, PlotterLineParameters>.IInstanceFactory
    {        
        public RectTransform activeParent;
        public RectTransform inactiveParent;
        public GameObject prefab;
        
        public PlotterSegmentPool segmentPool;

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
        public bool Init( GameObject instance, PlotterLineParameters parameters)
        {
            RectTransform rectTransform = instance.GetComponent<RectTransform>();
            PlotterLine plotterLine = instance.GetComponent<PlotterLine>();
            // One reference for the node whose appearance created the line; Plotter increments
            // from here.
            plotterLine.pointCounter = 1;
            plotterLine.segmentKeyStart = parameters.segmentKeyStart;
            plotterLine.segmentKeyEnd = parameters.segmentKeyEnd;

            rectTransform.SetParent( this.activeParent);            
            rectTransform.anchoredPosition = parameters.localLineStart;
            
            rectTransform.localRotation = parameters.rotation;                     

            // Example: initialOffset and perSegmentOffset both 30 place the segments at 30, 60 and
            // 90 along the line's local x axis.
            float offset = parameters.initialOffset;
            for ( int key = plotterLine.segmentKeyStart; key < plotterLine.segmentKeyEnd; ++key)
            {                             
                PlotterSegmentParameters segmentParameters = new PlotterSegmentParameters 
                {
                    activeParent = rectTransform,
                    offset = offset
                };

                // A full segment pool only logs; Init still returns true, and that key has no
                // segment.
                if ( this.segmentPool.Add( key, segmentParameters) == InstancePool<GameObject, PlotterSegmentParameters>.InvalidIndex)
                {
                    Debug.LogErrorFormat("Running out of line segment instances!");
                }
                offset += parameters.perSegmentOffset;
            }

            instance.SetActive( true);
            return true;         
        }
        
        public bool Deinit( GameObject instance)
        {              
            // Deinit and return all segments
            PlotterLine lineInstance = instance.GetComponent<PlotterLine>();
            // Removes exactly the key range that Init added, so segments go back with their line.
            for ( int i = lineInstance.segmentKeyStart; i < lineInstance.segmentKeyEnd; ++i)
            {
                segmentPool.RemoveByKey( i);
            }

            instance.transform.SetParent( this.inactiveParent);
            instance.SetActive( false);
            return true;
        }  
    }
}

/*
 * Specializes the generic instance pool for plotter lines: the constructor builds a
 * PlotterLineFactory from the parents, prefab and segment pool, and passes maxLineCount and a
 * LineIdEqualityComparer to the base.
 */
using UnityEngine;

namespace Renravio.Map
{
    public class PlotterLinePool : InstancePoolDict<LineId, GameObject, PlotterLineParameters>
    {
        public PlotterLinePool( int maxLineCount, RectTransform activeParent, RectTransform inactiveParent, GameObject prefab, PlotterSegmentPool segmentPool)
            : base( new PlotterLineFactory{ activeParent = activeParent, inactiveParent = inactiveParent, prefab = prefab, segmentPool = segmentPool}, maxLineCount, new LineIdEqualityComparer())
        {

        }

        /// <summary>
        /// Hides the base Add with a public one that only forwards to it.
        /// </summary>
        public new int Add( LineId key, PlotterLineParameters parameters)
        {
            return base.Add( key, parameters);
        }
    }
}

/*
 * Base components that keep a view in sync with an IPrimitive on the same GameObject. Awake caches
 * the primitive and subscribes UpdatePoint to its per-point change event. Start then calls
 * UpdatePoints once for a full refresh, and OnDestroy unsubscribes. The LineRenderer variant also
 * caches its LineRenderer after the base Awake, so overrides of Awake must call base.Awake to keep
 * the subscription.
 */
using UnityEngine;

namespace Renravio.Levels
{
    [RequireComponent( typeof( IPrimitive))]
    public abstract class AbstractPrimitiveObserver : MonoBehaviour, IPrimitiveObserver        
    {
        public IPrimitive Primitive { get; protected set;}

        protected virtual void Awake()
        {
            this.Primitive = GetComponent<IPrimitive>();
            this.Primitive.onPointChanged += UpdatePoint;
        }      

        protected virtual void Start() 
        {
            this.UpdatePoints();
        }

        protected virtual void OnDestroy() 
        {
            if ( this.Primitive != null)
            {
                this.Primitive.onPointChanged -= UpdatePoint;
            }
        }

        protected abstract void UpdatePoint( int index);
        protected abstract void UpdatePoints();

        /// <summary>
        /// Editor setup message: it only caches the primitive and subscribes nothing, so no handler
        /// is left registered outside play mode.
        /// </summary>
        protected virtual void Reset()
        {   
            this.Primitive = GetComponent<IPrimitive>();
        }
    }

    [RequireComponent( typeof( UnityEngine.LineRenderer))]
    public abstract class AbstractPrimitiveRendererLineRenderer : AbstractPrimitiveObserver
    {        
        protected LineRenderer lineRenderer;

        protected override void Awake() 
        {
            base.Awake();

            this.lineRenderer = GetComponent<LineRenderer>();            
        }
    }
}

/*
 * Keeps a fixed number of instances, created up front by a factory, and hands them out without
 * allocating. The array has two parts: slots below poolCount are in use and the rest are idle. Add
 * activates the first idle slot through factory.Init. RemoveByIndex deinitializes an instance and
 * swaps the last used one into its slot, so the indices of other instances can change on removal.
 * CreatePool destroys any earlier pool before building a new one, and DestroyPool passes every
 * instance to factory.Destroy.
 */
using System;
using System.Collections.Generic;

namespace Renravio
{
    [Serializable]
    public class InstancePool<TInstance, TContext>
    {
        public interface IInstanceFactory
        {
            TInstance Create();
            void Destroy(TInstance instance);

            bool Init(TInstance instance, TContext context);
            bool Deinit(TInstance instance);
        }
        protected TInstance[] pool;
        protected int poolCount;

        private IInstanceFactory factory;

        public InstancePool(IInstanceFactory factory, int poolSize)
        {
            CreatePool(factory, poolSize);
        }

        public static int InvalidIndex              { get { return -1; } }
        public static TInstance InvalidInstance     { get { return default(TInstance); } }

        public bool HasFactory  { get { return this.factory != null; } }
        public bool IsCreated   { get { return this.pool != null; } }
        public bool IsDestroyed { get { return this.pool == null; } }

        /// <summary>
        /// These three properties need a created pool, because pool is null after DestroyPool or
        /// after CreatePool with a null factory.
        /// </summary>
        public int FreeCount    { get { return this.pool.Length - this.poolCount; } }
        public int UsedCount    { get { return this.poolCount; } }
        public int TotalCount   { get { return this.pool.Length; } }

        /// <summary>
        /// Only used slots count; an index at or above poolCount is idle even though the array
        /// holds an instance there.
        /// </summary>
        public bool ContainsIndex(int i)        { return i >= 0 && i < this.poolCount; }
        public TInstance GetInstanceByIndex(int i)  { return this.pool[i]; }   
        public TInstance this[int i]            { get { return this.GetInstanceByIndex(i); } }

        public IEnumerable<TInstance> Instances
        {  
            get 
            {
                for (int i = 0; i < this.poolCount; i++)
                    yield return this.pool[i];
            }
        }
        
        public bool CreatePool(IInstanceFactory factory, int poolSize)
        {
            DestroyPool();

            this.factory = factory;
            // A null factory leaves the pool destroyed, with IsCreated false.
            if (factory == null)
            {
                return false;
            }

            this.pool        = new TInstance[poolSize];
            this.poolCount   = 0;
    
            for (int i = 0; i < poolSize; i++)
            {
                this.pool[i] = factory.Create();
            }

            return true;
        }
        
        public void DestroyPool()
        {
            // Nothing is destroyed when no pool or factory exists, so a second call only resets
            // the fields.
            int createdCount = (this.pool != null && factory != null) ? this.pool.Length : 0;
            for (int i = 0; i < createdCount; i++)
            {
                factory.Destroy(this.pool[i]);
                this.pool[i] = InvalidInstance;
            }
    
            this.pool        = null;
            this.poolCount   = 0;
            this.factory      = null;
        }

        public int Add(TContext context)
        {
            if (this.poolCount == this.pool.Length)
            {
                return InstancePool<TInstance, TContext>.InvalidIndex;
            }

            int index = this.poolCount;
            // A failed Init leaves the slot idle and poolCount unchanged, so the next Add tries
            // the same instance again.
            if (!factory.Init(this.pool[index], context))
            {
                return InstancePool<TInstance, TContext>.InvalidIndex;
            }

            this.poolCount++;
            
            return index;
        }

        public bool RemoveByIndex(int i)
        {
            if (!this.ContainsIndex(i))
            {
                return false;
            }
            
            TInstance removeInstance = this.pool[i];
            if (!factory.Deinit(removeInstance))
            {
                return false;
            }
    
            // Example: with used slots [A, B, C], removing index 0 leaves [C, B] in use and parks
            // A at slot 2 as the first idle instance.
            int last = this.poolCount - 1;

            this.pool[i]    = this.pool[last];
            this.pool[last] = removeInstance;
            this.poolCount--;
            
            return true;
        }

        public void RemoveAll()
        {
            for (int i = 0; i < this.poolCount; i++)
            {
                // Deinit results are ignored here, and every used slot becomes idle regardless.
                factory.Deinit(this.pool[i]);
            }
    
            this.poolCount = 0;
        }
    }
}

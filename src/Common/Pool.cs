/*
 * Holds reusable objects and hands out ones that report themselves inactive. The owner fills it
 * with Add. getAvailableObject returns and soft-resets a free object, and SoftReset resets every
 * object and the scan start.
 */
using System.Collections.Generic;

namespace EvnoVo.Common
{
    public class Pool<T> 
    {
        List<Resettable> list;
        public List<Resettable> List { get { return this.list; } }
        private int index;
                
        /// <summary>
        /// maxSize only reserves capacity; the list starts empty until Add is called.
        /// </summary>
        public Pool(int maxSize)
        {
            this.index = 0;
            this.list = new List<Resettable>(maxSize);
        }

        public void SoftReset()
        {
            this.index = 0;
            for (int i = 0; i < list.Count; i++)
            {
                list[i].SoftReset();
            }
        }

        public int Count { get { return list.Count; } }
        public int Capacity { get { return list.Capacity; } }

        public void Add(Resettable obj) { list.Add(obj); }
                
        /// <summary>
        /// Scans forward from index, wrapping to the start, for the first inactive object,
        /// soft-resets it and returns it. Returns null when nothing is free.
        /// </summary>
        public Resettable getAvailableObject()
        {
            // Example with four objects, index 0, and objects 0 and 1 active: object 2 is returned
            // and index becomes 1. index advances by one per hand-out rather than jumping past the
            // object found. An empty list skips the loop and returns null.
            for (int n = 0; n < list.Count; n++)
            {
                int i = (this.index + n) % list.Count;
                if (!list[i].isActive())
                {
                    this.index++;
                    this.index %= list.Count;

                    list[i].SoftReset();
                    return list[i];
                }
            }

            return null;
        }
    }
}

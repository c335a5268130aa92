/*
 * Object priority queue that is also a list, collection and cloneable; Push returns an int, and
 * Update takes an item index.
 */
using System.Collections;
using System;

namespace DalviRix.Data
{
  public interface IPriorityQueue : ICollection, IList, IEnumerable, ICloneable
  {
    int Push(object O);
    object Pop();
    object Peek();
    void Update(int i);
  }
}

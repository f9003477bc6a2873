/*
 * Bulk add and replace for observable collections, both of which do nothing when the collection is
 * null. Items are added one at a time, so one change notification fires per item, and
 * UpdateContent clears the collection first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Wedding.Helpers
{
    public static class ObservableCollectionExtensions
    {
        public static void AddRange<TType>(this ObservableCollection<TType> collection, IEnumerable<TType> items)
        {
            if (collection == null)
                return;

            // ToList takes a snapshot of the items first, so adding a collection's own items to it
            // does not change what is being enumerated. A null items argument throws.
            foreach (var item in items.ToList())
            {
                collection.Add(item);
            }
        }

        public static void UpdateContent<TType>(this ObservableCollection<TType> collection, IEnumerable<TType> items)
        {
            if (collection == null)
                return;

            collection.Clear();

            AddRange(collection, items);
        }
    }
}

/*
 * Indexes the rows by key once, at construction, and FindBykey looks a row up in that dictionary.
 * The order of the array is not used.
 */
using System.Collections.Generic;

namespace MasterMemory.Tables
{
    public sealed class MstViewRoot_MMItemTable
    {
        private readonly Dictionary<int, MstViewRoot_MMItem> rows = new Dictionary<int, MstViewRoot_MMItem>();

        public MstViewRoot_MMItemTable(MstViewRoot_MMItem[] sortedData)
        {
            foreach (var item in sortedData)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so two rows with the
                // same key make construction fail.
                rows.Add(item.key, item);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a key that has no row.
        /// </summary>
        public MstViewRoot_MMItem FindBykey(int key)
        {
            if (!rows.TryGetValue(key, out var item))
            {
                throw new KeyNotFoundException("MstViewRoot_MMItem key = " + key);
            }
            return item;
        }
    }
}

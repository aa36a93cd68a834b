/*
 * Keeps a static list of Produk records, created by the static constructor and filled by AddItem
 * before Items is assigned.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    class ListGlobalPembelian
    {
        public static List<Produk> Items { get; private set; }

        static ListGlobalPembelian()
        {
            var Items = new List<Produk>();
            AddItem(Items);

            ListGlobalPembelian.Items = Items;
        }

        public static void AddItem(List<Produk> Items)
        {
 
        }


    }
}

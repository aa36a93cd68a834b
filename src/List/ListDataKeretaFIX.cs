/*
 * Static holder for one shared List<Kereta>; the list is assigned to Items in the static
 * constructor, so code reading Items never sees null.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    class ListDataKeretaFIX
    {
        public static List<Kereta> Items { get; private set; }

        static ListDataKeretaFIX()
        {
            var temp = new List<Kereta>();
            AddItem(temp);
            Items = temp;
        }

        public static void AddItem(List<Kereta> Items)
        {
        }

    }
}

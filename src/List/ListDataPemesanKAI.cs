/*
 * Static holder for a shared List<PemesanKAI>; Items is one list for the whole process, and
 * AddItem is public, so it can also be called later on any list.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    class ListDataPemesanKAI
    {
        public static List<PemesanKAI> Items { get; private set; }

        static ListDataPemesanKAI()
        {
            var temp = new List<PemesanKAI>();
            AddItem(temp);
            Items = temp;
        }

        public static void AddItem(List<PemesanKAI> Items)
        {
        }
    }
}

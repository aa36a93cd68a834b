/*
 * Static holder for a shared List<PenumpangKAI>; the runtime runs the static constructor once, but
 * later changes to the list itself are not synchronized.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    class ListDataPenumpangKAI
    {
        public static List<PenumpangKAI> Items { get; private set; }

        static ListDataPenumpangKAI()
        {
            var temp = new List<PenumpangKAI>();
            AddItem(temp);
            Items = temp;
        }

        public static void AddItem(List<PenumpangKAI> Items)
        {
        }
    }
}

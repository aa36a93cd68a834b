/*
 * Static holder for a shared List<BookKAI> that the static constructor creates and passes to
 * AddItem before exposing it as Items.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    class ListDataBookKAI
    {
        public static List<BookKAI> Items { get; private set; }

        static ListDataBookKAI()
        {
            var temp = new List<BookKAI>();
            AddItem(temp);
            Items = temp;
        }

        public static void AddItem(List<BookKAI> Items)
        {
        }
    }
}

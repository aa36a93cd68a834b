/*
 * Static holder for one shared List<JadwalKereta>, built on first access to the type: the
 * constructor creates it, hands it to AddItem, then publishes it.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    class ListDataJadwalKereta
    {
        public static List<JadwalKereta> Items { get; private set; }

        static ListDataJadwalKereta()
        {
            var temp = new List<JadwalKereta>();
            AddItem(temp);
            Items = temp;
        }

        public static void AddItem(List<JadwalKereta> Items)
        {
        }

    }
}

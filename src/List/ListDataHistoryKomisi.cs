/*
 * Records a commission amount, its description and its status as strings; the static holder's
 * constructor builds the list, lets AddItem populate it and then exposes it as Items.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class HistoryKomisi
    {
        public string Komisi { get; set; }
        public string Keterangan { get; set; }
        public string Status { get; set; }

    }

    class ListDataHistoryKomisi
    {
        public static List<HistoryKomisi> Items { get; private set; }

        static ListDataHistoryKomisi()
        {
            var Items = new List<HistoryKomisi>();
            AddItem(Items);

            ListDataHistoryKomisi.Items = Items;
        }

        public static void AddItem(List<HistoryKomisi> Items)
        {

        }

    }
}

/*
 * Logs a point redemption with exchange date, points spent, reward name, handover date and a note,
 * all as strings; the static holder builds its Items list once, through AddItem, on first access.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class Poin
    {
        public string tglTukar { get; set; }
        public string jmlPoin { get; set; }
        public string namaHadiah { get; set; }
        public string tglSerah { get; set; }
        public string keterangan { get; set; }


    }

    class ListDataPoin
    {
        public static List<Poin> Items { get; private set; }

        static ListDataPoin()
        {
            var Items = new List<Poin>();
            AddItem(Items);

            ListDataPoin.Items = Items;
        }

        public static void AddItem(List<Poin> Items)
        {
 
        }

    }
}

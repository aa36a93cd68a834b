/*
 * Describes a reward with a code, a point cost, a name and a Url, all kept as strings, and a
 * static list of rewards set up once by the static constructor through AddItem.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class HadiahPoin
    {
        public string Kode { get; set; }
        public string jmlPoin { get; set; }
        public string namaHadiah { get; set; }
        public string Url { get; set; }


    }

    class ListDataHadiahPoin
    {
        public static List<HadiahPoin> Items { get; private set; }

        static ListDataHadiahPoin()
        {
            var Items = new List<HadiahPoin>();
            AddItem(Items);

            ListDataHadiahPoin.Items = Items;
        }

        public static void AddItem(List<HadiahPoin> Items)
        {

        }

    }
}

/*
 * Keeps a code, name and address per record; the static holder allocates its list and passes it to
 * AddItem before assigning it to Items, whose setter is private.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class DKM
    {
        public string Kode { get; set; }
        public string Nama { get; set; }
        public string Alamat { get; set; }
    }

    class ListDataDKM
    {
        public static List<DKM> Items { get; private set; }

        static ListDataDKM()
        {
            var Items = new List<DKM>();
            AddItem(Items);

            ListDataDKM.Items = Items;
        }

        public static void AddItem(List<DKM> Items)
        {
        }

    }
}

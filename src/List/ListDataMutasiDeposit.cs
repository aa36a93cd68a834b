/*
 * Represents one deposit movement with date, amount, description and remaining balance, all
 * strings, and holds a static list of them that is created and passed to AddItem before Items is
 * set.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class MutasiDeposit
    {
        public string Tanggal { get; set; }
        public string Jumlah { get; set; }
        public string Keterangan { get; set; }
        public string SisaSaldo { get; set; }
    }

    class ListDataMutasiDeposit
    {
        public static List<MutasiDeposit> Items { get; private set; }

        static ListDataMutasiDeposit()
        {
            var Items = new List<MutasiDeposit>();
            AddItem(Items);

            ListDataMutasiDeposit.Items = Items;
        }

        public static void AddItem(List<MutasiDeposit> Items)
        {
 
        }

    }
}

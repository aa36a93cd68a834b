/*
 * Describes one transaction with its ID, type, product name, date, total, customer ID, display and
 * reply messages, status and a second transaction ID, all as strings. The static constructor runs
 * once, creates the list, passes it to AddItem and assigns it to Items, whose setter is private.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class DataTrx
    {
        public string ID { get; set; }
        public string Tipe { get; set; }
        public string NamaProduk { get; set; }
        public string Tanggal { get; set; }
        public string Total { get; set; }
        public string IDPelanggan { get; set; }
        public string PesanTampilan { get; set; }
        public string PesanReplay { get; set; }
        public string Status { get; set; }
        public string TrxID { get; set; }

    }

    class ListDataTrx
    {
        public static List<DataTrx> Items { get; private set; }

        static ListDataTrx()
        {
            var Items = new List<DataTrx>();
            AddItem(Items);

            ListDataTrx.Items = Items;
        }

        public static void AddItem(List<DataTrx> Items)
        {
 
        }

    }
}

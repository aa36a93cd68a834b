/*
 * Describes a downline agent with code, name, address, balance and markup, all as strings, and a
 * static holder whose Items list is created, filled through AddItem and then assigned in the
 * static constructor.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class Downline
    {
        public string KodeAgen { get; set; }
        public string NamaAgen { get; set; }
        public string Alamat { get; set; }
        public string Saldo { get; set; }
        public string Markup { get; set; }

    }

    class ListDataDownline
    {
        public static List<Downline> Items { get; private set; }

        static ListDataDownline()
        {
            var Items = new List<Downline>();
            AddItem(Items);

            ListDataDownline.Items = Items;
        }

        public static void AddItem(List<Downline> Items)
        {

        }

    }
}

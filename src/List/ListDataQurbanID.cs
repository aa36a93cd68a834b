/*
 * Holds one person's identity and contact fields, such as ID card number, address, email and
 * phone, plus a DKM name; the static constructor creates the holder's list, passes it to AddItem
 * and publishes it as Items.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class QurbanID
    {
        public string NamaDKM { get; set; }
        public string NoTelpALDERIX { get; set; }
        public string Nama { get; set; }
        public string NoKTP { get; set; }
        public string AlamatKTP { get; set; }
        public string Email { get; set; }
        public string NoHP { get; set; }

    }

    class ListDataQurbanID
    {
        public static List<QurbanID> Items { get; private set; }

        static ListDataQurbanID()
        {
            var Items = new List<QurbanID>();
            AddItem(Items);

            ListDataQurbanID.Items = Items;
        }

        public static void AddItem(List<QurbanID> Items)
        {
        }

    }
}

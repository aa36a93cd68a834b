/*
 * Describes a virtual account payment with agent code, bank name, account number, nominal, admin
 * fee, total and expiry, all strings; the static constructor creates the holder's list, calls
 * AddItem on it and then exposes it as Items.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class VirtualAccount
    {
        public string KodeAgen { get; set; }
        public string NamaBank { get; set; }
        public string NoVA { get; set; }
        public string Nominal { get; set; }
        public string Admin { get; set; }
        public string Total { get; set; }
        public string Expired { get; set; }

    }

    class ListDataVirtualAccount
    {
        public static List<VirtualAccount> Items { get; private set; }

        static ListDataVirtualAccount()
        {
            var Items = new List<VirtualAccount>();
            AddItem(Items);

            ListDataVirtualAccount.Items = Items;
        }

        public static void AddItem(List<VirtualAccount> Items)
        {

        }

    }
}

/*
 * Describes a bank entry with a name, a code, a bank field and an integer logo value, and keeps a
 * static list of them that the static constructor creates, fills through AddItem, then assigns to
 * Items.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class BankVA
    {
        public string NamaBank { get; set; }
        public string KodeBank { get; set; }
        public string Bank { get; set; }
        public int LogoBank { get; set; }
    }
    class ListDataBankVA
    {
        public static List<BankVA> Items { get; private set; }

        static ListDataBankVA()
        {
            var Items = new List<BankVA>();
            AddItem(Items);

            ListDataBankVA.Items = Items;
        }

        public static void AddItem(List<BankVA> Items)
        {
 
        }

    }
}

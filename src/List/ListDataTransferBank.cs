/*
 * Describes a transfer destination with bank name, code, integer logo, account number and company
 * name, and keeps a static list of them built by the static constructor through AddItem before
 * Items is set.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class TransferBank
    {
        public string NamaBank { get; set; }
        public string KodeBank { get; set; }
        public int LogoBank { get; set; }
        public string NoRek { get; set; }
        public string NamaPT { get; set; }

    }
    class ListDataTransferBank
    {
        public static List<TransferBank> Items { get; private set; }

        static ListDataTransferBank()
        {
            var Items = new List<TransferBank>();
            AddItem(Items);

            ListDataTransferBank.Items = Items;
        }

        public static void AddItem(List<TransferBank> Items)
        {
 
        }

    }
}

/*
 * Adds an operator name to the product fields and leaves out promo and status; the static
 * constructor creates a list of these, passes it to AddItem and only then sets Items.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class ProdukFix
    {
        public string NamaOperator { get; set; }
        public string KodeOperator { get; set; }
        public string kodeProduk { get; set; }
        public string NamaProduk { get; set; }
        public string HargaJual { get; set; }

    }

    class ListProductFix
    {
        public static List<ProdukFix> Items { get; private set; }

        static ListProductFix()
        {
            var Items = new List<ProdukFix>();
            AddItem(Items);

            ListProductFix.Items = Items;
        }

        public static void AddItem(List<ProdukFix> Items)
        {
 
        }

    }
}

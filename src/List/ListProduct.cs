/*
 * Defines a product with operator code, product code, name, selling price, promo and status, all
 * as strings, and a static Items list of products built once by the static constructor through
 * AddItem.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class Produk
    {
        public string KodeOperator { get; set; }
        public string kodeProduk { get; set; }
        public string NamaProduk { get; set; }
        public string HargaJual { get; set; }
        public string Promo { get; set; }
        public string Status { get; set; }
    }

    class ListProduct
    {
        public static List<Produk> Items { get; private set; }

        static ListProduct()
        {
            var Items = new List<Produk>();
            AddItem(Items);

            ListProduct.Items = Items;
        }

        public static void AddItem(List<Produk> Items)
        {
 
        }


    }
}

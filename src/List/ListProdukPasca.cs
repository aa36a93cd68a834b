/*
 * Describes a product entry with a name, an integer image value, a Boolean Checked flag and a
 * code, and holds these entries in a static Items list created once and filled by AddItem.
 */
using System;
using System.Collections.Generic;

namespace RenreTix.List
{
    public class ProdukPasca
    {
        public string NamaProduk { get; set; }
        public int Image { get; set; }
        public Boolean Checked { get; set; }
        public string Kode { get; set; }

    }

    class ListProdukPasca
    {
        public static List<ProdukPasca> Items { get; private set; }

        static ListProdukPasca()
        {
            var Items = new List<ProdukPasca>();
            AddItem(Items);

            ListProdukPasca.Items = Items;
        }

        public static void AddItem(List<ProdukPasca> Items)
        {
 
        }

    }
}

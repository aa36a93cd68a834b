/*
 * Stores a title and body text for each help item in a static Items list built once: the static
 * constructor creates it, calls AddItem, then publishes it.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class BantuanItem
    {
        public string Title { get; set; }
        public string isi { get; set; }
    }

    class ListDataBantuanItem
    {
        public static List<BantuanItem> Items { get; private set; }

        static ListDataBantuanItem()
        {
            var Items = new List<BantuanItem>();
            AddItem(Items);

            ListDataBantuanItem.Items = Items;
        }

        public static void AddItem(List<BantuanItem> Items)
        {

        }

    }
}

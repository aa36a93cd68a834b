/*
 * Pairs an integer Url with a text UrlWeb for each banner; the holder's static constructor makes
 * one list, hands it to AddItem and exposes it as Items.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class Banner
    {
        public int Url { get; set; }
        public string UrlWeb { get; set; }
    }

    class ListDataBanner
    {
        public static List<Banner> Items { get; private set; }

        static ListDataBanner()
        {
            var Items = new List<Banner>();
            AddItem(Items);

            ListDataBanner.Items = Items;
        }

        public static void AddItem(List<Banner> Items)
        {

        }

    }
}

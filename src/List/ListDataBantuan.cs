/*
 * Gives each help entry a name and an integer icon; the holder creates its static Items list on
 * first use and lets AddItem fill it first.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class Bantuan
    {
        public string NamaBantuan { get; set; }
        public int Icon { get; set; }
    }

    class ListDataBantuan
    {
        public static List<Bantuan> Items { get; private set; }

        static ListDataBantuan()
        {
            var Items = new List<Bantuan>();
            AddItem(Items);

            ListDataBantuan.Items = Items;
        }

        public static void AddItem(List<Bantuan> Items)
        {

        }

    }
}

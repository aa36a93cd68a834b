/*
 * Pairs a nominal with its display text for each balance denomination, listed in a static Items
 * collection that the static constructor builds through AddItem.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class DenomSaldo
    {
        public string Nominal { get; set; }
        public string NominalText { get; set; }
    }

    class ListDenomSaldo
    {
        public static List<DenomSaldo> Items { get; private set; }

        static ListDenomSaldo()
        {
            var Items = new List<DenomSaldo>();
            AddItem(Items);

            ListDenomSaldo.Items = Items;
        }

        public static void AddItem(List<DenomSaldo> Items)
        {
 
        }

    }
}

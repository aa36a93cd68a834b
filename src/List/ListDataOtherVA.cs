/*
 * Has the same fields as the bank entry: name, code, integer logo and bank field. These are kept
 * in a static list that the static constructor allocates, fills through AddItem and assigns to
 * Items.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class OtherVA
    {
        public string NamaBank { get; set; }
        public string KodeBank { get; set; }
        public int LogoBank { get; set; }
        public string Bank { get; set; }
    }
    class ListDataOtherVA
    {
        public static List<OtherVA> Items { get; private set; }

        static ListDataOtherVA()
        {
            var Items = new List<OtherVA>();
            AddItem(Items);

            ListDataOtherVA.Items = Items;
        }

        public static void AddItem(List<OtherVA> Items)
        {
 
        }

    }
}

/*
 * Gives each menu entry a name, an integer image value and an operator code; the static holder
 * builds its Items list once and lets AddItem fill it first.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class Menu
    {
        public string NamaMenu { get; set; }
        public int Image { get; set; }
        public string KodeOperator { get; set; }
    }

    class ListMenu
    {
        public static List<Menu> Items { get; private set; }

        static ListMenu()
        {
            var Items = new List<Menu>();
            AddItem(Items);

            ListMenu.Items = Items;
        }

        public static void AddItem(List<Menu> Items)
        {
 
        }


    }
}

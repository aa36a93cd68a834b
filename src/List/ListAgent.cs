/*
 * Defines the agent record, whose balance, points and commission are strings, and a static holder
 * whose Items list is built once in the static constructor.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class DataAgent
    {
        public string KodeAgent { get; set; }
        public string NamaAgent { get; set; }
        public string TanggalTerdaftar { get; set; }
        public string Alamat { get; set; }
        public string Saldo { get; set; }
        public string NoHandphone { get; set; }
        public string Point { get; set; }
        public string Komisi { get; set; }
    }

    class ListAgent
    {
        public static List<DataAgent> Items { get; private set; }

        static ListAgent()
        {
            var Items = new List<DataAgent>();
            AddItem(Items);

            // The local list shadows the property, so the class name is needed to assign it.
            ListAgent.Items = Items;
        }

        public static void AddItem(List<DataAgent> Items)
        {
 
        }

    }
}

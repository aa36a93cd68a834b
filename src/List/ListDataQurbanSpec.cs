/*
 * Captures the chosen type, year, weight, payment method, payment way and delivery address as
 * strings; a static holder keeps these in an Items list that its static constructor creates, fills
 * through AddItem and assigns once.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class QurbanSpec
    {
        public string JenisQurban { get; set; }
        public string TahunPelaksanaan { get; set; }
        public string BobotSapi { get; set; }
        public string CaraBayar { get; set; }
        public string MetodePembayaran { get; set; }
        public string AlamatPengiriman { get; set; }
    }

    class ListDataQurbanSpec
    {
        public static List<QurbanSpec> Items { get; private set; }

        static ListDataQurbanSpec()
        {
            var Items = new List<QurbanSpec>();
            AddItem(Items);

            ListDataQurbanSpec.Items = Items;
        }

        public static void AddItem(List<QurbanSpec> Items)
        {
 
        }

    }
}

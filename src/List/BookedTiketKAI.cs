/*
 * Declares a string-only data class and a static holder whose list is built once, in the holder's
 * static constructor, when the holder is first used.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class BookedTiketKAI
    {
        public string Keterangan { get; set; }
        public string TrxID { get; set; }
        public string KodeBooking { get; set; }
        public string TglBooking { get; set; }
        public string TglExpired { get; set; }
        public string Harga { get; set; }
        public string Admin { get; set; }
        public string Discount { get; set; }
        public string TotalBayar { get; set; }
    }

    class ListDataBookedTiketKAI
    {
        /// <summary>
        /// Only this class can replace the list, but callers can still add to or remove from the
        /// one shared instance.
        /// </summary>
        public static List<BookedTiketKAI> Items { get; private set; }

        static ListDataBookedTiketKAI()
        {
            var temp = new List<BookedTiketKAI>();
            // Inside AddItem the parameter named Items shadows this property, so AddItem works on
            // the local list, and the property is set only after it returns.
            AddItem(temp);
            Items = temp;
        }

        public static void AddItem(List<BookedTiketKAI> Items)
        {
        }

    }
}

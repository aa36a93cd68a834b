/*
 * Plain data holder of nine auto-implemented string properties, with no validation or behavior;
 * any value a caller wants to compute with must be parsed from text first.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class BookKAI
    {
        public string TanggalBook { get; set; }
        public string JamBook { get; set; }
        public string HariBook { get; set; }
        public string BulanBook { get; set; }
        public string JumlahPenumpang { get; set; }
        public string TotalHarga { get; set; }
        public string TrxID { get; set; }
        public string TanggalBerangkat { get; set; }
        public string HargaTiket { get; set; }
    }
}

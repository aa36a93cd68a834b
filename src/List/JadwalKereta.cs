/*
 * Plain data holder of thirteen string properties with no logic, so nothing checks the format,
 * ordering or emptiness of any field; ListDataJadwalKereta stores instances of it.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class JadwalKereta
    {
        public string NamaKereta { get; set; }
        public string NoKereta { get; set; }
        public string Kelas { get; set; }
        public string SubKelas { get; set; }
        public string TipeKereta { get; set; }
        public string Perjalanan { get; set; }
        public string StasiunAwal { get; set; }
        public string JamBerangkat { get; set; }
        public string LamaPerjalanan { get; set; }
        public string StasiunTujuan { get; set; }
        public string JamTiba { get; set; }
        public string SisaKursi { get; set; }
        public string Harga { get; set; }
    }
}

/*
 * Plain data holder of ten string properties that ListDataPemesanKAI stores; no setter checks its
 * input, so any property, NoTelp and Email included, can hold null or any text.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class PemesanKAI
    {
        public string NamaPenumpang { get; set; }
        public string NoTelp { get; set; }
        public string NamaKereta { get; set; }
        public string JamBerangkat { get; set; }
        public string JamTiba { get; set; }
        public string LamaPerjalanan { get; set; }
        public string NoKereta { get; set; }
        public string Kelas { get; set; }
        public string SubKelas { get; set; }
        public string Email { get; set; }
    }
}

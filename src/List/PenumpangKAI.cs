/*
 * Plain data holder of six string properties stored by ListDataPenumpangKAI; its setters accept
 * null or any text without checks.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class PenumpangKAI
    {
        public string JenisPenumpang { get; set; }
        public string NamaPenumpang { get; set; }
        public string IDPenumpang { get; set; }
        public string Ke { get; set; }
        public string Kursi { get; set; }
        public string TglLahir { get; set; }
    }
}

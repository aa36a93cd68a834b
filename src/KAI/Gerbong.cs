/*
 * Plain data holder for one Gerbong: its two codes, row and column counts kept as strings, and the
 * Kursi array stored by reference as passed in.
 */
namespace RenreTix.KAI
{
    class Gerbong
    {
        public string KodeGerbong;
        public string NomorGerbong;
        public string TotalBaris;
        public string TotalKolom;
        public string[] Kursi;

        public Gerbong(string kodegerbong,string nomorgerbong,string totalbaris, string totalkolom, string[] kursi)
        {
            this.KodeGerbong = kodegerbong;
            this.NomorGerbong = nomorgerbong;
            this.TotalBaris = totalbaris;
            this.TotalKolom = totalkolom;
            this.Kursi = kursi;
        }
    }
}

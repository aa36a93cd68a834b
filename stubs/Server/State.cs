// Stand-in for the transaction server's database: the whole state, kept in one XML file.
using System.Collections.Generic;

namespace RenreTix.Server
{
    public partial class State
    {
        public int Seq;
        public string SupportWa = "6281122334455";
        public string Update = "";
        public List<Agent> Agents = new List<Agent>();
        public List<Mutasi> Mutasi = new List<Mutasi>();
        public List<Pesan> Pesan = new List<Pesan>();
        public List<WebCode> WebCodes = new List<WebCode>();
        public List<Hadiah> Hadiah = new List<Hadiah>();
        public List<Trx> Trx = new List<Trx>();
    }

    // One phone number: OTP pending, activated (Key), then registered (KodeAgen).
    public partial class Agent
    {
        public string NoHp, Otp = "", DeviceId = "", Key = "", KodeAgen = "", Nama, Alamat, Pin, Referal;
        public long Tgl, Saldo, Poin, Komisi;
    }

    // A history line of one kind (saldo, komisi, poin) in the shape its reply needs.
    public partial class Mutasi { public string KodeAgen, Jenis, Tgl, Line; }

    public partial class Pesan { public int Id; public string KodeAgen, Trx = "", Text; public bool Sent; }

    // A web-report QR code; NoHp is set once an agent has logged in with it.
    public partial class WebCode { public string Code, NoHp = ""; }

    public partial class Hadiah { public string Kode, Nama, Url; public int Poin; }

    public partial class Trx { public int Id; public string NoHp, Tgl, Tipe, TglTrx, Produk, Tujuan, IdOrder, TotalBayar, Status, Pesan, PesanTampilan, TrxId; }
}

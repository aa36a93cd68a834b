// Stand-in for the server's prepaid purchases (catalogue products through Recharges), status checks and settlement.
using System;
using System.Linq;

namespace RenreTix.Server
{
    public partial class TransactionServer
    {
        static readonly string[] Seluler = { "s", "i", "x", "t", "sm", "axis" };

        // A catalogue product bought for Tujuan: `SUKSES\SN\name\target\trxId`; status Lambat leaves it pending.
        string Prepaid(Agent a, Fields f)
        {
            var p = Data("produk.txt").FirstOrDefault(x => x[1].Equals(f["KodeProduk"], StringComparison.OrdinalIgnoreCase));
            var to = f["Tujuan"].Trim();
            if (p == null) return "GAGAL\\Produk " + f["KodeProduk"] + " tidak tersedia";
            if (p[6].Equals("Gangguan", StringComparison.OrdinalIgnoreCase)) return "GAGAL\\Produk sedang gangguan, silahkan coba produk lain";
            bool pln = p[0] == "PLN", hp = Seluler.Contains(p[0]);
            if (to == "" || (hp || pln) && (!to.All(char.IsDigit) || to.Length < (pln ? 11 : 10) || to.Length > (pln ? 12 : 13)))
                return "GAGAL\\" + (pln ? "Nomor meter / ID pelanggan" : "Nomor tujuan") + " tidak valid";
            if (f["TrxId"] == "" || S.Bayar.Any(x => x.KodeAgen == a.KodeAgen && x.TrxId == f["TrxId"])) return "GAGAL\\Transaksi ganda, silahkan ulangi";
            if (f["TotalHargaTiket"] != p[3]) return "GAGAL\\Harga " + p[2] + " sekarang Rp " + p[3] + ", silahkan muat ulang produk";
            var err = Charge(a, int.Parse(p[3]), p[2] + " ke " + to, f["TrxId"]);
            if (err != null) return "GAGAL\\" + err;
            var b = S.Bayar.Last();
            var sn = pln ? string.Join("-", Enumerable.Range(0, 5).Select(_ => Random("0123456789", 4))) : Random("0123456789", 16);
            b.Reply = string.Join("\\", "SUKSES", sn, Clean(p[2]), Clean(to), b.TrxId);
            if (p[6].Equals("Lambat", StringComparison.OrdinalIgnoreCase))
            {
                b.Status = "Pending";
                Kabar(b, "Pending");
                return "Pending\\" + b.TrxId + "\\Transaksi " + b.Ket + " sedang diproses, silahkan cek status transaksi";
            }
            Kabar(b, "Sukses");
            return b.Reply;
        }

        // A notification for the agent: "Transaksi <status> <what> ...".
        void Kabar(Bayar b, string status) => Notify(Find(b.KodeAgen), b.Ket + (status == "Sukses" ? " SN " + b.Reply.Split('\\')[1] : "") + "#" + b.TrxId + "##" + status, b.TrxId);

        // Field 0 SUKSES (then the purchase reply), Pending or GAGAL\reason; an unknown id reads "Transaksi tidak ditemukan".
        [On("Jos.Client.Trx.CekStatus")]
        string CekStatus(Fields f)
        {
            var a = Auth(f["KodeAgen"], f["Pin"], out var err);
            if (a == null) return err;
            var b = S.Bayar.LastOrDefault(x => x.KodeAgen == a.KodeAgen && x.TrxId == f["TrxId"].Trim());
            if (b == null) return "Transaksi tidak ditemukan";
            return b.Status == "Pending" ? "Pending\\Transaksi " + b.Ket + " masih diproses" : b.Reply;
        }

        // Console: settle [TRXID] [gagal] - finishes pending purchases (all, or one), as success or as failure with a refund.
        [On("settle")]
        string Settle(string[] args)
        {
            bool gagal = args.Contains("gagal");
            var list = S.Bayar.Where(b => b.Status == "Pending" && (args.Length < 2 || args[1] == "gagal" || b.TrxId == args[1])).ToList();
            foreach (var b in list)
            {
                var a = Find(b.KodeAgen);
                if (gagal)
                {
                    a.Saldo += b.Jumlah;
                    AddMutasi(a, "saldo", Now("yyyy-MM-dd HH:mm") + "|" + b.Jumlah + "|Refund " + b.Ket + " #" + b.TrxId + "|" + a.Saldo);
                    Reward(a, -(int)b.Jumlah, "Batal: " + b.Ket);
                    S.Lunas.Remove(b.Tagihan);
                    b.Reply = "GAGAL\\Transaksi gagal, saldo Rp " + b.Jumlah + " dikembalikan";
                }
                else if (b.Reply.StartsWith("pending", StringComparison.OrdinalIgnoreCase)) b.Reply = "SUKSES\\" + b.TrxId + "\\" + b.Ket + "\\" + b.TrxId;
                b.Status = gagal ? "Gagal" : "Sukses";
                Kabar(b, b.Status);
            }
            return list.Count == 0 ? "no pending transactions" : string.Join(Environment.NewLine, list.Select(b => b.TrxId + " " + b.KodeAgen + " " + b.Ket + ": " + b.Status));
        }
    }
}

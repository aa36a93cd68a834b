// Stand-in for the server's postpaid bills (Alderix.Client.Trx.Postpaid.*): inquiry and payment of data/tagihan.txt bills.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreTix.Server
{
    // Bills paid, as "CODE|ID".
    public partial class State { public List<string> Lunas = new List<string>(); }

    public partial class TransactionServer
    {
        // Bill fields: K code, ID customer, N name, P months ('#' between), T bill, D fine, B charge, A admin, F flag
        // (pending / gangguan), X1..X4 extras; bill = T+D+B, tot = bill+A. Per request class: inquiry, then payment reply.
        static readonly string[] Kolom = { "K", "ID", "N", "P", "T", "D", "B", "A", "F", "X1", "X2", "X3", "X4" };
        static readonly Dictionary<string, string[]> Pasca = new Dictionary<string, string[]>
        {
            ["HpPaska"] = new[] { "N bill A tot", "Sukses SN K ID N bill A tot trx" },
            ["TVBerlangganan"] = new[] { "N bill A tot", "Sukses SN N P bill A tot trx" },
            ["TelkomGroup"] = new[] { "N P bill A tot", "Sukses SN N P bill A tot trx" },
            ["PLN"] = new[] { "N P X1 bill A tot", "Sukses SN N P X1 X2 bill A tot trx" },          // X1 tariff/power, X2 stand meter
            ["Multifinance"] = new[] { "N X1 X2 T A D tot", "Sukses SN N X3 X4 X1 X2 P T D A tot trx" }, // plate, instalment, branch, vehicle
            ["PDAM"] = new[] { "N P T D B A tot", "Sukses SN N X1 P X2 D B A tot trx" },              // X1 address, X2 stand meter
            ["BpjsKes"] = new[] { "N P X1 bill A tot", "Sukses SN N P X1 bill A tot trx" },           // X1 arrears
        };

        [On("Alderix.Client.Trx.Postpaid.HpPaska")]
        [On("Alderix.Client.Trx.Postpaid.TVBerlangganan")]
        [On("Alderix.Client.Trx.Postpaid.TelkomGroup")]
        [On("Alderix.Client.Trx.Postpaid.PLN")]
        [On("Alderix.Client.Trx.Postpaid.Multifinance")]
        [On("Alderix.Client.Trx.Postpaid.PDAM")]
        [On("Alderix.Client.Trx.Postpaid.BpjsKes")]
        string Postpaid(Fields f)
        {
            var a = Auth(f["KodeAgen"], f["Pin"], out var err);
            if (a != null && a.Key != f["Key"]) err = "Unautorized";
            if (err != null) return "GAGAL\\" + err;
            string id = f["Tujuan"].Trim(), key = f["KodeProduk"] + "|" + id;
            var r = Data("tagihan.txt").FirstOrDefault(x => x.Length >= 9 && x[0] == f["KodeProduk"] && (x[1] == id || x[1] == "*"));
            if (r == null) return "GAGAL\\Id pelanggan " + id + " tidak ditemukan";
            var v = Kolom.Select((k, i) => new { k, v = i < r.Length ? Clean(r[i]) : "" }).ToDictionary(x => x.k, x => x.v);
            if (v["F"] == "gangguan") return "GAGAL\\Produk sedang gangguan";
            if (S.Lunas.Contains(key)) return "GAGAL\\Tagihan telah dibayar, tidak ada tagihan untuk " + id;
            int bill = int.Parse(v["T"]) + int.Parse(v["D"]) + int.Parse(v["B"]), tot = bill + int.Parse(v["A"]);
            v["bill"] = bill.ToString();
            v["tot"] = tot.ToString();
            v["ID"] = id;
            var tpl = Pasca[f["_type"].Split('.').Last()];
            if (f["JenisTransaksi"] != "1") return string.Join("\\", tpl[0].Split(' ').Select(k => v[k]));
            if (f["JumlahBayar"] != v["tot"]) return "GAGAL\\Jumlah bayar tidak sesuai tagihan Rp " + tot;
            v["trx"] = Now("yyMMdd") + Next().ToString("D5");
            v["SN"] = Random("0123456789", 18);
            v["Sukses"] = "Sukses";
            err = Charge(a, tot, "Pembayaran " + v["K"] + " " + id + " a.n. " + v["N"], v["trx"]);
            if (err != null) return "GAGAL\\" + err;
            S.Lunas.Add(key);
            var b = S.Bayar.Last();
            b.Tagihan = key;
            b.Reply = string.Join("\\", tpl[1].Split(' ').Select(k => v[k]));
            if (v["F"] == "pending")
            {
                b.Status = "Pending";
                Kabar(b, "Pending");
                return "Pending\\" + b.TrxId + "\\Pembayaran " + v["K"] + " " + id + " sedang diproses";
            }
            Kabar(b, "Sukses");
            return b.Reply;
        }
    }
}

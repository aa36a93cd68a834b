// Stand-in for the server's deposit services: top-up tickets, virtual accounts, transfers, downlines, prizes and commission.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenreTix.Server
{
    public partial class State { public List<Topup> Topup = new List<Topup>(); }

    public partial class Agent { public long Markup; }

    // A top-up waiting for money: a ticket or bank transfer (unique Total, paid by `transfer`) or a VA (NoVa, paid by `pay`).
    public partial class Topup { public int Id; public string KodeAgen, Bank = "", NoVa = "", Status = "Pending"; public long Nominal, Admin, Total, Exp; }

    public partial class TransactionServer
    {
        // Bank code → short name (the app reads it back) and VA prefix / admin fee ("" = no VA).
        static readonly Dictionary<string, string[]> Banks = new Dictionary<string, string[]> {
            ["100"] = new[] { "Bca", "39358", "4000" }, ["103"] = new[] { "Mandiri", "88908", "4000" }, ["107"] = new[] { "AlfaGroup", "ALF", "5000" },
            ["009"] = new[] { "Bni", "", "" }, ["002"] = new[] { "Bri", "", "" } };

        static string[] DepositRows(string name) => System.IO.File.ReadAllLines(DataFile(name))
            .Where(l => l.Trim() != "" && !l.StartsWith("#")).ToArray();

        // Replaces the prizes seeded in code with data/hadiah.txt (`Kode|Poin|Nama|Url`).
        void SeedHadiahFile() => S.Hadiah = DepositRows("hadiah.txt").Select(l => l.Split('|')).Select(p => new Hadiah { Kode = p[0], Poin = int.Parse(p[1]), Nama = p[2], Url = p[3] }).ToList();

        static string Rupiah(long n) => "Rp " + n.ToString("N0", System.Globalization.CultureInfo.GetCultureInfo("id-ID"));
        static bool Waiting(Topup t) => t.Status == "Pending" && DateTime.Now.Ticks < t.Exp;
        static string Deadline(Topup t) => new DateTime(t.Exp).ToString("dd-MM-yyyy HH:mm");

        Agent SignedAgent(Fields f, out string err)
        {
            var a = Auth(f["KodeAgen"], f["Pin"], out err);
            if (a != null && a.Key != f["Key"]) { err = "Unautorized"; a = null; }
            return a;
        }

        void AddSaldo(Agent a, long n, string note)
        {
            a.Saldo += n;
            AddMutasi(a, "saldo", Now("yyyy-MM-dd HH:mm") + "|" + n + "|" + Clean(note) + "|" + a.Saldo);
            Notify(a, note + " " + Rupiah(n) + " berhasil, saldo anda " + Rupiah(a.Saldo));
        }

        // A ticket or bank transfer: the amount plus a unique code no other open one has; null below the minimum.
        Topup NewTransfer(Agent a, long nominal, string bank)
        {
            if (nominal < 10000) return null;
            long total;
            do total = nominal + rnd.Next(1, 1000); while (S.Topup.Any(t => Waiting(t) && t.NoVa == "" && t.Total == total));
            var x = new Topup { Id = Next(), KodeAgen = a.KodeAgen, Bank = bank, Nominal = nominal, Total = total, Exp = DateTime.Now.AddDays(1).Ticks };
            S.Topup.Add(x);
            return x;
        }

        [On("Jos.Client.Agen.TiketDeposit")]
        string TiketDeposit(Fields f)
        {
            var a = SignedAgent(f, out var err);
            if (a == null) return "GAGAL\\" + err;
            var t = NewTransfer(a, long.Parse(f["Nominal"]), "");
            if (t == null) return "GAGAL\\Nominal minimal Rp 10.000";
            return "SUKSES\\" + t.Id + "\\" + t.Total + "\\Transfer tepat " + Rupiah(t.Total) + " sebelum " + Deadline(t);
        }

        // Ticket or bank-transfer status by id; `pending` is the reply while the money has not arrived.
        string TransferStatus(string id, Func<Topup, string> pending)
        {
            var t = S.Topup.FirstOrDefault(x => x.NoVa == "" && x.Id.ToString() == id.Trim());
            if (t == null) return "GAGAL\\" + id + "\\Tiket deposit tidak ditemukan";
            if (t.Status == "Sukses") return "SUKSES\\" + t.Id + "\\" + t.Total + "\\Deposit " + Rupiah(t.Total) + " sudah masuk";
            if (t.Status != "Pending") return "GAGAL\\" + t.Id + "\\Tiket deposit dibatalkan";
            return Waiting(t) ? pending(t) : "GAGAL\\" + t.Id + "\\Tiket deposit kedaluwarsa";
        }

        [On("Jos.Client.Agen.TiketDepositCekStatus")]
        string TiketStatus(Fields f) => TransferStatus(f["IdInbox"], t => "Menunggu transfer " + Rupiah(t.Total) + " sampai " + Deadline(t));

        // A ticket through a named bank: `SUKSES\id\total\bank\nominal\total\unique code\deadline` (history reads [1] and [2] as a ticket's).
        [On("Jos.Client.AppJos.Transfer.Trx")]
        string TransferTrx(Fields f)
        {
            var a = Find(f["KodeAgen"]);
            if (a == null) return "GAGAL\\Agen tidak terdaftar";
            if (!Banks.TryGetValue(f["KodeBank"], out var b)) return "GAGAL\\Bank tidak dikenal";
            var t = NewTransfer(a, long.Parse(f["Nominal"]), b[0]);
            if (t == null) return "GAGAL\\Nominal minimal Rp 10.000";
            return string.Join("\\", "SUKSES", t.Id, t.Total, b[0], t.Nominal, t.Total, t.Total - t.Nominal, Deadline(t));
        }

        [On("Jos.Client.AppJos.Transfer.CekStatus")]
        string TransferCek(Fields f) => TransferStatus(f["Id"], t => "PROSES\\" + t.Id + "\\Menunggu transfer " + Rupiah(t.Total));

        [On("Jos.Client.AppJos.Transfer.Cancel")]
        string TransferCancel(Fields f)
        {
            var t = S.Topup.FirstOrDefault(x => x.NoVa == "" && x.Id.ToString() == f["Id"].Trim() && Waiting(x));
            if (t == null) return "Tiket tidak ditemukan atau sudah tidak menunggu pembayaran";
            t.Status = "Batal";
            return "SUKSES\\" + t.Id + "\\Transaksi dibatalkan";
        }

        [On("Jos.Client.AppJos.VirtualAccount.Trx")]
        string VaTrx(Fields f)
        {
            var a = Find(f["KodeAgen"]);
            if (a == null) return "GAGAL\\Agen tidak terdaftar";
            if (!Banks.TryGetValue(f["KodeBank"], out var b) || b[1] == "") return "GAGAL\\Virtual account bank ini tidak tersedia";
            long n = long.Parse(f["Nominal"]);
            if (n < 10000) return "GAGAL\\Nominal minimal Rp 10.000";
            var t = new Topup { Id = Next(), KodeAgen = a.KodeAgen, Bank = b[0], Nominal = n, Admin = long.Parse(b[2]), Exp = DateTime.Now.AddDays(1).Ticks };
            t.NoVa = b[1] + t.Id.ToString("D8");
            t.Total = n + t.Admin;
            S.Topup.Add(t);
            return string.Join("\\", "SUKSES", t.Id, b[0], t.NoVa, n, t.Admin, t.Total, "Bayar sebelum " + Deadline(t));
        }

        [On("Jos.Client.AppJos.VirtualAccount.CekStatus")]
        string VaCek(Fields f)
        {
            var t = S.Topup.LastOrDefault(x => x.NoVa == f["NoVa"].Trim());
            if (t == null) return "GAGAL\\" + f["NoVa"] + "\\Virtual account tidak ditemukan";
            if (t.Status == "Sukses") return "SUKSES\\" + t.NoVa + "\\Pembayaran " + Rupiah(t.Total) + " diterima";
            if (t.Status != "Pending") return "GAGAL\\" + t.NoVa + "\\Transaksi dibatalkan";
            return Waiting(t) ? "PROSES\\" + t.NoVa + "\\Menunggu pembayaran " + Rupiah(t.Total) : "GAGAL\\" + t.NoVa + "\\Virtual account kedaluwarsa";
        }

        [On("Jos.Client.AppJos.VirtualAccount.Cancel")]
        string VaCancel(Fields f)
        {
            var t = S.Topup.LastOrDefault(x => x.NoVa == f["NoVa"].Trim());
            if (t == null) return "Virtual account tidak ditemukan";
            if (!Waiting(t)) return "Virtual account tidak bisa dibatalkan: " + (t.Status == "Sukses" ? "sudah dibayar" : "sudah tidak berlaku");
            if (t.Total.ToString() != f["Nominal"].Trim()) return "Nominal tidak sesuai";
            t.Status = "Batal";
            return "SUKSES\\" + t.NoVa + "\\Transaksi dibatalkan";
        }

        // Outside event: money for a ticket / bank transfer arrives.
        [On("transfer")]
        string TransferCmd(string[] a)
        {
            var t = a.Length > 1 ? S.Topup.FirstOrDefault(x => Waiting(x) && x.NoVa == "" && x.Total.ToString() == a[1]) : null;
            if (t == null) return "usage: transfer AMOUNT (waiting: " + string.Join(", ", S.Topup.Where(x => Waiting(x) && x.NoVa == "").Select(x => x.Total)) + ")";
            t.Status = "Sukses";
            var g = Find(t.KodeAgen);
            AddSaldo(g, t.Total, "Deposit tiket #" + t.Id);
            return g.KodeAgen + " saldo " + g.Saldo;
        }

        // Outside event: a virtual account is paid.
        [On("pay")]
        string PayCmd(string[] a)
        {
            var t = a.Length > 1 ? S.Topup.FirstOrDefault(x => Waiting(x) && x.NoVa == a[1]) : null;
            if (t == null) return "usage: pay VA-NUMBER (waiting: " + string.Join(", ", S.Topup.Where(x => Waiting(x) && x.NoVa != "").Select(x => x.NoVa + " " + x.Total)) + ")";
            t.Status = "Sukses";
            var g = Find(t.KodeAgen);
            AddSaldo(g, t.Nominal, "Deposit VA " + t.Bank + " " + t.NoVa);
            return g.KodeAgen + " saldo " + g.Saldo;
        }

        // To a downline or any member; success replies contain "sukses", refusals never do.
        [On("Jos.Client.Agen.TransferDeposit")]
        string TransferDeposit(Fields f)
        {
            var a = SignedAgent(f, out var err);
            if (a == null) return err;
            var t = Find(f["KodeDownline"]);
            if (t == null) return "Agen tujuan tidak terdaftar";
            if (t == a) return "Tidak bisa transfer ke diri sendiri";
            long n = long.Parse(f["Nominal"]);
            if (n <= 0) return "Nominal tidak valid";
            if (n > a.Saldo) return "Saldo anda tidak mencukupi, saldo anda " + Rupiah(a.Saldo);
            a.Saldo -= n;
            AddMutasi(a, "saldo", Now("yyyy-MM-dd HH:mm") + "|-" + n + "|Transfer ke " + t.Nama + " (" + t.KodeAgen + ")|" + a.Saldo);
            AddSaldo(t, n, "Transfer dari " + a.Nama + " (" + a.KodeAgen + ")");
            return "Transfer " + Rupiah(n) + " ke " + t.Nama + " (" + t.KodeAgen + ") sukses. Saldo anda " + Rupiah(a.Saldo);
        }

        [On("Jos.Client.Agen.DataDownline")]
        string DataDownline(Fields f)
        {
            var a = Auth(f["KodeAgen"], f["Pin"], out var err);
            if (a == null) return "<" + err;
            var rows = S.Agents.Where(d => d.KodeAgen != "" && d.Referal == a.KodeAgen).Select(d => string.Join("|", d.KodeAgen, d.Nama, d.Alamat, d.Saldo, d.Markup)).ToList();
            return rows.Count == 0 ? "<kosong" : string.Join("\\", rows);
        }

        // Success replies contain "Berhasil" (and "Pin"); refusals contain neither.
        [On("Jos.Client.Agen.RegistrasiDownline")]
        string RegistrasiDownline(Fields f)
        {
            var up = Auth(f["KodeUpline"], f["PinUpline"], out var err);
            if (up == null) return err;
            var hp = Bare(f["NoHp"]);
            if (hp.Length < 10 || hp.Length > 13 || !hp.All(char.IsDigit)) return "Nomor handphone tidak valid";
            if (f["Nama"].Trim() == "") return "Nama wajib diisi";
            int m = int.Parse(f["JumlahMarkup"]);
            if (m < 0 || m > 100) return "Markup maksimal 100";
            var d = ByHp(hp);
            if (d != null && d.KodeAgen != "") return "Nomor " + hp + " sudah terdaftar";
            if (d == null) S.Agents.Add(d = new Agent { NoHp = hp });
            d.KodeAgen = "AG" + Next().ToString("D5");
            d.Nama = Clean(f["Nama"].Trim());
            d.Alamat = Clean(f["Alamat"].Trim());
            d.Pin = Random("0123456789", 6);
            d.Referal = up.KodeAgen;
            d.Markup = m;
            d.Tgl = DateTime.Now.Ticks;
            Say("SMS to " + hp + ": Anda didaftarkan " + up.Nama + " sebagai agen " + d.KodeAgen + ", PIN anda " + d.Pin);
            return "Registrasi downline " + d.Nama + " Berhasil, kode agen " + d.KodeAgen + ". Pin dikirim lewat SMS ke " + hp;
        }

        [On("Jos.Client.Agen.MarkupDownline")]
        string MarkupDownline(Fields f)
        {
            var a = Auth(f["KodeAgen"], f["Pin"], out var err);
            if (a == null) return "GAGAL\\" + err;
            var d = Find(f["KodeDownline"]);
            if (d == null || d.Referal != a.KodeAgen) return "GAGAL\\" + f["KodeDownline"] + " bukan downline anda";
            int m = int.Parse(f["NominalMarkup"]);
            if (m < 0 || m > 100) return "GAGAL\\Markup maksimal 100";
            d.Markup = m;
            return "SUKSES\\Markup " + d.Nama + " (" + d.KodeAgen + ") menjadi " + m;
        }

        // Redeems a prize; the point history line reads `date|points|prize|handed-over date|0 (not yet received)`.
        [On("Jos.Client.Agen.TukarPoin")]
        string TukarPoin(Fields f)
        {
            var a = SignedAgent(f, out var err);
            if (a == null) return err;
            var h = S.Hadiah.FirstOrDefault(x => x.Kode == f["KodeHadiah"]);
            if (h == null) return "Hadiah tidak ditemukan";
            if (a.Poin < h.Poin) return "Poin anda tidak mencukupi: " + a.Poin + " dari " + h.Poin;
            a.Poin -= h.Poin;
            AddMutasi(a, "poin", Now("yyyy-MM-dd HH:mm") + "|" + h.Poin + "|" + h.Nama + "||0");
            Say("prize: " + a.KodeAgen + " " + a.Nama + " redeemed " + h.Kode + " " + h.Nama);
            return "Penukaran " + h.Poin + " poin dengan " + h.Nama + " berhasil, hadiah segera dikirim. Sisa poin anda " + a.Poin;
        }

        // Moves commission to the balance; earned lines (`amount|note|0`) are marked exchanged (`|1`) oldest first.
        [On("Jos.Client.Agen.TukarKomisi")]
        string TukarKomisi(Fields f)
        {
            var a = SignedAgent(f, out var err);
            if (a == null) return err;
            long n = long.Parse(f["Nominal"]), left = n;
            if (n <= 0) return "Nominal tidak valid";
            if (n > a.Komisi) return "Komisi anda tidak mencukupi: " + Rupiah(a.Komisi);
            a.Komisi -= n;
            foreach (var m in S.Mutasi.Where(x => x.KodeAgen == a.KodeAgen && x.Jenis == "komisi" && x.Line.EndsWith("|0")))
            {
                long k = long.Parse(m.Line.Split('|')[0]);
                if (k > left) break;
                left -= k;
                m.Line = m.Line.Substring(0, m.Line.Length - 1) + "1";
            }
            AddSaldo(a, n, "Tukar komisi");
            return "Tukar komisi " + Rupiah(n) + " ke saldo berhasil. Sisa komisi " + Rupiah(a.Komisi) + ", saldo " + Rupiah(a.Saldo);
        }
    }
}

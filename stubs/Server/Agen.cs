// Stand-in for the server's agent services: OTP, activation, registration, log in, balance, PIN, web report, messages.
using System;
using System.Linq;

namespace RenreTix.Server
{
    public partial class TransactionServer
    {
        const string Alnum = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";

        // Any number, registered or not, by its (possibly suffixed) phone number.
        public Agent ByHp(string hp) => S.Agents.FirstOrDefault(a => a.NoHp == Bare(hp));

        // The registered agent with this code (or number) and PIN; else null and the message.
        public Agent Auth(string kode, string pin, out string err)
        {
            var a = Find(kode);
            err = a == null ? "Agen tidak terdaftar" : a.Pin != pin ? "PIN salah" : null;
            return err == null ? a : null;
        }

        [On("Jos.Client.AppJos.OtpRequest")]
        string OtpRequest(Fields f)
        {
            var parts = f["NoHp"].Split('-');
            var hp = parts[0].Trim();
            if (hp.Length < 10 || hp.Length > 13 || !hp.All(char.IsDigit)) return "GAGAL\\Nomor handphone tidak valid";
            var a = ByHp(hp);
            if (a == null) S.Agents.Add(a = new Agent { NoHp = hp });
            a.Otp = Random("0123456789", 6);
            var via = parts.Length > 2 && parts[parts.Length - 2] == "1" ? "WhatsApp" : "SMS";
            // No SMS or WhatsApp message goes out here: the code is only passed to Say, even
            // though the reply tells the app it was sent through the named channel.
            Say(via + " to " + hp + ": kode OTP " + a.Otp);
            return "SUKSES\\Kode OTP telah dikirim ke " + hp + " lewat " + via;
        }

        [On("Jos.Client.AppJos.OtpAktivasi")]
        string OtpAktivasi(Fields f)
        {
            var a = ByHp(f["NoHp"]);
            if (a == null || a.Otp == "") return "GAGAL\\Silakan minta kode OTP terlebih dahulu";
            if (a.Otp != f["KodeOtp"].Trim()) return "GAGAL\\Kode OTP salah";
            a.Otp = "";
            a.DeviceId = f["DeviceId"];
            a.Key = Random(Alnum, 16);
            return "SUKSES\\" + a.Key;
        }

        [On("Jos.Client.AppJos.Komunitas.Registrasi.Anggota")]
        string Anggota(Fields f)
        {
            var a = ByHp(f["NoHp"]);
            if (a == null || a.Key == "" || a.Key != f["Keys"]) return "GAGAL\\Nomor belum diaktivasi di perangkat ini";
            if (a.KodeAgen != "") return "GAGAL\\Nomor " + a.NoHp + " sudah terdaftar";
            if (f["Nama"].Trim() == "" || f["Pin"].Trim() == "") return "GAGAL\\Nama dan PIN wajib diisi";
            var up = f["KodeRefferal"].Trim() == "" ? null : Find(f["KodeRefferal"]);
            if (up == null && f["KodeRefferal"].Trim() != "") return "GAGAL\\Kode referal tidak ditemukan";
            a.KodeAgen = "AG" + Next().ToString("D5");
            a.Nama = Clean(f["Nama"].Trim());
            a.Alamat = Clean(f["Alamat"].Trim());
            a.Pin = f["Pin"];
            a.Referal = up?.KodeAgen ?? "";
            a.Tgl = DateTime.Now.Ticks;
            return "Registrasi berhasil, kode agen anda " + a.KodeAgen + ". Silakan login dengan PIN anda";
        }

        [On("Jos.Client.Agen.Login")]
        string Login(Fields f)
        {
            if (S.Update != "") return "GAGAL\\Pembaharuan aplikasi versi " + S.Update + " tersedia, silakan perbarui aplikasi anda";
            var a = ByHp(f["NoHp"]);
            if (a == null || a.Key == "" || a.Key != f["Key"]) return "GAGAL\\Unautorized";
            if (a.KodeAgen == "") return "GAGAL\\Nomor belum terdaftar, silakan daftar";
            if (a.Pin != f["Pin"]) return "GAGAL\\PIN salah";
            return string.Join("\\", "SUKSES", a.KodeAgen, a.Nama, a.Tgl, a.Alamat, a.NoHp, a.Referal);
        }

        [On("Jos.Client.Agen.SaldoAgen")]
        string SaldoAgen(Fields f)
        {
            var a = Auth(f["KodeAgen"], f["Pin"], out var err);
            return a == null ? "GAGAL\\" + err : a.Saldo + "\\" + a.Poin + "\\" + a.Komisi;
        }

        // The transfer recipient (by number or scanned QR): exactly `code\name\number`, else one message.
        [On("Jos.Client.Agen.Profile")]
        string Profile(Fields f)
        {
            var a = Auth(f["KodeAgen"], f["Pin"], out var err);
            if (a == null) return err;
            if (a.Key != f["Keys"]) return "Unautorized";
            var t = Find(f["NoHpTujuanProfile"]);
            if (t == null) return "Nomor tujuan tidak terdaftar";
            if (t == a) return "Tidak bisa transfer ke nomor sendiri";
            return t.KodeAgen + "\\" + t.Nama + "\\" + t.NoHp;
        }

        [On("Jos.Client.Agen.GantiPin")]
        string GantiPin(Fields f)
        {
            var a = Find(f["KodeAgen"]);
            if (a == null) return "Agen tidak terdaftar";
            if (a.Key != f["Key"]) return "Unautorized";
            if (a.Pin != f["Pin"]) return "PIN lama salah";
            if (f["PinBaru"].Trim() == "") return "PIN baru tidak boleh kosong";
            a.Pin = f["PinBaru"];
            return "PIN berhasil diperbaharui";
        }

        [On("Jos.Client.AppJos.KontakSupport")]
        string KontakSupport(Fields f) => S.SupportWa;

        [On("Jos.Client.AppJos.WebReport.LoginAndroidQRCode")]
        string LoginWeb(Fields f)
        {
            var a = Find(f["NoHp"]);
            if (a == null || a.Pin != f["Pin"]) return "GAGAL\\Nomor atau PIN salah";
            var w = S.WebCodes.FirstOrDefault(x => x.Code == f["Barcode"].Trim() && x.NoHp == "");
            if (w == null) return "GAGAL\\Kode QR tidak dikenal atau sudah dipakai";
            w.NoHp = a.NoHp;
            Say("web report: " + a.KodeAgen + " logged in with " + w.Code);
            return "SUKSES\\" + w.Code + "\\" + a.KodeAgen;
        }

        [On("Jos.Client.AppJos.WebReport.ExitAllDevice")]
        string ExitWeb(Fields f)
        {
            var a = Find(f["NoHp"]);
            if (a == null) return "GAGAL\\Nomor tidak terdaftar";
            return "SUKSES\\" + S.WebCodes.RemoveAll(x => x.NoHp == a.NoHp) + " sesi web ditutup";
        }

        // One waiting message per poll, `id|trx|date|code|text` (the app reads field i of record i).
        [On("Jos.Client.AppJos.PesanNotifikasi")]
        string PesanNotifikasi(Fields f)
        {
            var p = S.Pesan.FirstOrDefault(x => !x.Sent && x.KodeAgen == f["KodeAgen"]);
            if (p == null) return "";
            p.Sent = true;
            return string.Join("|", p.Id, p.Trx, Now("yyyy-MM-dd HH:mm"), p.KodeAgen, p.Text);
        }

        [On("Jos.Client.Agen.HadiahPoin")]
        string HadiahPoin(Fields f) => string.Join("\\", S.Hadiah.Select(h => h.Kode + "|" + h.Poin + "|" + h.Nama + "|" + h.Url));

        // The day's history lines of one kind; "<" means none.
        string History(Fields f, string jenis)
        {
            var a = Auth(f["KodeAgen"], f["Pin"], out var err);
            if (a == null) return "<" + err;
            var rows = S.Mutasi.Where(m => m.KodeAgen == a.KodeAgen && m.Jenis == jenis && m.Tgl == f["TglTrxYYYYMMDD"]).Select(m => m.Line).ToList();
            return rows.Count == 0 ? "<kosong" : string.Join("\\", rows);
        }

        [On("Jos.Client.Agen.MutasiSaldo")] string MutasiSaldo(Fields f) => History(f, "saldo");
        [On("Jos.Client.Agen.MutasiKomisi")] string MutasiKomisi(Fields f) => History(f, "komisi");
        [On("Jos.Client.Agen.MutasiPoin")] string MutasiPoin(Fields f) => History(f, "poin");

        Agent Arg(string[] a, int n, string usage) => a.Length > n ? Find(a[1]) ?? throw new Exception("no agent " + a[1]) : throw new Exception("usage: " + usage);

        [On("webcode")]
        string WebCodeCmd(string[] a)
        {
            var w = new WebCode { Code = "WEB-" + Random("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 8) };
            S.WebCodes.Add(w);
            return "web report code " + w.Code + " (on the device: scan " + w.Code + ")";
        }

        // `update VERSION` makes every log in ask for the new version; `update` alone lifts it.
        [On("update")]
        string UpdateCmd(string[] a)
        {
            S.Update = a.Length > 1 ? a[1] : "";
            return S.Update == "" ? "log in open" : "log in asks for version " + S.Update;
        }

        [On("credit")]
        string Credit(string[] a)
        {
            var g = Arg(a, 2, "credit NOHP AMOUNT");
            long n = long.Parse(a[2]);
            g.Saldo += n;
            AddMutasi(g, "saldo", Now("yyyy-MM-dd HH:mm") + "|" + n + "|Deposit saldo|" + g.Saldo);
            Notify(g, "Deposit Rp " + n + " berhasil, saldo anda Rp " + g.Saldo);
            return g.KodeAgen + " saldo " + g.Saldo;
        }

        [On("msg")]
        string Msg(string[] a)
        {
            var g = Arg(a, 2, "msg NOHP TEXT");
            Notify(g, string.Join(" ", a.Skip(2)));
            return "message queued for " + g.KodeAgen;
        }

        [On("agents")]
        string Agents(string[] a) => S.Agents.Count == 0 ? "no agents" : string.Join(Environment.NewLine, S.Agents.Select(g => g.NoHp + " " +
            (g.KodeAgen != "" ? g.KodeAgen + " " + g.Nama + " saldo " + g.Saldo + " poin " + g.Poin + " komisi " + g.Komisi : g.Key != "" ? "(activated)" : "(OTP " + g.Otp + ")")));
    }
}

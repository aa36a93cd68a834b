// Stand-in for the server's train tickets (Alderix.Client.Ticket.KAI.*): stations, schedules, bookings, seats, payment.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace RenreTix.Server
{
    public partial class State { public List<KaiBooking> KaiBookings = new List<KaiBooking>(); }

    // Penumpang as the booking reply carries it: `Nama|ID|Dewasa or Bayi|COACH-NO/SEAT|yyyy-MM-dd`, joined by '#'.
    public partial class KaiBooking
    {
        public string Kode, TrxId, KodeAgen, NoKA, Tgl, Awal, Tujuan, Pemesan, NoHp, TglBooking, Expired, Status = "Booked", Penumpang, PayTrxId = "";
        public int Harga, Admin, Total;
    }

    public partial class TransactionServer
    {
        const string KaiTime = "yyyy-MM-dd HH:mm:ss";
        List<string[]> kaiData;

        // Records of one kind from data/kai.txt (S station, L coach layout, T train).
        List<string[]> Kai(string kind)
        {
            if (kaiData == null)
                kaiData = System.IO.File.ReadAllLines(DataFile("kai.txt"))
                    .Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Trim().Split('|')).ToList();
            return kaiData.Where(r => r[0] == kind).ToList();
        }

        class KaiTrip { public string[] T; public string Dep, Arr; public int Fare; }

        // Trains stopping at awal and later at tujuan.
        IEnumerable<KaiTrip> KaiTrips(string awal, string tujuan)
        {
            foreach (var t in Kai("T"))
            {
                var s = t[7].Split(',').Select(x => x.Split('=')).ToList();
                int i = s.FindIndex(x => x[0] == awal), j = s.FindIndex(x => x[0] == tujuan);
                if (i >= 0 && j > i) yield return new KaiTrip { T = t, Dep = s[i][1], Arr = s[j][1], Fare = int.Parse(s[j][2]) - int.Parse(s[i][2]) };
            }
        }

        static string KaiLama(KaiTrip x)
        {
            var m = ((int)(TimeSpan.Parse(x.Arr) - TimeSpan.Parse(x.Dep)).TotalMinutes + 1440) % 1440;
            return m / 60 + "j " + m % 60 + "m";
        }

        // A refusal for this departure, or null.
        static string KaiDate(string tgl, string jam)
        {
            if (!DateTime.TryParseExact(tgl + " " + jam, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return "Tanggal tidak valid";
            if (d < DateTime.Now) return "Jadwal tidak tersedia, kereta sudah berangkat";
            return d > DateTime.Today.AddDays(91) ? "Jadwal tidak tersedia, pemesanan paling lambat H-90" : null;
        }

        static DateTime? KaiLahir(string ddMMyyyy) => DateTime.TryParseExact(ddMMyyyy, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : (DateTime?)null;
        static string KaiClean(string s) => new string(s.Trim().Select(c => "\\|#/,".IndexOf(c) >= 0 ? ' ' : c).ToArray());
        static IEnumerable<string[]> KaiPax(KaiBooking b) => b.Penumpang.Split('#').Select(p => p.Split('|'));
        bool KaiActive(KaiBooking b) => b.Status == "Issued" || string.CompareOrdinal(b.Expired, Now(KaiTime)) > 0;

        // Every seat of the train, `COACH-NO/SEAT`, coach by coach and row by row.
        IEnumerable<string> KaiSeats(string[] t)
        {
            var l = Kai("L").First(x => x[1] == t[5]);
            for (int c = 1; c <= int.Parse(t[6]); c++)
                for (int r = 1; r <= int.Parse(l[2]); r++)
                    foreach (var ch in l[3].Where(ch => ch != '_')) yield return t[5] + "-" + c + "/" + r + ch;
        }

        HashSet<string> KaiTaken(string noKA, string tgl, KaiBooking except) => new HashSet<string>(S.KaiBookings
            .Where(b => b != except && b.NoKA == noKA && b.Tgl == tgl && KaiActive(b)).SelectMany(KaiPax).Where(p => p[2] == "Dewasa").Select(p => p[3]));

        List<string> KaiFree(string[] t, string tgl, KaiBooking except)
        {
            var taken = KaiTaken(t[1], tgl, except);
            return KaiSeats(t).Where(s => !taken.Contains(s)).ToList();
        }

        // The agent's open booking by booking code or TrxId; else null and the refusal.
        KaiBooking KaiFind(Agent a, string id, out string err)
        {
            var b = a == null ? null : S.KaiBookings.FirstOrDefault(x => (x.Kode == id || x.TrxId == id) && x.KodeAgen == a.KodeAgen);
            err = a == null ? "Sesi habis, silakan ulangi pemesanan" : b == null ? "Booking tidak ditemukan" : b.Status == "Issued" ? "Tiket sudah diterbitkan"
                : !KaiActive(b) ? "Batas waktu pembayaran booking " + b.Kode + " sudah lewat" : null;
            return err == null ? b : null;
        }

        [On("Alderix.Client.Ticket.KAI.Stasiun")]
        string KaiStasiun(Fields f) => string.Join("\\", Kai("S").Select(s => s[1] + "|" + s[2] + "|" + s[3]));

        // `SUKSES\token\trx\no|name|class|subclass|dep|arr|duration|fare|seats left` per train.
        [On("Alderix.Client.Ticket.KAI.Jadwal")]
        string KaiJadwal(Fields f)
        {
            if (TokenAgent(f["Token"]) == null) return "GAGAL\\Sesi habis, silakan ulangi pencarian";
            int dewasa = int.Parse(f["TotalPenumpangDewasa"]), bayi = int.Parse(f["TotalPenumpangBayi"]);
            if (dewasa < 1 || dewasa > 4 || bayi < 0 || bayi > dewasa) return "GAGAL\\Jumlah penumpang tidak valid";
            var tgl = f["TglBerangkatYYYYMMDD"];
            var rows = KaiTrips(f["KodeAwal"], f["KodeTujuan"]).Where(x => KaiDate(tgl, x.Dep) == null).OrderBy(x => x.Dep)
                .Select(x => string.Join("|", x.T[1], x.T[2], x.T[3], x.T[4], x.Dep, x.Arr, KaiLama(x), x.Fare, KaiFree(x.T, tgl, null).Count)).ToList();
            if (rows.Count == 0) return "GAGAL\\Jadwal tidak tersedia untuk rute dan tanggal ini";
            return "SUKSES\\" + f["Token"] + "\\KAI" + Next() + "\\" + string.Join("\\", rows);
        }

        // Holds a seat for each adult until it expires (1 hour) unless paid.
        [On("Alderix.Client.Ticket.KAI.Booking")]
        string KaiBook(Fields f)
        {
            var a = TokenAgent(f["Token"]);
            if (a == null || a != Find(f["KodeAgen"])) return "GAGAL\\Sesi habis, silakan ulangi pencarian";
            var x = KaiTrips(f["KodeAwal"], f["KodeTujuan"]).FirstOrDefault(t => t.T[1] == f["NoKA"] && t.T[3] == f["Kelas"] && t.T[4] == f["SubKelas"]);
            if (x == null) return "GAGAL\\Kereta tidak ditemukan";
            var tgl = f["TglBerangkatYYYYMMDD"];
            var err = KaiDate(tgl, x.Dep);
            if (err != null) return "GAGAL\\" + err;
            var pax = f["Penumpang"].Split('/').Select(p => p.Split('|')).ToList();
            int dewasa = pax.Count(p => p.Length == 4 && p[2] == "Adult"), bayi = pax.Count(p => p.Length == 4 && p[2] == "Infant");
            if (dewasa < 1 || dewasa > 4 || bayi > dewasa || dewasa + bayi != pax.Count || dewasa + "" != f["TotalPenumpangDewasa"] || bayi + "" != f["TotalPenumpangBayi"])
                return "GAGAL\\Jumlah penumpang tidak valid";
            if (f["NamaPemesan"].Trim() == "" || f["NoHpPemesan"].Trim() == "" || pax.Any(p => p[0].Trim() == "" || p[2] == "Adult" && p[1].Trim() == ""))
                return "GAGAL\\Nama pemesan, nomor telepon, nama dan ID penumpang wajib diisi";
            if (pax.Any(p => p[2] == "Infant" && !(KaiLahir(p[3]) <= DateTime.Today && KaiLahir(p[3]) > DateTime.Today.AddYears(-3))))
                return "GAGAL\\Tanggal lahir bayi tidak valid (bayi di bawah 3 tahun)";
            var free = KaiFree(x.T, tgl, null);
            if (free.Count < dewasa) return "GAGAL\\Sisa tempat duduk tidak cukup";
            string kode;
            do kode = Random("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 7); while (S.KaiBookings.Any(k => k.Kode == kode));
            int seat = 0;
            var b = new KaiBooking { Kode = kode, TrxId = "KAI" + Next(), KodeAgen = a.KodeAgen, NoKA = x.T[1], Tgl = tgl, Awal = f["KodeAwal"], Tujuan = f["KodeTujuan"],
                Pemesan = KaiClean(f["NamaPemesan"]), NoHp = KaiClean(f["NoHpPemesan"]), TglBooking = Now(KaiTime), Expired = DateTime.Now.AddHours(1).ToString(KaiTime, CultureInfo.InvariantCulture),
                Harga = x.Fare * dewasa, Admin = 7500 };
            b.Total = b.Harga + b.Admin;
            b.Penumpang = string.Join("#", pax.Select(p => string.Join("|", KaiClean(p[0]), KaiClean(p[1]), p[2] == "Adult" ? "Dewasa" : "Bayi", p[2] == "Adult" ? free[seat++] : "",
                (KaiLahir(p[3]) ?? KaiLahir(p[1]) ?? new DateTime(1900, 1, 1)).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))));
            S.KaiBookings.Add(b);
            return string.Join("\\", "SUKSES", f["Token"], b.TrxId, b.Kode, b.TglBooking, b.Expired, b.Harga, b.Admin, 0, b.Total, b.Penumpang);
        }

        // `SUKSES\token\trx\coach#coach`, a coach `CODE|NO|seats across|rows|seat/seat...`, a seat `i,label,free,row,column,coach`
        // (label "" for the aisle; the booking's own seats read as free).
        [On("Alderix.Client.Ticket.KAI.PilihKursi")]
        string KaiPilihKursi(Fields f)
        {
            var b = KaiFind(TokenAgent(f["Token"]), f["KodeBooking"], out var err);
            if (b == null) return "GAGAL\\" + err;
            var t = Kai("T").First(x => x[1] == b.NoKA);
            var l = Kai("L").First(x => x[1] == t[5]);
            var taken = KaiTaken(b.NoKA, b.Tgl, b);
            int across = l[3].Length, rows = int.Parse(l[2]);
            var coaches = Enumerable.Range(1, int.Parse(t[6])).Select(c => string.Join("|", t[5], c, across, rows, string.Join("/", Enumerable.Range(0, rows * across).Select(i =>
            {
                var ch = l[3][i % across];
                var s = ch == '_' ? "" : i / across + 1 + "" + ch;
                return string.Join(",", i, s, s != "" && !taken.Contains(t[5] + "-" + c + "/" + s) ? "True" : "False", i / across + 1, ch, t[5] + "-" + c);
            }))));
            return "SUKSES\\" + f["Token"] + "\\" + b.TrxId + "\\" + string.Join("#", coaches);
        }

        // Penumpang: adults `Nama|ID|Adult||CODE|NO|SEAT`, infants `Nama|ID|Infant|ddMMyyyy|||`, joined by '/', in booking order.
        [On("Alderix.Client.Ticket.KAI.AmbilKursi")]
        string KaiAmbilKursi(Fields f)
        {
            var b = KaiFind(TokenAgent(f["Token"]), f["KodeBooking"], out var err);
            if (b == null) return "GAGAL\\" + err;
            var free = KaiFree(Kai("T").First(x => x[1] == b.NoKA), b.Tgl, b);
            var want = f["Penumpang"].Split('/').Select(p => p.Split('|')).Where(p => p.Length == 7 && p[2] == "Adult").Select(p => p[4] + "-" + p[5] + "/" + p[6]).ToList();
            var pax = KaiPax(b).ToList();
            if (want.Count != pax.Count(p => p[2] == "Dewasa") || want.Distinct().Count() != want.Count || want.Any(w => !free.Contains(w))) return "GAGAL\\Kursi tidak tersedia";
            int i = 0;
            foreach (var p in pax.Where(p => p[2] == "Dewasa")) p[3] = want[i++];
            b.Penumpang = string.Join("#", pax.Select(p => string.Join("|", p)));
            return "SUKSES\\" + f["Token"] + "\\" + b.TrxId + "\\" + b.Penumpang;
        }

        // Tujuan = the booking's TrxId (or code); success reads `SUKSES\Kode Booking: CODE\message`, a refusal `GAGAL\id\message`.
        [Pay("KAI")]
        string PayKai(Agent a, Fields f)
        {
            var b = KaiFind(a, f["Tujuan"], out var err);
            err = err ?? (f["TotalHargaTiket"] != b.Total + "" ? "Nominal tidak sesuai dengan booking" : Charge(a, b.Total, "Tiket KAI " + b.Kode, f["TrxId"]));
            if (err != null) return "GAGAL\\" + f["Tujuan"] + "\\" + err;
            b.Status = "Issued";
            b.PayTrxId = f["TrxId"];
            Notify(a, "Tiket KAI " + b.Kode + " KA " + b.NoKA + " " + b.Awal + "-" + b.Tujuan + " " + b.Tgl + "#" + b.PayTrxId + "##Sukses", b.PayTrxId);
            return "SUKSES\\Kode Booking: " + b.Kode + "\\Tiket KA " + b.NoKA + " " + b.Awal + "-" + b.Tujuan + " " + b.Tgl + " terbit, saldo Rp " + a.Saldo;
        }

        // `kai` lists the bookings; `kai expire CODE` ends a booking's hold now.
        [On("kai")]
        string KaiCmd(string[] a)
        {
            var k = a.Length > 2 && a[1] == "expire" ? S.KaiBookings.FirstOrDefault(b => b.Kode == a[2] && b.Status == "Booked") : null;
            if (k != null) { k.Expired = Now(KaiTime); return k.Kode + " expired, its seats are free"; }
            return S.KaiBookings.Count == 0 ? "no train bookings" : string.Join(Environment.NewLine, S.KaiBookings.Select(b => b.Kode + " " + b.TrxId + " KA " + b.NoKA + " " + b.Awal + "-" + b.Tujuan + " " + b.Tgl + " "
                + (KaiActive(b) ? b.Status : "Expired") + " Rp " + b.Total + " " + b.KodeAgen + " " + b.Penumpang));
        }
    }
}

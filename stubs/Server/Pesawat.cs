// Stand-in for the server's flight service (Alderix.Client.Ticket.Pesawat.*): airports, schedules, booking form, flight orders, payment, e-ticket.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace RenreTix.Server
{
    public partial class State { public List<PstSearch> PstSearches = new List<PstSearch>(); }

    // The last flight search of a ticket session; Ref is the reply's refFM. Dates dd-MM-yyyy.
    public partial class PstSearch { public string Ref, Token, Awal, Tujuan, Tgl, TglPulang; public int Tipe, Dewasa, Anak, Bayi; }

    public partial class TransactionServer
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // One timetable flight (`F|airline|no|from|to|HH:mm|minutes|fare|terminal|class|promo|deal`) on one day; Al its `M` line.
        class Leg { public string[] F, Al; public DateTime Dep; public DateTime Arr => Dep.AddMinutes(int.Parse(F[6])); }

        static List<string[]> pstRows;
        static IEnumerable<string[]> PstRows(string kind) => (pstRows ?? (pstRows = System.IO.File.ReadAllLines(DataFile("pesawat.txt")).Select(l => l.Split('|')).ToList())).Where(r => r[0] == kind);

        static string[] Airport(string kode) => PstRows("A").FirstOrDefault(r => r[1] == kode);
        static string Place(string kode) => Airport(kode)[4] + ", " + Airport(kode)[3] + " (" + kode + ")";
        static string Iso(DateTime d) => d.ToString("yyyy-MM-dd HH:mm", Inv);
        static string Dur(TimeSpan t) => (int)t.TotalHours + "j " + t.Minutes + "m";
        static string Code(Leg l) => l.F[1] + "-" + l.F[2];
        static int Fare(List<Leg> o) => o.Sum(l => int.Parse(l.F[7]));
        static string Id(List<Leg> o) => o[0].Dep.ToString("yyyyMMdd", Inv) + "-" + string.Join("-", o.Select(l => l.F[1] + l.F[2]));
        static DateTime Day(string ddMMyyyy) => DateTime.ParseExact(ddMMyyyy, "dd-MM-yyyy", Inv);
        static bool Intl(PstSearch s) => Airport(s.Awal)[4] != "Indonesia" || Airport(s.Tujuan)[4] != "Indonesia";

        static IEnumerable<Leg> Legs(DateTime d, string org) => PstRows("F").Where(r => r[3] == org)
            .Select(r => new Leg { F = r, Al = PstRows("M").First(m => m[1] == r[1]), Dep = d.Date + TimeSpan.Parse(r[5], Inv) });

        // Direct flights, then one-transit pairs (45 minutes to 6 hours between), by departure.
        static List<List<Leg>> Offers(string org, string dst, DateTime d) => Legs(d, org).Where(a => a.F[4] == dst).Select(a => new List<Leg> { a })
            .Concat(from a in Legs(d, org) where a.F[4] != dst from b in Legs(a.Arr, a.F[4])
                    where b.F[4] == dst && b.Dep >= a.Arr.AddMinutes(45) && b.Dep <= a.Arr.AddHours(6) select new List<Leg> { a, b })
            .OrderBy(o => o[0].Dep).ToList();

        // `logo|id|codes|airline|HH:mm|HH:mm|duration|from|to|fare|promo|deal|tax|transits` then the `#`-joined 14-field segments.
        static string Rec(List<Leg> o)
        {
            var a = o[0];
            var z = o[o.Count - 1];
            var segs = o.Select((l, i) => string.Join("|", Place(l.F[3]), Place(l.F[4]), Iso(l.Dep), Iso(l.Arr), Dur(l.Arr - l.Dep), i == 0 ? "" : Dur(l.Dep - o[i - 1].Arr),
                l.Al[3], l.Al[2], Code(l), l.F[8], l.F[9], l.Al[4], l.Al[5], "1"));
            return string.Join("|", a.Al[3], Id(o), string.Join(", ", o.Select(Code)), string.Join(" / ", o.Select(l => l.Al[2]).Distinct()),
                a.Dep.ToString("HH:mm", Inv), z.Arr.ToString("HH:mm", Inv), Dur(z.Arr - a.Dep), Airport(a.F[3])[3] + " (" + a.F[3] + ")",
                Airport(z.F[4])[3] + " (" + z.F[4] + ")", Fare(o), o.Any(l => l.F[10] == "1") ? "1" : "0", a.F[11], "1", o.Count - 1, string.Join("#", segs));
        }

        [On("Alderix.Client.Ticket.Pesawat.Bandara")]
        string PstBandara(Fields f) => string.Join("\\", PstRows("A").Select(r => string.Join("|", r.Skip(1))));

        // One-way: `SUKSES\token\refFM\flight\...` or `GAGAL\message`; return: the two legs' replies joined by `&amp;`
        // (the app takes Substring(0, 4) of every field of a leg, so each field is at least 4 long).
        [On("Alderix.Client.Ticket.Pesawat.Jadwal")]
        string PstJadwal(Fields f)
        {
            var s = new PstSearch { Ref = "FM" + Next().ToString("D6"), Token = f["Token"], Awal = f["KodeAwal"], Tujuan = f["KodeTujuan"], Tgl = f["TglBerangkatddMMyyy"],
                TglPulang = f["TglPulangddMMyyyy"], Tipe = int.Parse(f["TipePerjalanan"]), Dewasa = int.Parse(f["Dewasa"]), Anak = int.Parse(f["Anak"]), Bayi = int.Parse(f["Bayi"]) };
            var err = TokenAgent(s.Token) == null ? "Sesi habis, silakan ulangi" : Airport(s.Awal) == null || Airport(s.Tujuan) == null || s.Awal == s.Tujuan ? "Rute tidak tersedia"
                : s.Dewasa < 1 || s.Anak < 0 || s.Bayi < 0 || s.Bayi > s.Dewasa ? "Jumlah penumpang tidak valid" : null;
            var go = Schedule(s, s.Awal, s.Tujuan, s.Tgl, DateTime.Today, err);
            var back = s.Tipe == 0 ? null : Schedule(s, s.Tujuan, s.Awal, s.TglPulang, go.StartsWith("SUKSES") ? Day(s.Tgl) : DateTime.Today, err);
            S.PstSearches.RemoveAll(x => x.Token == s.Token || TokenAgent(x.Token) == null);
            if (go.StartsWith("SUKSES") && (back == null || back.StartsWith("SUKSES"))) S.PstSearches.Add(s);
            return back == null ? go : go + "&amp;" + back;
        }

        string Schedule(PstSearch s, string org, string dst, string tgl, DateTime min, string err)
        {
            var d = DateTime.MinValue;
            if (err == null && !DateTime.TryParseExact(tgl, "dd-MM-yyyy", Inv, DateTimeStyles.None, out d)) err = "Tanggal tidak valid";
            else if (err == null && d < min) err = "Tanggal " + tgl + " sudah lewat";
            var recs = err == null ? Offers(org, dst, d).Select(Rec).ToList() : null;
            if (err == null && recs.Count == 0) err = "Jadwal " + org + " - " + dst + " tanggal " + tgl + " tidak tersedia";
            return err != null ? "GAGAL\\" + err : "SUKSES\\" + s.Token + "\\" + s.Ref + "\\" + string.Join("\\", recs);
        }

        PstSearch PstSearchOf(string token, string refFM, out string err)
        {
            var s = TokenAgent(token) == null ? null : S.PstSearches.FirstOrDefault(x => x.Token == token && (refFM == null || x.Ref == refFM));
            err = s == null ? "Sesi pencarian habis, silakan cari ulang" : null;
            return s;
        }

        // The chosen flights of the search: outbound, then return (leaving after the outbound arrives).
        List<List<Leg>> Chosen(PstSearch s, string idPergi, string idPulang, out string err)
        {
            var r = new List<List<Leg>> { Offers(s.Awal, s.Tujuan, Day(s.Tgl)).FirstOrDefault(o => Id(o) == idPergi) };
            if (s.Tipe == 1) r.Add(Offers(s.Tujuan, s.Awal, Day(s.TglPulang)).FirstOrDefault(o => Id(o) == idPulang));
            err = r.Contains(null) ? "Penerbangan tidak tersedia" : r.Count > 1 && r[1][0].Dep <= r[0][r[0].Count - 1].Arr ? "Penerbangan pulang harus setelah penerbangan pergi tiba" : null;
            return r;
        }

        // Passengers as kind letter (a adult, c child, i infant) and number: a1, a2, c1, i1.
        static List<string> Pax(PstSearch s) => Enumerable.Range(1, s.Dewasa).Select(k => "a" + k).Concat(Enumerable.Range(1, s.Anak).Select(k => "c" + k))
            .Concat(Enumerable.Range(1, s.Bayi).Select(k => "i" + k)).ToList();

        // Baggage key of leg j (0 outbound, 1 return): index 1 direct, 2 when the second segment is AIRASIA, else none.
        static string BagKey(List<Leg> o, int j, string p)
        {
            var n = o.Count == 1 ? 1 : o[1].Al[2] == "AIRASIA" ? 2 : 0;
            return n == 0 ? null : (j == 0 ? "d" : "r") + "checkinbaggage" + p[0] + n + p.Substring(1);
        }

        // The booking form fields of one passenger.
        static List<string> Form(PstSearch s, List<List<Leg>> legs, string p)
        {
            var r = new List<string> { "title" + p, "firstname" + p, "lastname" + p };
            if (p[0] != 'a' || Intl(s)) r.Add("birthdate" + p);
            if (Intl(s)) r.AddRange(new[] { "passportnationality", "passportno", "passportExpiryDate", "passportissueddate", "passportissuing" }.Select(n => n + p));
            if (p[0] != 'i') r.AddRange(legs.Select((o, j) => BagKey(o, j, p)).Where(n => n != null));
            return r;
        }

        [On("Alderix.Client.Ticket.Pesawat.Penerbangan")]
        string PstPenerbangan(Fields f)
        {
            var s = PstSearchOf(f["Token"], null, out var err);
            var legs = err == null ? Chosen(s, f["IdPenerbanganPergi"], f["IdPenerbanganPulang"], out err) : null;
            return err != null ? "GAGAL\\" + err : "SUKSES\\" + string.Join("\\", Pax(s).SelectMany(p => Form(s, legs, p)));
        }

        // UrlBisnis is the booking form as a query string. Reply: `SUKSES\checkout url\order id\insurance\discount\tax\total\legs\passengers`.
        [On("Order.Add#2")]
        string AddPesawat(Fields f)
        {
            var q = new Fields();
            foreach (var kv in f["UrlBisnis"].Split('&').Select(x => x.Split(new[] { '=' }, 2)).Where(x => x.Length == 2)) q[kv[0]] = Clean(Uri.UnescapeDataString(kv[1])).Trim();
            var s = PstSearchOf(f["Token"], f["RefFM"], out var err);
            var legs = err == null ? Chosen(s, q["flight_id"], q["ret_flight_id"], out err) : null;
            var pax = err == null ? Pax(s) : null;
            if (err == null && (q["adult"] != s.Dewasa + "" || q["child"] != s.Anak + "" || q["infant"] != s.Bayi + "")) err = "Jumlah penumpang tidak sesuai pencarian";
            else if (err == null && new[] { "conFirstName", "conLastName", "conPhone", "conEmailAddress" }.Any(n => q[n] == "")) err = "Data pemesan belum lengkap";
            else if (err == null && pax.Any(p => Form(s, legs, p).Any(n => new[] { "first", "last", "birth", "passportno" }.Any(n.StartsWith) && q[n] == ""))) err = "Data penumpang belum lengkap";
            if (err != null) return "GAGAL\\" + err;
            var o = NewOrder(TokenAgent(f["Token"]), "2", s.Ref, "Tiket Pesawat " + s.Awal + "-" + s.Tujuan + (s.Tipe == 1 ? " PP " : " ") + s.Tgl,
                legs.Select(l => Fare(l) * (s.Dewasa + s.Anak) + Fare(l) / 10 * s.Bayi).ToArray());
            var det = legs.Select((l, j) => string.Join("|", o.Items[j].Id, Id(l), string.Join(" / ", l.Select(x => x.Al[2]).Distinct()), string.Join(", ", l.Select(Code)),
                l[0].F[3] + " - " + l[l.Count - 1].F[4], o.Items[j].UrlDelete, Iso(l[0].Dep), Iso(l[l.Count - 1].Arr), pax.Count, Fare(l), o.Items[j].Amount));
            var px = pax.Select((p, i) => string.Join("|", o.Id + "-" + (i + 1), p[0] == 'a' ? "adult" : p[0] == 'c' ? "child" : "infant", q["firstname" + p] + " " + q["lastname" + p],
                q["title" + p], q["birthdate" + p], q["passportno" + p], q["passportnationality" + p], p,
                string.Join(" / ", legs.Select((l, j) => (p[0] == 'i' ? "0" : BagKey(l, j, p) is string k && q[k] != "" ? q[k] : l[0].Al[4]) + " Kg"))));
            return string.Join("\\", "SUKSES", o.UrlCekOut, o.Id, 0, 0, o.Total / 11, o.Total, string.Join("#", det), string.Join("#", px));
        }

        // Recharges KodeProduk "pst": Tujuan is the destination Confirmation gave.
        [Pay("pst")]
        string PayPesawat(Agent a, Fields f)
        {
            var o = PayOrder(a, "2", f, out var err);
            return o == null ? err : "SUKSES\\Kode Booking: " + o.Id + "\\" + o.Note + " lunas, saldo Rp " + a.Saldo;
        }

        // The e-ticket mail: recorded on the paid order and printed.
        [On("Alderix.Client.Ticket.Pesawat.SendVoucherPesawat")]
        string SendVoucherPesawat(Fields f)
        {
            var o = S.Orders.FirstOrDefault(x => x.Id == f["OrderId"] && x.KodeTiket == "2");
            if (o == null || o.Status != "Paid") return "GAGAL\\Order belum dibayar";
            o.Voucher = Clean(f["Email"]) + " " + Now("yyyy-MM-dd HH:mm:ss");
            return "SUKSES\\" + Say("e-tiket " + o.Id + " (" + o.Note + ", " + f["DataPenumpang"].Split('|').Length + " penumpang, detail " + f["OrderIdDetailPergi"]
                + (f["OrderIdDetailPulang"] != "" ? "/" + f["OrderIdDetailPulang"] : "") + ") dikirim ke " + f["Email"]);
        }
    }
}

// Stand-in for the server's hotel supplier: flow A (Tiket.HotelDI.*, paid as "HOTDI") and flow B (Ticket.Hotel.*, orders with KodeTiket 1, paid as "htl"), from data/hotel.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

namespace RenreTix.Server
{
    public partial class State { public List<HotelBooking> HotelBookings = new List<HotelBooking>(); }

    // Flow "A": Ref is the RefFM the app pays with; flow "B": Ref is the Order id (Order.cs keeps its state). Status: Booked or Paid. Dates yyyy-MM-dd.
    public partial class HotelBooking
    {
        public string Flow, Ref, KodeAgen, IdHotel, IdKamar, Hotel, Kamar, CekIn, CekOut, Pemesan = "", NoHp = "", Tamu = "", KamarTidur = "", Status = "Booked", TrxId = "", Voucher = "";
        public int Malam, JmlKamar, Total;
    }

    // Data records (field 0 the kind): H hotel [1 city, 2 id, 3 name, 4 stars, 5 address, 6 phone, 7 lat, 8 lon, 9 promo %, 10 logo, 11 photos, 12 facilities, 13 description, 14 "A" when only flow A sells it];
    // R room type [1 hotel, 2 id, 3 name, 4 breakfast, 5 price a room a night, 6 kinds, 7 rooms, 8 free-cancel days, 9 package, 10 beds].
    public partial class TransactionServer
    {
        static readonly string[] KindsA = { "Single", "Twin", "Double" };
        List<string[]> hotelRecs;

        IEnumerable<string[]> Hd(string kind) => (hotelRecs ??= System.IO.File.ReadAllLines(DataFile("hotel.txt"))
            .Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Split('|')).ToList()).Where(r => r[0] == kind);

        string[] HotelRec(string id) => Hd("H").FirstOrDefault(h => h[2] == id);
        IEnumerable<string[]> HotelsB => Hd("H").Where(h => h.Length < 15 || h[14] != "A");
        IEnumerable<string[]> Rooms(string idHotel) => Hd("R").Where(r => r[1] == idHotel);
        string Img(string name) => Hd("I").First(i => i[1] == name)[2];
        static IEnumerable<string> Beds(string[] r) => r[10].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(b => b.Replace('=', '|'));
        static DateTime D(string s) => DateTime.ParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        static DateTime? Tgl(string s, string fmt) => DateTime.TryParseExact(s, fmt, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : (DateTime?)null;
        static bool Email(string e) => Regex.IsMatch(e, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        // Rooms of a room type still free for the stay (paid bookings hold theirs).
        int Sisa(string[] r, DateTime cin, DateTime cout) => int.Parse(r[7]) - S.HotelBookings.Where(b => b.Status == "Paid" && b.IdHotel == r[1] && b.IdKamar == r[2]
            && D(b.CekIn) < cout && D(b.CekOut) > cin).Sum(b => b.JmlKamar);

        static string Stay(DateTime? cin, DateTime? cout) => cin == null || cout == null ? "Format tanggal salah" : cin < DateTime.Today ? "Tanggal check-in sudah lewat"
            : cout <= cin ? "Tanggal check-out harus setelah check-in" : (cout - cin).Value.Days > 30 ? "Maksimal menginap 30 malam" : null;

        // Free until N days before check-in, then one night (perMalam); N = 0: non-refundable.
        static string Batal(string[] r, DateTime cin, int perMalam)
        {
            var until = cin.AddDays(-int.Parse(r[8]));
            if (r[8] == "0") return "Tidak dapat dibatalkan atau diubah (non-refundable).";
            return (until >= DateTime.Today ? "Gratis pembatalan sampai " + until.ToString("dd-MM-yyyy") + ", setelahnya" : "Batas pembatalan gratis sudah lewat,")
                + " pembatalan dikenakan biaya 1 malam (Rp " + perMalam.ToString("N0", new CultureInfo("id-ID")) + ").";
        }

        // ---- Flow A: every request repeats the search (token, passport, city, dates, one kind per room).
        string CariA(Fields f, string[] kinds, out DateTime cin, out int malam)
        {
            DateTime? i = Tgl(f["TglCekInYYYYMMDD"], "yyyy-MM-dd"), o = Tgl(f["TglCekOutYYYYMMDD"], "yyyy-MM-dd");
            cin = i ?? default;
            malam = i != null && o != null ? (o - i).Value.Days : 0;
            if (TokenAgent(f["Token"]) == null) return "Sesi habis, silakan cari ulang";
            if (!Hd("P").Any(p => p[2] == f["IdPassport"])) return "Pilih kewarganegaraan";
            if (!Hd("C").Any(c => c[1] == f["IdNegara"] && c[3] == f["IdKota"])) return "Pilih negara dan kota tujuan";
            if (kinds.Length.ToString() != f["JumlahKamar"] || kinds.Length > 8 || kinds.Any(k => !KindsA.Contains(k))) return "Data kamar tidak sesuai";
            return Stay(i, o);
        }

        // Room types of the hotel that sell every kind asked and have that many rooms free.
        IEnumerable<string[]> OfferA(string idHotel, string[] kinds, DateTime cin, int malam) =>
            Rooms(idHotel).Where(r => kinds.All(k => r[6].Split(',').Contains(k)) && Sisa(r, cin, cin.AddDays(malam)) >= kinds.Length);

        // The room type asked (IdHotel, IdKamar, InternalCode, KodeSarapan, RefFM of GetRooms) if on offer, with its price for all rooms and nights.
        string[] KamarA(Fields f, string[] kinds, out string err, out int total, out DateTime cin, out int malam)
        {
            err = CariA(f, kinds, out cin, out malam);
            var m = malam;
            var r = err != null || HotelRec(f["IdHotel"])?[1] != f["IdKota"] ? null : OfferA(f["IdHotel"], kinds, cin, m).FirstOrDefault(x => x[2] == f["IdKamar"] && x[4] == f["KodeSarapan"]);
            if (err == null && (r == null || f["InternalCode"] != "HDI-" + f["IdHotel"] || !f["RefFM"].StartsWith("DI"))) err = "Mohon Hubungi Customer Service...";
            total = r == null ? 0 : int.Parse(r[5]) * kinds.Length * malam;
            return err == null ? r : null;
        }

        [On("Alderix.Client.Tiket.HotelDI.GetPassport")]
        string HotelDiPassport(Fields f) => "SUKSES\\" + string.Join("\\", Hd("P").Select(p => p[1] + "|" + p[2]));

        [On("Alderix.Client.Tiket.HotelDI.GetAllCountryAllCity")]
        string HotelDiNegara(Fields f) => "SUKSES\\" + string.Join("\\", Hd("N").Select(n => n[1] + "|" + n[2] + "|" + string.Join("*", Hd("C").Where(c => c[1] == n[2]).Select(c => c[2] + "#" + c[3]))));

        // `SUKSES\RefFM\Token\ID#InternalCode#Logo#Name#Stars#Address#FromPrice#Facilities...`; FromPrice 0 = nothing free.
        [On("Alderix.Client.Tiket.HotelDI.GetHotel")]
        string HotelDiCari(Fields f)
        {
            var kinds = f["ListKamar"].Split('|');
            var err = CariA(f, kinds, out var cin, out var malam);
            if (err != null) return "GAGAL\\" + err;
            var hotels = Hd("H").Where(h => h[1] == f["IdKota"]).ToList();
            if (hotels.Count == 0) return "GAGAL\\Belum ada hotel di kota ini";
            return string.Join("\\", new[] { "SUKSES", "CR" + Next(), f["Token"] }.Concat(hotels.Select(h => string.Join("#", h[2], "HDI-" + h[2], Img(h[10]), h[3], h[4], h[5],
                OfferA(h[2], kinds, cin, malam).Select(r => int.Parse(r[5])).DefaultIfEmpty(0).Min(), h[12].Replace(",", ", ")))));
        }

        // `SUKSES\RefFM\Token\photo#photo\info\IdKamar*Name*Breakfast*Price*Kinds*TipeBooking#...`; the price is for all rooms and nights.
        [On("Alderix.Client.Tiket.HotelDI.GetRooms")]
        string HotelDiKamar(Fields f)
        {
            var kinds = f["ListKamar"].Split('|');
            var err = CariA(f, kinds, out var cin, out var malam);
            var h = HotelRec(f["IdHotel"]);
            if (err == null && (h?[1] != f["IdKota"] || !f["RefFM"].StartsWith("CR"))) err = "Hotel tidak ditemukan";
            if (err != null) return "GAGAL\\" + err;
            var rooms = OfferA(h[2], kinds, cin, malam).ToList();
            if (rooms.Count == 0) return "GAGAL\\Mohon Hubungi Customer Service...";
            return string.Join("\\", "SUKSES", "DI" + Next(), f["Token"], string.Join("#", h[11].Split(',').Select(Img)),
                h[13] + " Hotel bintang " + h[4] + ". Fasilitas: " + h[12].Replace(",", ", ") + ". Telepon " + h[6] + ".",
                string.Join("#", rooms.Select(r => string.Join("*", r[2], r[3], r[4], int.Parse(r[5]) * kinds.Length * malam, string.Join("+", kinds.Distinct()), "Instant"))));
        }

        // `SUKSES\RefFM\Token\Total\Cancellation\Package(True/False)\code|bed#...\code|request#...`
        [On("Alderix.Client.Tiket.HotelDI.GetPriceAndPolicy")]
        string HotelDiHarga(Fields f)
        {
            var r = KamarA(f, f["ListKamar"].Split('|'), out var err, out var total, out var cin, out var malam);
            if (r == null) return "GAGAL\\" + err;
            return string.Join("\\", "SUKSES", f["RefFM"], f["Token"], total, Batal(r, cin, total / malam), r[9], string.Join("#", Beds(r)), string.Join("#", Hd("Q").Select(q => q[1] + "|" + q[2])));
        }

        // DataTamu: per room `Kind|Email|Smoking|Note|Title*First*Last[&...]|code*request`, rooms joined by '#'. Saves the booking under RefFM.
        [On("Alderix.Client.Tiket.HotelDI.SaveBooking")]
        string HotelDiBooking(Fields f)
        {
            var rooms = f["DataTamu"].Split('#').Select(x => x.Split('|')).ToList();
            var r = KamarA(f, rooms.Select(x => x[0]).ToArray(), out var err, out var total, out var cin, out var malam);
            var a = TokenAgent(f["Token"]);
            if (r == null) return "GAGAL\\" + err;
            if (a != Find(f["KodeAgen"])) return "GAGAL\\Sesi bukan milik agen ini";
            if (f["TotalBayar"] != total.ToString()) return "GAGAL\\Harga berubah, silakan pilih kamar lagi";
            if (f["NamaPemesan"].Trim() == "" || f["NoHpPemesan"].Trim() == "") return "GAGAL\\Nama dan nomor HP pemesan wajib diisi";
            if (rooms.Any(x => x.Length != 6 || x[4].Split('*').Length < 3 || x[4].Split('*')[1].Trim() == "")) return "GAGAL\\Data tamu belum lengkap";
            if (rooms.Any(x => x[1] != "" && !Email(x[1]))) return "GAGAL\\Alamat email tamu tidak valid";
            if (Beds(r).Any() && !Beds(r).Contains(f["KamarTidur"])) return "GAGAL\\Pilih jenis tempat tidur";
            S.HotelBookings.RemoveAll(b => b.Flow == "A" && b.Ref == f["RefFM"] && b.Status == "Booked");
            S.HotelBookings.Add(new HotelBooking { Flow = "A", Ref = f["RefFM"], KodeAgen = a.KodeAgen, IdHotel = r[1], IdKamar = r[2], Hotel = HotelRec(r[1])[3], Kamar = r[3],
                CekIn = cin.ToString("yyyy-MM-dd"), CekOut = cin.AddDays(malam).ToString("yyyy-MM-dd"), Malam = malam, JmlKamar = rooms.Count, Total = total,
                Pemesan = Clean(f["NamaPemesan"]), NoHp = Clean(f["NoHpPemesan"]), Tamu = Clean(f["DataTamu"]), KamarTidur = Clean(f["KamarTidur"]) });
            return "SUKSES\\" + f["RefFM"] + "\\Pesanan tersimpan, silakan lakukan pembayaran";
        }

        // Recharges "HOTDI": Tujuan is the RefFM of the saved booking. `SUKSES\voucher\text` (history shows field 1 as the voucher's QR); refusals are one line.
        [Pay("HOTDI")]
        string PayHotelA(Agent a, Fields f)
        {
            var b = S.HotelBookings.LastOrDefault(x => x.Flow == "A" && x.Ref == f["Tujuan"] && x.KodeAgen == a.KodeAgen);
            var err = b == null ? "Pesanan hotel tidak ditemukan" : b.Status == "Paid" ? "Pesanan hotel sudah dibayar" : f["TotalHargaTiket"] != b.Total + "" ? "Nominal pembayaran tidak sesuai"
                : Habis(b) ?? Charge(a, b.Total, "Hotel " + b.Hotel, f["TrxId"]);
            return err ?? "SUKSES\\" + Lunas(a, b, f["TrxId"]) + "\\Booking " + b.Hotel + " lunas, saldo Rp " + a.Saldo;
        }

        // Recharges "htl": Tujuan is the destination Order.Confirmation gave. `SUKSES\Voucher: code\TrxId\Tujuan` (the app keeps the ticket under field 3).
        [Pay("htl")]
        string PayHotelB(Agent a, Fields f)
        {
            var o = S.Orders.FirstOrDefault(x => x.PayTo != "" && x.PayTo == f["Tujuan"] && x.KodeTiket == "1");
            var b = S.HotelBookings.FirstOrDefault(x => x.Flow == "B" && x.Ref == o?.Id);
            var err = b?.Status == "Booked" ? Habis(b) : null;
            o = err == null ? PayOrder(a, "1", f, out err) : null;
            return o == null ? err : string.Join("\\", "SUKSES", "Voucher: " + Lunas(a, b, o.TrxId), o.TrxId, o.PayTo);
        }

        string Habis(HotelBooking b) => Sisa(Rooms(b.IdHotel).First(x => x[2] == b.IdKamar), D(b.CekIn), D(b.CekOut)) < b.JmlKamar ? "Maaf, kamar sudah habis terjual" : null;

        // Marks the booking paid (its rooms now held) and gives its voucher code.
        string Lunas(Agent a, HotelBooking b, string trxId)
        {
            b.Status = "Paid";
            b.TrxId = trxId;
            b.Voucher = "HV" + Random("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 8);
            Notify(a, "Hotel " + b.Hotel + " " + b.CekIn + " voucher " + b.Voucher + "#" + trxId + "##Sukses", trxId);
            return b.Voucher;
        }

        // ---- Flow B: the search travels inside UrlBisnis; photos and order URLs point at this server.
        string HotelUrl(string path) => "http://127.0.0.1:" + Port + "/hotel/" + path;

        // GET /hotel/img/NAME.png: the data file's image.
        void HotelImage(HttpListenerContext c)
        {
            var i = Hd("I").FirstOrDefault(x => c.Request.Url.AbsolutePath == "/hotel/img/" + x[1] + ".png");
            var b = i == null ? new byte[0] : Convert.FromBase64String(i[2]);
            c.Response.StatusCode = i == null ? 404 : 200;
            c.Response.ContentType = "image/png";
            c.Response.OutputStream.Write(b, 0, b.Length);
            c.Response.Close();
        }

        static Fields Query(string url)
        {
            var q = new Fields();
            foreach (var kv in url.Substring(url.IndexOf('?') + 1).Split('&').Select(p => p.Split('=')).Where(kv => kv.Length == 2)) q[kv[0]] = kv[1];
            return q;
        }

        static string CariB(string cekIn, string malam, string kamar, string tamu, out DateTime cin, out int n, out int k, out int t)
        {
            int.TryParse(malam, out n); int.TryParse(kamar, out k); int.TryParse(tamu, out t);
            var i = Tgl(cekIn, "dd-MM-yyyy");
            cin = i ?? default;
            return k < 1 || k > 8 || t < k || n < 1 ? "Jumlah tamu, kamar atau malam tidak valid" : Stay(i, i?.AddDays(n));
        }

        // Room types with k rooms free that sleep t guests (2 a room when sold as Twin or Double).
        IEnumerable<string[]> OfferB(string idHotel, int k, int t, DateTime cin, int n) =>
            Rooms(idHotel).Where(r => (r[6].Contains("Twin") || r[6].Contains("Double") ? 2 : 1) * k >= t && Sisa(r, cin, cin.AddDays(n)) >= k);

        int HargaB(string[] r) => int.Parse(r[5]) * (100 - int.Parse(HotelRec(r[1])[9])) / 100;
        string Pesan(string h, string r, DateTime cin, int n, int k, int t) => HotelUrl("pesan?h=" + h + "&r=" + r + "&in=" + cin.ToString("dd-MM-yyyy") + "&n=" + n + "&k=" + k + "&t=" + t);
        string Regional(string[] h) { var c = Hd("C").First(x => x[3] == h[1]); return c[2] + ", " + Hd("N").First(x => x[2] == c[1])[1]; }
        // The app reads coordinates with Convert.ToDouble in the phone's culture (id-ID, decimal comma).
        static string Koordinat(string s) => s.Replace('.', ',');

        [On("Alderix.Client.Ticket.Hotel.Destination")]
        string HotelTujuan(Fields f)
        {
            var q = f["Destinasi"].Trim();
            if (TokenAgent(f["Token"]) == null || q.Length < 2) return "";
            return string.Join("|", Hd("C").Select(c => c[2]).Concat(HotelsB.Select(h => h[3])).Where(x => x.IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        // A city's hotels (or one hotel by name): `SUKSES\Token\RefFM\Name|Stars|Region|Promo|OldPrice|Price|Photo URL|UrlBisnis...`, prices a room a night.
        [On("Alderix.Client.Ticket.Hotel.Find")]
        string HotelFind(Fields f)
        {
            if (TokenAgent(f["Token"]) == null) return "GAGAL\\Sesi habis, silakan ulangi";
            var err = CariB(f["TglCekInddMMyyyy"], f["LamaMenginap"], f["JumlahKamar"], f["TotalTamu"], out var cin, out var n, out var k, out var t);
            if (err != null) return "GAGAL\\" + err;
            var q = f["Destinasi"].Trim();
            var city = Hd("C").FirstOrDefault(c => c[2].Equals(q, StringComparison.OrdinalIgnoreCase));
            var hotels = HotelsB.Where(h => city != null ? h[1] == city[3] : h[3].Equals(q, StringComparison.OrdinalIgnoreCase)).ToList();
            if (hotels.Count == 0) return "GAGAL\\Kota atau hotel tidak ditemukan";
            var rows = hotels.Select(h => (h, r: OfferB(h[2], k, t, cin, n).OrderBy(r => int.Parse(r[5])).FirstOrDefault())).Where(x => x.r != null)
                .Select(x => string.Join("|", x.h[3], x.h[4], Regional(x.h), x.h[9] == "0" ? "" : "Hemat " + x.h[9] + "%", x.h[9] == "0" ? "" : x.r[5], HargaB(x.r),
                    HotelUrl("img/" + x.h[10] + ".png"), Pesan(x.h[2], "", cin, n, k, t))).ToList();
            if (rows.Count == 0) return "GAGAL\\Kamar tidak tersedia untuk tanggal dan jumlah tamu ini";
            return string.Join("\\", new[] { "SUKSES", f["Token"], "HB" + Next() }.Concat(rows));
        }

        // The hotel in UrlBisnis: 15 header parts (see hotel.md B3), then `ID|Name|Free|Image|Description|Breakfast 0/1|Photos|Facilities|OldPrice|Price|UrlBisnis|Promo` per room type.
        [On("Alderix.Client.Ticket.Hotel.Room")]
        string HotelRoom(Fields f)
        {
            var q = Query(f["UrlBisnis"]);
            var h = HotelRec(q["h"]);
            DateTime cin = default; int n = 0, k = 0, t = 0;
            var err = TokenAgent(f["Token"]) == null ? "Sesi habis, silakan ulangi" : h == null ? "Hotel tidak ditemukan" : CariB(q["in"], q["n"], q["k"], q["t"], out cin, out n, out k, out t);
            var rooms = err != null ? null : OfferB(h[2], k, t, cin, n).ToList();
            if (err != null || rooms.Count == 0) return "GAGAL\\" + (err ?? "Kamar tidak tersedia");
            var foto = h[11].Split(',').Select(p => HotelUrl("img/" + p + ".png")).ToList();
            var promo = h[9] == "0" ? "" : "<b>Hemat " + h[9] + "%</b>\r\nHarga sudah dipotong " + h[9] + "% untuk " + n + " malam";
            return string.Join("\\", new[] { "SUKSES", f["Token"], f["RefFM"], h[3], h[5], foto[0], foto[0], h[4], h[13], Koordinat(h[8]), Koordinat(h[7]),
                "Check-in mulai 14:00#Check-out sebelum 12:00#Telepon " + h[6], string.Join("#", foto), h[12].Replace(',', '#'),
                string.Join("#", rooms.Select(r => r[3] + "|Sarapan: " + r[4] + "|" + Batal(r, cin, HargaB(r) * k))) }
                .Concat(rooms.Select((r, i) => string.Join("|", r[2], r[3], Sisa(r, cin, cin.AddDays(n)), foto[i % foto.Count],
                    r[3] + ", " + string.Join(" atau ", Beds(r).Select(b => b.Split('|')[1])) + ", " + r[4], r[4] == "Room Only" ? "0" : "1", string.Join("#", foto),
                    string.Join("#", Beds(r).Select(b => b.Split('|')[1]).Concat(new[] { r[4], "Wi-Fi" })), h[9] == "0" ? "0" : r[5], HargaB(r), Pesan(h[2], r[2], cin, n, k, t), promo))));
        }

        // Order.Add with KodeTiket 1 (Order.cs confirms, deletes and pays it): `SUKSES\Token\RefFM\Id|Detail|Hotel|Room|In|Out|Nights|Rooms|TotalBayar|UrlCekOut|UrlDelete|PerNight|Total|Tax|Fee`.
        [On("Order.Add#1")]
        string HotelOrderAdd(Fields f)
        {
            var a = TokenAgent(f["Token"]);
            var q = Query(f["UrlBisnis"]);
            var r = Rooms(q["h"]).FirstOrDefault(x => x[2] == q["r"]);
            DateTime cin = default; int n = 0, k = 0, t = 0;
            var err = a == null ? "Sesi habis" : r == null ? "Kamar tidak ditemukan" : CariB(q["in"], q["n"], q["k"], q["t"], out cin, out n, out k, out t);
            if (err != null || !OfferB(r[1], k, t, cin, n).Contains(r)) return "GAGAL\\" + (err ?? "Kamar habis");
            int harga = HargaB(r), total = harga * k * n, pajak = total / 10, biaya = HotelRec(r[1])[9] == "0" ? 5000 : 0;
            var b = new HotelBooking { Flow = "B", KodeAgen = a.KodeAgen, IdHotel = r[1], IdKamar = r[2], Hotel = HotelRec(r[1])[3], Kamar = r[3],
                CekIn = cin.ToString("yyyy-MM-dd"), CekOut = cin.AddDays(n).ToString("yyyy-MM-dd"), Malam = n, JmlKamar = k, Total = total + pajak + biaya };
            var o = NewOrder(a, "1", f["RefFM"], "Hotel " + b.Hotel + " " + b.CekIn, b.Total);
            S.HotelBookings.Add(b);
            b.Ref = o.Id;
            return string.Join("\\", "SUKSES", f["Token"], f["RefFM"], string.Join("|", o.Id, o.Items[0].Id, b.Hotel, b.Kamar, cin.ToString("dd-MM-yyyy"), cin.AddDays(n).ToString("dd-MM-yyyy"),
                n, k, b.Total, o.UrlCekOut, o.Items[0].UrlDelete, harga, total, pajak, biaya));
        }

        // The voucher mail of a paid flow B order: printed.
        [On("Alderix.Client.Ticket.Hotel.SendVoucherHotel")]
        string HotelVoucher(Fields f)
        {
            var b = S.HotelBookings.FirstOrDefault(x => x.Flow == "B" && x.Ref == f["OrderId"] && x.Status == "Paid");
            if (b == null) return "GAGAL\\Pesanan belum dibayar";
            if (!Email(f["Email"])) return "GAGAL\\Alamat email tidak valid";
            return "SUKSES\\" + Say("voucher hotel " + b.Voucher + " (order " + b.Ref + ", " + b.Hotel + ", " + b.Kamar + ", " + b.JmlKamar + " kamar, " + b.CekIn + " s/d " + b.CekOut
                + ", atas nama " + f["NamaPemesan"] + ", Rp " + f["TotalBayar"] + ") dikirim ke " + f["Email"]);
        }
    }
}

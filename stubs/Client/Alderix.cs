// Stand-in for the client library's Alderix.Client.* request classes.
using Jos.Client;

namespace Alderix.Client.Ticket
{
    public partial class Login : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } public string KodeTiket { get; set; } }
}

namespace Alderix.Client.Ticket.Order
{
    public partial class Add : Transaction { public string Token { get; set; } public string RefFM { get; set; } public string UrlBisnis { get; set; } public int KodeTiket { get; set; } }
    public partial class Confirmation : Transaction { public string KodeAgen { get; set; } public string Token { get; set; } public string RefFM { get; set; } public string UrlCekOut { get; set; } public string OrderId { get; set; } public string IdDetailOrder { get; set; } public int GrandTotal { get; set; } public string Title { get; set; } public string FirstNamePemesan { get; set; } public string LastNamePemesan { get; set; } public string EmailPemesan { get; set; } public string NoHpPemesan { get; set; } public int KodeTiket { get; set; } }
    public partial class Delete : Transaction { public string Token { get; set; } public string RefFM { get; set; } public string UrlDelete { get; set; } }
}

namespace Alderix.Client.Ticket.KAI
{
    public partial class Stasiun : Transaction { }
    public partial class Jadwal : Transaction { public string Token { get; set; } public string TglBerangkatYYYYMMDD { get; set; } public string KodeAwal { get; set; } public string KodeTujuan { get; set; } public int TotalPenumpangDewasa { get; set; } public int TotalPenumpangBayi { get; set; } }
    public partial class Booking : Transaction { public string KodeAgen { get; set; } public string Token { get; set; } public string TrxId { get; set; } public string TglBerangkatYYYYMMDD { get; set; } public string KodeAwal { get; set; } public string KodeTujuan { get; set; } public int TotalPenumpangDewasa { get; set; } public int TotalPenumpangBayi { get; set; } public string NamaPemesan { get; set; } public string NoHpPemesan { get; set; } public string NoKA { get; set; } public string Kelas { get; set; } public string SubKelas { get; set; } public string Penumpang { get; set; } }
    public partial class PilihKursi : Transaction { public string Token { get; set; } public string TrxId { get; set; } public string TglBerangkatYYYYMMDD { get; set; } public string KodeAwal { get; set; } public string KodeTujuan { get; set; } public int TotalPenumpangDewasa { get; set; } public int TotalPenumpangBayi { get; set; } public string NoKA { get; set; } public string SubKelas { get; set; } public string KodeBooking { get; set; } public string TglBookingYYYYMMDD { get; set; } }
    public partial class AmbilKursi : Transaction { public string Token { get; set; } public string TrxId { get; set; } public string KodeBooking { get; set; } public string TglBookingYYYYMMDD { get; set; } public string Penumpang { get; set; } }
}

namespace Alderix.Client.Ticket.Pesawat
{
    public partial class Bandara : Transaction { }
    public partial class Jadwal : Transaction { public string Token { get; set; } public string TglBerangkatddMMyyy { get; set; } public string TglPulangddMMyyyy { get; set; } public string KodeAwal { get; set; } public string KodeTujuan { get; set; } public int Dewasa { get; set; } public int Anak { get; set; } public int Bayi { get; set; } public int TipePerjalanan { get; set; } }
    public partial class Penerbangan : Transaction { public string Token { get; set; } public string TglBerangkatddMMyyy { get; set; } public string TglPulangddMMyyyy { get; set; } public string IdPenerbanganPergi { get; set; } public string IdPenerbanganPulang { get; set; } public int TipePerjalanan { get; set; } }
    public partial class SendVoucherPesawat : Transaction { public string Token { get; set; } public string Dewasa { get; set; } public int Anak { get; set; } public int Bayi { get; set; } public int TipePerjalanan { get; set; } public string Email { get; set; } public string OrderId { get; set; } public string OrderIdDetailPergi { get; set; } public string OrderIdDetailPulang { get; set; } public string TglIssued { get; set; } public string NamaPemesan { get; set; } public string NoHpPemesan { get; set; } public string KodeAsal { get; set; } public string KodeTujuan { get; set; } public string TglPergi { get; set; } public string TglPulang { get; set; } public string IdPenerbanganPergi { get; set; } public string IdPenerbanganPulang { get; set; } public string DataPenumpang { get; set; } public string Promo { get; set; } public int Diskon { get; set; } public int SubTotal { get; set; } public int Pajak { get; set; } public int BiayaLayanan { get; set; } public int TotalBayar { get; set; } }
}

namespace Alderix.Client.Ticket.Hotel
{
    public partial class Destination : Transaction { public string Token { get; set; } public string Destinasi { get; set; } }
    public partial class Find : Transaction { public string Token { get; set; } public string Destinasi { get; set; } public string TglCekInddMMyyyy { get; set; } public string TglCekOutddMMyyyy { get; set; } public int LamaMenginap { get; set; } public int JumlahKamar { get; set; } public int TotalTamu { get; set; } }
    public partial class Room : Transaction { public string Token { get; set; } public string RefFM { get; set; } public string UrlBisnis { get; set; } }
    public partial class SendVoucherHotel : Transaction { public string Email { get; set; } public string OrderId { get; set; } public string OrderIdDetail { get; set; } public string TglIssued { get; set; } public string NamaPemesan { get; set; } public string NoHpPemesan { get; set; } public string NamaHotel { get; set; } public string AlamatHotel { get; set; } public string NamaKamar { get; set; } public int TotalTamu { get; set; } public int TotalKamar { get; set; } public int TotalHari { get; set; } public string CheckIn { get; set; } public string CheckOut { get; set; } public string Promo { get; set; } public int Sarapan { get; set; } public int HargaPerMalam { get; set; } public int TotalHarga { get; set; } public int Pajak { get; set; } public int Biaya { get; set; } public int TotalBayar { get; set; } }
}

namespace Alderix.Client.Tiket.HotelDI
{
    public partial class GetPassport : Transaction { }
    public partial class GetAllCountryAllCity : Transaction { }
    public partial class GetHotel : Transaction { public string Token { get; set; } public string IdNegara { get; set; } public string IdKota { get; set; } public string IdPassport { get; set; } public string TglCekInYYYYMMDD { get; set; } public string TglCekOutYYYYMMDD { get; set; } public string JumlahKamar { get; set; } public string ListKamar { get; set; } }
    public partial class GetRooms : GetHotel { public string IdHotel { get; set; } public string RefFM { get; set; } }
    public partial class GetPriceAndPolicy : GetRooms { public string IdKamar { get; set; } public string InternalCode { get; set; } public string KodeSarapan { get; set; } }
    public partial class SaveBooking : Transaction { public string KodeAgen { get; set; } public string Token { get; set; } public string RefFM { get; set; } public string IdNegara { get; set; } public string IdKota { get; set; } public string IdPassport { get; set; } public string TglCekInYYYYMMDD { get; set; } public string TglCekOutYYYYMMDD { get; set; } public string JumlahKamar { get; set; } public string DataTamu { get; set; } public string IdHotel { get; set; } public string IdKamar { get; set; } public string InternalCode { get; set; } public string KodeSarapan { get; set; } public string TipeBooking { get; set; } public string NamaPemesan { get; set; } public string NoHpPemesan { get; set; } public string TotalBayar { get; set; } public string KamarTidur { get; set; } }
}

namespace Alderix.Client.Trx.Postpaid
{
    public abstract partial class Tagihan : Transaction { public string KodeAgen { get; set; } public string Tujuan { get; set; } public string Pin { get; set; } public int JenisTransaksi { get; set; } public int JumlahBayar { get; set; } public string DeviceId { get; set; } public string Key { get; set; } public string KodeProduk { get; set; } }
    public partial class HpPaska : Tagihan { }
    public partial class TVBerlangganan : Tagihan { }
    public partial class TelkomGroup : Tagihan { }
    public partial class PLN : Tagihan { }
    public partial class Multifinance : Tagihan { }
    public partial class PDAM : Tagihan { }
    public partial class BpjsKes : Tagihan { }
}

namespace Alderix.Client.AppAlderix.NQ
{
    public partial class Login : Transaction { public string DeviceId { get; set; } public string Keys { get; set; } public string NoHp { get; set; } }
    public partial class Registrasi : Transaction { public string DeviceId { get; set; } public string Keys { get; set; } public string NoHp { get; set; } public string DKM { get; set; } public string Nama { get; set; } public string NoKTP { get; set; } public string Alamat { get; set; } public string Email { get; set; } public string Kontak { get; set; } public string JenisQurban { get; set; } public string Tahun { get; set; } public string Bobot { get; set; } public string CaraBayar { get; set; } public string MetodePembayaran { get; set; } public string AlamatKirim { get; set; } }
}

// Stand-in for the client library's Jos.Client.* request classes.
namespace Jos.Client.Agen
{
    public partial class Login : Transaction { public string NoHp { get; set; } public string Pin { get; set; } public string DeviceId { get; set; } public string Key { get; set; } public bool IsAutoLogin { get; set; } public bool IsLoginWeb { get; set; } }
    public partial class SaldoAgen : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } }
    public partial class DataDownline : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } }
    public partial class RegistrasiDownline : Transaction { public string Nama { get; set; } public string Alamat { get; set; } public string NoHp { get; set; } public string PinUpline { get; set; } public string KodeUpline { get; set; } public int JumlahMarkup { get; set; } }
    public partial class MarkupDownline : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } public string KodeDownline { get; set; } public int NominalMarkup { get; set; } }
    public partial class TransferDeposit : Transaction { public string KodeAgen { get; set; } public string KodeDownline { get; set; } public int Nominal { get; set; } public string Pin { get; set; } public string DeviceId { get; set; } public string Key { get; set; } }
    public partial class GantiPin : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } public string PinBaru { get; set; } public string DeviceId { get; set; } public string Key { get; set; } }
    public partial class MutasiSaldo : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } public string TglTrxYYYYMMDD { get; set; } }
    public partial class MutasiKomisi : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } public string TglTrxYYYYMMDD { get; set; } }
    public partial class MutasiPoin : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } public string TglTrxYYYYMMDD { get; set; } }
    public partial class HadiahPoin : Transaction { }
    public partial class TukarKomisi : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } public int Nominal { get; set; } public string DeviceId { get; set; } public string Key { get; set; } }
    public partial class TukarPoin : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } public string KodeHadiah { get; set; } public string DeviceId { get; set; } public string Key { get; set; } }
    public partial class Profile : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } public string NoHpTujuanProfile { get; set; } public string DeviceId { get; set; } public string Keys { get; set; } }
    public partial class TiketDeposit : Transaction { public string KodeAgen { get; set; } public int Nominal { get; set; } public string Pin { get; set; } public string DeviceId { get; set; } public string Key { get; set; } }
    public partial class TiketDepositCekStatus : Transaction { public int IdInbox { get; set; } }
}

namespace Jos.Client.Agen.DataTrx
{
    public partial class Save : Transaction { public string NoHp { get; set; } public string Tgl { get; set; } public string Tipe { get; set; } public string TglTrx { get; set; } public string Produk { get; set; } public string Tujuan { get; set; } public string IdOrder { get; set; } public int TotalBayar { get; set; } public string Status { get; set; } public string PesanTampilan { get; set; } public string Pesan { get; set; } public string TrxId { get; set; } }
    public partial class Read : Transaction { public string NoHp { get; set; } public string TglYYYYMMDD { get; set; } }
    public partial class Edit : Transaction { public string Id { get; set; } public string Tujuan { get; set; } public string StatusTrx { get; set; } public string Pesan { get; set; } public string PesanTampilan { get; set; } public string TrxId { get; set; } }
    public partial class Delete : Transaction { public string Id { get; set; } }
}

namespace Jos.Client.Product
{
    public partial class Prepaid : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } public int IsLogin { get; set; } public int IsMyJos { get; set; } }
    public partial class PDAM : Transaction { }
}

namespace Jos.Client.Trx
{
    public partial class CekStatus : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } public string TrxId { get; set; } public string Tujuan { get; set; } public string KodeProduk { get; set; } }
}

namespace Jos.Client.Trx.Prepaid
{
    public partial class Recharges : Transaction { public string KodeAgen { get; set; } public string KodeProduk { get; set; } public string Tujuan { get; set; } public string Pin { get; set; } public int TotalHargaTiket { get; set; } public string DeviceId { get; set; } public string Key { get; set; } public string TrxId { get; set; } }
}

namespace Jos.Client.AppJos
{
    public partial class OtpRequest : Transaction { public string NoHp { get; set; } }
    public partial class OtpAktivasi : Transaction { public string NoHp { get; set; } public string KodeOtp { get; set; } public string DeviceId { get; set; } }
    public partial class KontakSupport : Transaction { }
    public partial class PesanNotifikasi : Transaction { public string KodeAgen { get; set; } }
}

namespace Jos.Client.AppJos.Komunitas.Registrasi
{
    public partial class Anggota : Transaction { public string Nama { get; set; } public string Alamat { get; set; } public string NoHp { get; set; } public string Pin { get; set; } public string DeviceId { get; set; } public string Keys { get; set; } public string KodeRefferal { get; set; } }
}

namespace Jos.Client.AppJos.DKM
{
    public partial class GetData : Transaction { }
    public partial class RegistrasiAgen : Transaction { public string Nama { get; set; } public string Alamat { get; set; } public string NoHp { get; set; } public string Pin { get; set; } public string KodeDKMEndorse { get; set; } public string DeviceId { get; set; } public string Keys { get; set; } public int IsDKM { get; set; } }
    public partial class Sedekah : Transaction { public string KodeAgen { get; set; } public string Pin { get; set; } public string KodeDKM { get; set; } public int Nominal { get; set; } public string DeviceId { get; set; } public string Key { get; set; } }
}

namespace Jos.Client.AppJos.WebReport
{
    public partial class LoginAndroidQRCode : Transaction { public string Barcode { get; set; } public string NoHp { get; set; } public string Pin { get; set; } }
    public partial class ExitAllDevice : Transaction { public string NoHp { get; set; } }
}

namespace Jos.Client.AppJos.VirtualAccount
{
    public partial class Trx : Transaction { public string KodeAgen { get; set; } public string KodeBank { get; set; } public int Nominal { get; set; } }
    public partial class CekStatus : Transaction { public string KodeAgen { get; set; } public string KodeBank { get; set; } public string NoVa { get; set; } public string Nominal { get; set; } }
    public partial class Cancel : Transaction { public string NoVa { get; set; } public int Nominal { get; set; } }
}

namespace Jos.Client.AppJos.Transfer
{
    public partial class Trx : Transaction { public string KodeAgen { get; set; } public string KodeBank { get; set; } public int Nominal { get; set; } }
    public partial class CekStatus : Transaction { public string Id { get; set; } }
    public partial class Cancel : Transaction { public string Id { get; set; } }
}

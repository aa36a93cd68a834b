// Stand-in for the server's mosque (DKM) services: mosque list, donations, DKM and jamaah registration, qurban registration.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreTix.Server
{
    public partial class State
    {
        public List<Masjid> Masjid = new List<Masjid>();
        public List<string> DkmCodes = new List<string>();
        public List<Qurban> Qurban = new List<Qurban>();
    }

    // The mosque an agent manages (a DKM agent) or belongs to (a jamaah).
    public partial class Agent { public string KodeDkm = ""; }

    // KodeAgen: the DKM agent that registered it ("" for the shipped list); Terima: donations received.
    public partial class Masjid { public string Kode, Nama, Alamat, KodeAgen = ""; public long Terima; }

    public partial class Qurban { public int Id; public string NoHp, Tgl, Dkm, Nama, NoKTP, Alamat, Email, Kontak, Jenis, Tahun, Bobot, CaraBayar, Metode, AlamatKirim; }

    public partial class TransactionServer
    {
        void SeedDkm() => S.Masjid.AddRange(DepositRows("dkm.txt").Select(l => l.Split('|')).Select(p => new Masjid { Kode = p[0], Nama = p[1], Alamat = p[2] }));

        [On("Jos.Client.AppJos.DKM.GetData")]
        string DkmGetData(Fields f) => string.Join("\\", S.Masjid.Select(m => m.Kode + "|" + m.Nama + "|" + m.Alamat));

        // Success replies contain "Alhamdullilah", refusals never do.
        [On("Jos.Client.AppJos.DKM.Sedekah")]
        string Sedekah(Fields f)
        {
            var a = SignedAgent(f, out var err);
            if (a == null) return err;
            var m = S.Masjid.FirstOrDefault(x => x.Kode == f["KodeDKM"].Trim());
            if (m == null) return "DKM tidak ditemukan";
            int n = int.Parse(f["Nominal"]);
            err = Charge(a, n, "Sedekah " + m.Nama, Next().ToString());
            if (err != null) return err;
            m.Terima += n;
            return "Alhamdullilah, sedekah " + Rupiah(n) + " untuk " + m.Nama + " telah diterima. Jazakallahu khairan. Saldo anda " + Rupiah(a.Saldo);
        }

        // The activated number on this device, or null.
        Agent DeviceAgent(Fields f)
        {
            var a = ByHp(f["NoHp"]);
            return a != null && a.Key != "" && a.Key == f["Keys"] ? a : null;
        }

        // IsDKM 0: a new mosque (needs a security code from `dkmcode`) managed by this number; 1: a jamaah of mosque KodeDKMEndorse.
        // An unregistered number becomes an agent with the PIN; a registered one must give its PIN.
        [On("Jos.Client.AppJos.DKM.RegistrasiAgen")]
        string DkmRegistrasi(Fields f)
        {
            var a = DeviceAgent(f);
            if (a == null) return "GAGAL\\Nomor belum diaktivasi di perangkat ini";
            string nama = Clean(f["Nama"].Trim()), kode = f["KodeDKMEndorse"].Trim();
            if (nama == "" || f["Pin"].Trim() == "") return "GAGAL\\Nama dan PIN wajib diisi";
            if (a.KodeAgen != "" && a.Pin != f["Pin"]) return "GAGAL\\PIN salah";
            bool dkm = f["IsDKM"] == "0";
            var m = dkm ? new Masjid { Nama = nama, Alamat = Clean(f["Alamat"].Trim()) } : S.Masjid.FirstOrDefault(x => x.Kode == kode);
            if (m == null) return "GAGAL\\Silakan pilih DKM Masjid";
            if (dkm && !S.DkmCodes.Remove(kode)) return "GAGAL\\Security code salah, hubungi CS";
            if (a.KodeAgen == "")
            {
                a.KodeAgen = "AG" + Next().ToString("D5");
                a.Nama = nama;
                a.Alamat = Clean(f["Alamat"].Trim());
                a.Pin = f["Pin"];
                a.Referal = dkm ? "" : m.KodeAgen;
                a.Tgl = DateTime.Now.Ticks;
            }
            a.KodeDkm = m.Kode ?? (m.Kode = "DKM" + Next().ToString("D3"));
            if (!dkm) return "Registrasi jamaah " + a.Nama + " di " + m.Nama + " berhasil, kode agen " + a.KodeAgen;
            m.KodeAgen = a.KodeAgen;
            S.Masjid.Add(m);
            return "Registrasi " + m.Nama + " berhasil, kode DKM " + m.Kode + ", kode agen " + a.KodeAgen;
        }

        [On("Alderix.Client.AppAlderix.NQ.Login")]
        string QurbanLogin(Fields f)
        {
            var a = DeviceAgent(f);
            if (a == null) return "GAGAL\\Unautorized";
            var m = S.Masjid.FirstOrDefault(x => x.Kode == a.KodeDkm);
            if (a.KodeAgen == "" || m == null) return "GAGAL\\Nomor anda belum terdaftar di DKM, silakan daftar sebagai jamaah DKM";
            return "SUKSES\\" + m.Nama + "\\" + a.NoHp + "\\" + a.Nama;
        }

        [On("Alderix.Client.AppAlderix.NQ.Registrasi")]
        string QurbanRegistrasi(Fields f)
        {
            var a = DeviceAgent(f);
            if (a == null) return "GAGAL\\Unautorized";
            if (f["Nama"].Trim() == "" || f["NoKTP"].Trim() == "" || f["AlamatKirim"].Trim() == "") return "GAGAL\\Nama, No. KTP dan alamat kirim wajib diisi";
            var q = new Qurban { Id = Next(), NoHp = a.NoHp, Tgl = Now("yyyy-MM-dd HH:mm"), Dkm = f["DKM"], Nama = f["Nama"], NoKTP = f["NoKTP"], Alamat = f["Alamat"], Email = f["Email"], Kontak = f["Kontak"],
                Jenis = f["JenisQurban"], Tahun = f["Tahun"], Bobot = f["Bobot"], CaraBayar = f["CaraBayar"], Metode = f["MetodePembayaran"], AlamatKirim = f["AlamatKirim"] };
            S.Qurban.Add(q);
            Say("qurban: QRB" + q.Id + " " + q.Nama + " (" + q.Dkm + ") " + q.Jenis + ", " + q.Bobot + ", " + q.CaraBayar + ", " + q.Metode);
            return "SUKSES\\Pendaftaran qurban " + q.Nama + " berhasil, nomor pendaftaran QRB" + q.Id;
        }

        // A one-time security code for a DKM registration (what CS would hand out).
        [On("dkmcode")]
        string DkmCode(string[] a)
        {
            var c = Random("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 6);
            S.DkmCodes.Add(c);
            return "DKM security code " + c;
        }

        [On("dkm")]
        string DkmList(string[] a) => string.Join(Environment.NewLine, S.Masjid.Select(m => m.Kode + " " + m.Nama + " sedekah " + m.Terima + (m.KodeAgen != "" ? " agen " + m.KodeAgen : "")));
    }
}

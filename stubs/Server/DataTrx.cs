// Stand-in for the server's store of the app's transaction records (DataTrx.Save/Read/Edit/Delete).
using System.Linq;

namespace RenreTix.Server
{
    public partial class TransactionServer
    {
        static string Or(string value, string old) => value != "" ? value : old;

        [On("Jos.Client.Agen.DataTrx.Save")]
        string TrxSave(Fields f)
        {
            if (Find(f["NoHp"]) == null) return "GAGAL\\Agen tidak terdaftar";
            var t = new Trx { Id = Next(), NoHp = f["NoHp"], Tgl = f["Tgl"], Tipe = f["Tipe"], TglTrx = f["TglTrx"], Produk = f["Produk"], Tujuan = f["Tujuan"], IdOrder = f["IdOrder"],
                TotalBayar = f["TotalBayar"], Status = f["Status"], Pesan = f["Pesan"], PesanTampilan = f["PesanTampilan"], TrxId = f["TrxId"] };
            S.Trx.Add(t);
            return "SUKSES\\" + t.Id;
        }

        // The agent's records of one day, separated by '?', 13 fields each; "<" means none.
        [On("Jos.Client.Agen.DataTrx.Read")]
        string TrxRead(Fields f)
        {
            var rows = S.Trx.Where(t => t.NoHp == f["NoHp"] && t.Tgl == f["TglYYYYMMDD"]).Select(t => string.Join("|", new[] { t.Id.ToString(), t.NoHp, t.Tgl, t.Tipe,
                t.TglTrx, t.Produk, t.Tujuan, t.IdOrder, t.TotalBayar, t.Status, t.Pesan, t.PesanTampilan, t.TrxId }.Select(x => (x ?? "").Replace('|', '/').Replace('?', ' ')))).ToList();
            return rows.Count == 0 ? "<kosong" : string.Join("?", rows);
        }

        // Empty fields keep their old value.
        [On("Jos.Client.Agen.DataTrx.Edit")]
        string TrxEdit(Fields f)
        {
            var t = S.Trx.FirstOrDefault(x => x.Id.ToString() == f["Id"].Trim());
            if (t == null) return "GAGAL\\Data tidak ditemukan";
            t.Tujuan = Or(f["Tujuan"], t.Tujuan);
            t.Status = Or(f["StatusTrx"], t.Status);
            t.Pesan = Or(f["Pesan"], t.Pesan);
            t.PesanTampilan = Or(f["PesanTampilan"], t.PesanTampilan);
            t.TrxId = Or(f["TrxId"], t.TrxId);
            return "SUKSES\\" + t.Id;
        }

        [On("Jos.Client.Agen.DataTrx.Delete")]
        string TrxDelete(Fields f) => S.Trx.RemoveAll(x => x.Id.ToString() == f["Id"].Trim()) > 0 ? "SUKSES\\" + f["Id"].Trim() : "GAGAL\\Data tidak ditemukan";
    }
}

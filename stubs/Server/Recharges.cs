// Stand-in for the server's one payment entry (Jos.Client.Trx.Prepaid.Recharges): prepaid products and [Pay] codes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RenreTix.Server
{
    // Marks `string X(Agent a, Fields f)`: Recharges calls it, after checking PIN and key, when KodeProduk is Code.
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class PayAttribute : Attribute { public string Code; public PayAttribute(string code) { Code = code; } }

    public partial class State { public List<Bayar> Bayar = new List<Bayar>(); }

    // One debit by Charge: Status Sukses, Pending or Gagal; Reply is what a status check answers once it succeeds.
    public partial class Bayar { public string TrxId, KodeAgen, Ket, Tagihan = "", Status = "Sukses", Reply = ""; public long Jumlah; }

    public partial class TransactionServer
    {
        Dictionary<string, Func<Agent, Fields, string>> pays;

        [On("Jos.Client.Trx.Prepaid.Recharges")]
        string Recharges(Fields f)
        {
            if (pays == null)
            {
                var d = new Dictionary<string, Func<Agent, Fields, string>>(StringComparer.OrdinalIgnoreCase);
                foreach (var m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    foreach (PayAttribute p in m.GetCustomAttributes(typeof(PayAttribute), false))
                        d.Add(p.Code, (Func<Agent, Fields, string>)Delegate.CreateDelegate(typeof(Func<Agent, Fields, string>), this, m));
                pays = d;
            }
            var pay = pays.TryGetValue(f["KodeProduk"], out var h);
            var a = Auth(f["KodeAgen"], f["Pin"], out var err);
            if (a != null && a.Key != f["Key"]) err = "Unautorized";
            // Tickets read a one-field reply as a refusal; prepaid reads field 1 of `GAGAL\message`.
            if (err != null) return pay ? err : "GAGAL\\" + err;
            var r = pay ? h(a, f) : Prepaid(a, f);
            var b = S.Bayar.LastOrDefault(x => x.KodeAgen == a.KodeAgen && x.TrxId == f["TrxId"]);
            if (b != null && b.Reply == "")
            {
                b.Reply = r;
                if (r.StartsWith("pending", StringComparison.OrdinalIgnoreCase)) b.Status = "Pending";
            }
            return r;
        }

        // Debits the balance for a purchase; returns the refusal, or null once paid (mutation, record and rules done).
        public string Charge(Agent a, int amount, string note, string trxId)
        {
            if (amount <= 0) return "Nominal tidak valid";
            if (a.Saldo < amount) return "Saldo anda tidak mencukupi";
            a.Saldo -= amount;
            AddMutasi(a, "saldo", Now("yyyy-MM-dd HH:mm") + "|-" + amount + "|" + Clean(note) + " #" + trxId + "|" + a.Saldo);
            S.Bayar.Add(new Bayar { TrxId = trxId, KodeAgen = a.KodeAgen, Ket = Clean(note), Jumlah = amount });
            Reward(a, amount, note);
            return null;
        }
    }
}

// Stand-in for the server's reward rules: points and commission earned on each paid purchase.
using System;

namespace RenreTix.Server
{
    public partial class TransactionServer
    {
        // For Rp amount paid: the buyer earns 1 point per Rp 10.000 (at least 1) and 1% commission,
        // the agent who referred the buyer 0.5% commission. A negative amount (a refund) takes them back.
        void Reward(Agent a, int amount, string note)
        {
            int s = Math.Sign(amount), n = Math.Abs(amount);
            a.Poin += s * Math.Max(1, n / 10000);
            Komisi(a, s * (n / 100), note);
            var up = a.Referal == "" ? null : Find(a.Referal);
            if (up != null) Komisi(up, s * (n / 200), "Downline " + a.KodeAgen + ": " + note);
        }

        // A commission line `amount|note|0` (0 = not yet exchanged).
        void Komisi(Agent a, int n, string note)
        {
            if (n == 0) return;
            a.Komisi += n;
            AddMutasi(a, "komisi", n + "|" + Clean(note) + "|0");
        }
    }
}

// Stand-in for the server's reward rules: points and commission earned on each paid purchase.
namespace RenreTix.Server
{
    public partial class TransactionServer
    {
        // The buyer earns 1 point per Rp 10.000 (at least 1) and 1% commission;
        // the agent who referred the buyer earns 0.5% commission.
        void Reward(Agent a, int amount, string note)
        {
            a.Poin += System.Math.Max(1, amount / 10000);
            Komisi(a, amount / 100, note);
            var up = a.Referal == "" ? null : Find(a.Referal);
            if (up != null) Komisi(up, amount / 200, "Downline " + a.KodeAgen + ": " + note);
        }

        void Komisi(Agent a, int n, string note)
        {
            if (n <= 0) return;
            a.Komisi += n;
            AddMutasi(a, "komisi", n + "|" + Clean(note) + "|Sukses");
        }
    }
}

// Stand-in for the server's prepaid purchases (Recharges of catalogue products) and their status check.
namespace RenreTix.Server
{
    public partial class TransactionServer
    {
        string Prepaid(Agent a, Fields f) => "GAGAL\\Produk tidak tersedia";
    }
}

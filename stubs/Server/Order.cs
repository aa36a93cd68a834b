// Stand-in for the server's ticket orders (Alderix.Client.Ticket.Order.Add/Confirmation/Delete), shared by flights and hotels.
using System.Collections.Generic;
using System.Linq;

namespace RenreTix.Server
{
    public partial class State { public List<Order> Orders = new List<Order>(); }

    // Status: Booked, Confirmed (PayTo given), Paid, Deleted. KodeTiket: 1 hotel, 2 flight.
    public partial class Order
    {
        public string Id, KodeTiket, KodeAgen, RefFM, UrlCekOut, Note, Status = "Booked", PayTo = "", TrxId = "", Tgl, TglBayar = "", Voucher = "";
        public int Total;
        public List<OrderItem> Items = new List<OrderItem>();
    }

    // One part of an order (a flight leg, a room) with its own id and delete URL.
    public partial class OrderItem { public string Id, UrlDelete; public int Amount; public bool Deleted; }

    public partial class TransactionServer
    {
        const string OrderUrl = "https://tiket.example/order/";

        // A new booked order of the agent with one item per amount.
        public Order NewOrder(Agent a, string kodeTiket, string refFM, string note, params int[] amounts)
        {
            var o = new Order { Id = "ORD" + Next(), KodeTiket = kodeTiket, KodeAgen = a.KodeAgen, RefFM = refFM, Note = Clean(note), Total = amounts.Sum(), Tgl = Now("yyyy-MM-dd HH:mm:ss") };
            o.UrlCekOut = OrderUrl + "checkout?order=" + o.Id;
            foreach (var n in amounts)
            {
                var id = "D" + Next();
                o.Items.Add(new OrderItem { Id = id, Amount = n, UrlDelete = OrderUrl + "delete?detail=" + id });
            }
            S.Orders.Add(o);
            return o;
        }

        // Pays the agent's confirmed order whose payment destination is Tujuan; null and the refusal otherwise.
        public Order PayOrder(Agent a, string kodeTiket, Fields f, out string err)
        {
            var o = S.Orders.FirstOrDefault(x => x.PayTo != "" && x.PayTo == f["Tujuan"] && x.KodeTiket == kodeTiket && x.KodeAgen == a.KodeAgen);
            err = o == null ? "Tagihan tidak ditemukan" : o.Status == "Paid" ? "Order sudah dibayar" : o.Status != "Confirmed" ? "Order tidak dapat dibayar"
                : f["TotalHargaTiket"] != o.Total + "" ? "Total pembayaran tidak sesuai" : Charge(a, o.Total, o.Note, f["TrxId"]);
            if (err != null) return null;
            o.Status = "Paid";
            o.TrxId = f["TrxId"];
            o.TglBayar = Now("yyyy-MM-dd HH:mm:ss");
            return o;
        }

        // Each kind of ticket answers with its own handler, [On("Order.Add#<KodeTiket>")].
        [On("Alderix.Client.Ticket.Order.Add")]
        string OrderAdd(Fields f) => handlers.TryGetValue("Order.Add#" + f["KodeTiket"], out var h) ? h(f) : "GAGAL\\Jenis tiket tidak dikenal";

        // Checks the order against what the app shows and gives the payment destination in field 3.
        [On("Alderix.Client.Ticket.Order.Confirmation")]
        string OrderConfirmation(Fields f)
        {
            var a = TokenAgent(f["Token"]);
            var o = S.Orders.FirstOrDefault(x => x.Id == f["OrderId"]);
            var err = a == null ? "Sesi habis, silakan ulangi" : o == null || o.KodeAgen != a.KodeAgen || Find(f["KodeAgen"]) != a ? "Order tidak ditemukan"
                : o.Status == "Paid" ? "Order sudah dibayar" : o.Items.Any(i => i.Deleted) ? "Order sudah dibatalkan"
                : o.UrlCekOut != f["UrlCekOut"] || o.Items.All(i => i.Id != f["IdDetailOrder"]) ? "Data order tidak sesuai"
                : f["GrandTotal"] != o.Total + "" ? "Total pembayaran tidak sesuai" : null;
            if (err != null) return "GAGAL\\" + err;
            if (o.PayTo == "") o.PayTo = "BYR" + Next();
            o.Status = "Confirmed";
            return "SUKSES\\" + f["Token"] + "\\" + f["RefFM"] + "\\" + o.PayTo;
        }

        // Deletes the one item whose delete URL this is; the order is Deleted once all its items are.
        [On("Alderix.Client.Ticket.Order.Delete")]
        string OrderDelete(Fields f)
        {
            var a = TokenAgent(f["Token"]);
            var o = S.Orders.FirstOrDefault(x => x.Items.Any(i => i.UrlDelete == f["UrlDelete"]));
            var it = o?.Items.First(i => i.UrlDelete == f["UrlDelete"]);
            var err = a == null ? "Sesi habis, silakan ulangi" : o == null || o.KodeAgen != a.KodeAgen ? "Order tidak ditemukan"
                : o.Status == "Paid" ? "Order sudah dibayar, tidak dapat dihapus" : it.Deleted ? "Order sudah dihapus" : null;
            if (err != null) return "GAGAL\\" + err;
            it.Deleted = true;
            if (o.Items.All(i => i.Deleted)) o.Status = "Deleted";
            return "SUKSES\\Order " + it.Id + " dihapus";
        }
    }
}

// Stand-in for the server's prepaid product list (the catalogue comes later; for now no products).
namespace RenreTix.Server
{
    public partial class TransactionServer
    {
        // Records `operator|code|name|price|x|promo|status`, separated by '\'; none yet.
        [On("Jos.Client.Product.Prepaid")]
        string ProdukPrepaid(Fields f)
        {
            if (f["IsLogin"] == "1" && Auth(f["KodeAgen"], f["Pin"], out var err) == null) return "GAGAL\\" + err;
            return "";
        }
    }
}

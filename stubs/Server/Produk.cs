// Stand-in for the server's product lists: the prepaid catalogue (data/produk.txt) and the PDAM areas (data/tagihan.txt).
using System.IO;
using System.Linq;

namespace RenreTix.Server
{
    public partial class TransactionServer
    {
        // The records of data/NAME, fields split on '|'; blank lines and lines starting with '#' are skipped.
        public static string[][] Data(string name) =>
            System.IO.File.ReadAllLines(DataFile(name))
                .Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Trim().Split('|')).ToArray();

        // Records `operator|code|name|price|nominal|promo|status`, separated by '\', for everyone (the PLN and game
        // screens open on the first product, so an empty list would crash them).
        [On("Jos.Client.Product.Prepaid")]
        string ProdukPrepaid(Fields f) => string.Join("\\", Data("produk.txt").Select(p => string.Join("|", p)));

        // Records `code|name` of the PDAM areas (the `AREA|code|name` lines of the bills file).
        [On("Jos.Client.Product.PDAM")]
        string ProdukPdam(Fields f) => string.Join("\\", Data("tagihan.txt").Where(x => x[0] == "AREA").Select(x => x[1] + "|" + x[2]));
    }
}

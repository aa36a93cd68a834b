/*
 * Declares plain records for hotel search, rooms, orders, guests, flights and airports, and pairs
 * most of them with a static holder whose Items property exposes one shared list. Each holder's
 * static constructor creates an empty list, hands it to AddItem, and only then publishes it
 * through Items. The AddItem bodies shown add nothing, so every list starts empty and fills only
 * through code that adds to it later. Items has a private setter, so the list reference stays
 * fixed after type initialization, while its contents are shared process-wide and any caller can
 * change them. Many values, including prices, dates and counts, are stored as text, so callers
 * must parse them before doing any arithmetic.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    /// <summary>
    /// Keeps one list of Kereta records for the whole process. The runtime runs the static
    /// constructor once, before Items is first read, so every reader gets the same list instance.
    /// </summary>
    class ListDataKereta
   {
       /// <summary>
       /// The private setter stops other code from replacing the list, but not from adding,
       /// removing or clearing entries. Any such change is seen by every other reader of Items.
       /// </summary>
       public static List<Kereta> Items { get; private set; }

       static ListDataKereta()
       {
           // This local shadows the Items property, which is why the assignment below must qualify
           // the property with the class name. A bare "Items = Items" would only reassign the
           // local.
           var Items = new List<Kereta>();
           // The list is filled before it is published, so a reader never sees it half built. With
           // the empty AddItem shown, Items starts with zero entries.
           AddItem(Items);
           ListDataKereta.Items = Items;
           
       }

       /// <summary>
       /// Takes the target list as a parameter instead of writing to Items, so during construction
       /// it works on the unpublished local. Because it is public it can also be called later with
       /// any list, and as shown it leaves that list unchanged.
       /// </summary>
       public static void AddItem(List<Kereta> Items)
       {
       }
   }
    /// <summary>
    /// Token and RefFM also appear on HotelRaldania and DetailHotelRaldania. Nothing links
    /// these records, so values move between them only by explicit copying.
    /// </summary>
    public class CoreHotel
    {
        public string Token { get; set; }
        public string RefFM { get; set; }
    }
    /// <summary>
    /// Same pattern as ListDataKereta: a single shared list of CoreHotel that is empty after type
    /// initialization.
    /// </summary>
    class ListDataCoreHotel
    {
        public static List<CoreHotel> Items { get; private set; }

        static ListDataCoreHotel()
        {
            var Items = new List<CoreHotel>();
            AddItem(Items);
            ListDataCoreHotel.Items = Items;

        }

        public static void AddItem(List<CoreHotel> Items)
        {
        }
    }
    /// <summary>
    /// Holds only a name, kept apart from the richer Hotel record.
    /// </summary>
    public class CariHotel
    {
        public string Nama { get; set; }
    }
    /// <summary>
    /// Shared list of CariHotel entries, initialized the same way as the other holders.
    /// </summary>
    class ListDataCariHotel
    {
        public static List<CariHotel> Items { get; private set; }

        static ListDataCariHotel()
        {
            var Items = new List<CariHotel>();
            AddItem(Items);
            ListDataCariHotel.Items = Items;

        }

        public static void AddItem(List<CariHotel> Items)
        {
        }
    }
    /// <summary>
    /// Bintang is a float here but a string in DekripsiHotel and HotelRaldania, so moving a
    /// rating between these records needs a conversion. Prices are kept as text.
    /// </summary>
    public class Hotel
    {
        public string Nama { get; set; }
        public float Bintang { get; set; }
        public string Regional { get; set; }
        public string Promo { get; set; }
        /// <summary>
        /// Both prices are text, so comparing them as strings orders them wrongly: ordinally "100"
        /// sorts before "90". Parse them before comparing or summing.
        /// </summary>
        public string HargaLama { get; set; }
        public string Harga { get; set; }
        public string UrlGambar { get; set; }
        public string UrlBisnis { get; set; }
        /// <summary>
        /// The decoded Bitmap sits next to UrlGambar, but nothing here keeps the two in step.
        /// Setting one does not update the other.
        /// </summary>
        public Android.Graphics.Bitmap Gambar { get; set; }
    }
    /// <summary>
    /// Shared list of Hotel records. An entry's Gambar bitmap stays referenced for as long as the
    /// entry remains in this list.
    /// </summary>
    class ListDataHotel
    {
        public static List<Hotel> Items { get; private set; }

        static ListDataHotel()
        {
            var Items = new List<Hotel>();
            AddItem(Items);
            ListDataHotel.Items = Items;

        }

        public static void AddItem(List<Hotel> Items)
        {
        }
    }
    public class GetListHotel
    {
        public string Hotel { get; set; }
        /// <summary>
        /// The stay length is stored apart from CheckIn and CheckOut, so nothing here keeps it
        /// consistent with the two dates.
        /// </summary>
        public string LamaMenginap { get; set; }
        public string CheckIn { get; set; }
        public string CheckOut { get; set; }
        /// <summary>
        /// Guest and room counts are text. For example, "2" + "1" concatenates to "21", while
        /// parsing first gives 3.
        /// </summary>
        public string JmlTamu { get; set; }
        public string JmlKamar { get; set; }
    }
    /// <summary>
    /// Shared list of GetListHotel search parameters, empty until some caller adds to it.
    /// </summary>
    class ListDataGetListHotel
    {
        public static List<GetListHotel> Items { get; private set; }

        static ListDataGetListHotel()
        {
            var Items = new List<GetListHotel>();
            AddItem(Items);
            ListDataGetListHotel.Items = Items;

        }

        public static void AddItem(List<GetListHotel> Items)
        {
        }
    }
    public class DekripsiHotel
    {
        public string Nama { get; set; }
        public string Alamat { get; set; }
        public string UrlPhoto { get; set; }
        public string UrlPhotoBesar { get; set; }
        public string Bintang { get; set; }
        public string Deskripsi { get; set; }
        /// <summary>
        /// Coordinates are text. float.Parse uses the current culture by default, so on a device
        /// whose culture uses a comma as decimal separator, "1.5" may not parse as expected.
        /// </summary>
        public string Longitude { get; set; }
        public string Latitude { get; set; }
        public string HargaLama { get; set; }
        public string Harga { get; set; }
    }
    /// <summary>
    /// Shared list of DekripsiHotel records, built the same way as the other holders.
    /// </summary>
    class ListDataDekripsiHotel
    {
        public static List<DekripsiHotel> Items { get; private set; }

        static ListDataDekripsiHotel()
        {
            var Items = new List<DekripsiHotel>();
            AddItem(Items);
            ListDataDekripsiHotel.Items = Items;

        }

        public static void AddItem(List<DekripsiHotel> Items)
        {
        }
    }
    /// <summary>
    /// Same shape as FotoKamar but a separate type, so moving a photo between the two lists means
    /// building a new object.
    /// </summary>
    public class FotoHotel
    {
        public Android.Graphics.Bitmap Image { get; set; }
        public string UrlGambar { get; set; }
    }
    /// <summary>
    /// Shared list of hotel photos. The bitmaps held here stay referenced until their entries are
    /// removed.
    /// </summary>
    class ListDataFotoHotel
    {
        public static List<FotoHotel> Items { get; private set; }

        static ListDataFotoHotel()
        {
            var Items = new List<FotoHotel>();
            AddItem(Items);
            ListDataFotoHotel.Items = Items;

        }

        public static void AddItem(List<FotoHotel> Items)
        {
        }
    }
    public class Kamar
    {
        public string ID { get; set; }
        public string Nama { get; set; }
        /// <summary>
        /// Availability is text, so a check such as "more than zero rooms" needs the value parsed
        /// first.
        /// </summary>
        public string KamarTersedia { get; set; }
        public string UrlImage { get; set; }
        public Android.Graphics.Bitmap Image { get; set; }
        public string DeskripsiKamar { get; set; }
        public string Sarapan { get; set; }
        public string HargaLama { get; set; }
        public string Harga { get; set; }
        public string UrlBisnis { get; set; }
        /// <summary>
        /// A single string here, while room photos as Bitmap records live in
        /// ListDataFotoKamar.Items.
        /// </summary>
        public string FotoRoom { get; set; }

        public string Fasilitas { get; set; }
        public string Promo { get; set; }

    }
    /// <summary>
    /// Shared list of Kamar records, empty after type initialization.
    /// </summary>
    class ListDataKamar
    {
        public static List<Kamar> Items { get; private set; }

        static ListDataKamar()
        {
            var Items = new List<Kamar>();
            AddItem(Items);
            ListDataKamar.Items = Items;

        }

        public static void AddItem(List<Kamar> Items)
        {
        }
    }

    public class OrderHotel
    {
        public string IDOrder { get; set; }
        public string IDOrderDetail { get; set; }
        public string NamaHotel { get; set; }
        public string NamaKamar { get; set; }
        public string CekIn { get; set; }
        public string CekOut { get; set; }
        public string LamaMenginap { get; set; }
        public string JumlahOrang { get; set; }
        /// <summary>
        /// TotalBayar, TotalHarga, Pajak and Biaya are independent strings. Nothing here derives
        /// the total from the parts, so they agree only if the filling code makes them agree.
        /// </summary>
        public string TotalBayar { get; set; }
        public string UrlCekOut { get; set; }
        public string UrlDeleteOrder { get; set; }

        public string Sarapan { get; set; }
        public string PricePerNight { get; set; }
        public string TotalHarga { get; set; }
        public string Pajak { get; set; }
        public string Biaya { get; set; }

        public string Promo { get; set; }
    }
    /// <summary>
    /// Shared list of OrderHotel records, initialized like the other holders.
    /// </summary>
    class ListDataOrderHotel
    {
        public static List<OrderHotel> Items { get; private set; }

        static ListDataOrderHotel()
        {
            var Items = new List<OrderHotel>();
            AddItem(Items);
            ListDataOrderHotel.Items = Items;

        }

        public static void AddItem(List<OrderHotel> Items)
        {
        }
    }

    public class FasilitasHotel
    {
        /// <summary>
        /// Holds one facility line per record, so a hotel with five facilities takes five entries
        /// in ListDataFasilitasHotel.Items.
        /// </summary>
        public string Fasilitas { get; set; }
    }
    /// <summary>
    /// Shared list of hotel facility lines, separate from the room facility list in
    /// ListDataFasilitaskamar.
    /// </summary>
    class ListDataFasilitasHotel
    {
        public static List<FasilitasHotel> Items { get; private set; }

        static ListDataFasilitasHotel()
        {
            var Items = new List<FasilitasHotel>();
            AddItem(Items);
            ListDataFasilitasHotel.Items = Items;

        }

        public static void AddItem(List<FasilitasHotel> Items)
        {
        }
    }

    public class InfoHotel
    {
        /// <summary>
        /// One line of hotel information per record.
        /// </summary>
        public string Info { get; set; }
    }
    /// <summary>
    /// Shared list of InfoHotel lines, empty until filled.
    /// </summary>
    class ListDataInfoHotel
    {
        public static List<InfoHotel> Items { get; private set; }

        static ListDataInfoHotel()
        {
            var Items = new List<InfoHotel>();
            AddItem(Items);
            ListDataInfoHotel.Items = Items;

        }

        public static void AddItem(List<InfoHotel> Items)
        {
        }
    }

    public class KebijakanHotel
    {
        /// <summary>
        /// One policy line per record, stored the same way as the facility and info lines.
        /// </summary>
        public string Kebijakan { get; set; }
    }
    /// <summary>
    /// Shared list of KebijakanHotel lines.
    /// </summary>
    class ListDataKebijakanHotel
    {
        public static List<KebijakanHotel> Items { get; private set; }

        static ListDataKebijakanHotel()
        {
            var Items = new List<KebijakanHotel>();
            AddItem(Items);
            ListDataKebijakanHotel.Items = Items;

        }

        public static void AddItem(List<KebijakanHotel> Items)
        {
        }
    }

    public class Fasilitaskamar
    {
        /// <summary>
        /// Has the same single field as FasilitasHotel, but the types are distinct, so entries
        /// cannot be moved between the two lists without copying.
        /// </summary>
        public string Fasilitas { get; set; }
    }
    /// <summary>
    /// Shared list of room facility lines.
    /// </summary>
    class ListDataFasilitaskamar
    {
        public static List<Fasilitaskamar> Items { get; private set; }

        static ListDataFasilitaskamar()
        {
            var Items = new List<Fasilitaskamar>();
            AddItem(Items);
            ListDataFasilitaskamar.Items = Items;

        }

        public static void AddItem(List<Fasilitaskamar> Items)
        {
        }
    }

    public class FotoKamar
    {
        public Android.Graphics.Bitmap Image { get; set; }
        public string UrlGambar { get; set; }
    }
    /// <summary>
    /// Shared list of room photos. Like ListDataFotoHotel, it keeps each Bitmap referenced while
    /// its entry remains.
    /// </summary>
    class ListDataFotoKamar
    {
        public static List<FotoKamar> Items { get; private set; }

        static ListDataFotoKamar()
        {
            var Items = new List<FotoKamar>();
            AddItem(Items);
            ListDataFotoKamar.Items = Items;

        }

        public static void AddItem(List<FotoKamar> Items)
        {
        }
    }

    public class PassportHotelRaldania
    {
        public string Nama { get; set; }
        public string Kode { get; set; }
    }
    /// <summary>
    /// Shared list of Nama and Kode pairs, built the same way as the other holders.
    /// </summary>
    class ListDataPassportHotelRaldania
    {
        public static List<PassportHotelRaldania> Items { get; private set; }

        static ListDataPassportHotelRaldania()
        {
            var Items = new List<PassportHotelRaldania>();
            AddItem(Items);
            ListDataPassportHotelRaldania.Items = Items;

        }

        public static void AddItem(List<PassportHotelRaldania> Items)
        {
        }
    }

    public class JenisHotelKamarRaldania
    {
        public string JenisKamar { get; set; }
    }
    /// <summary>
    /// Shared list of JenisHotelKamarRaldania entries.
    /// </summary>
    class ListDataJenisHotelKamarRaldania
    {
        public static List<JenisHotelKamarRaldania> Items { get; private set; }

        static ListDataJenisHotelKamarRaldania()
        {
            var Items = new List<JenisHotelKamarRaldania>();
            AddItem(Items);
            ListDataJenisHotelKamarRaldania.Items = Items;

        }

        public static void AddItem(List<JenisHotelKamarRaldania> Items)
        {
        }
    }
    public class JumlahKamarRaldania
    {
        /// <summary>
        /// The index is text, so sorting entries by it as strings puts "10" before "2". Parse the
        /// value if order matters.
        /// </summary>
        public string IndexKamar { get; set; }
        public string JenisKamar { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Merokok is a bool here but a string in TamuHotelRaldania, so copying between the two
        /// needs an explicit conversion.
        /// </summary>
        public bool Merokok { get; set; }
        public string Catatan { get; set; }
        public string Tamu { get; set; }
        public string SpecialRequest { get; set; }
    }
    /// <summary>
    /// Shared list of per-room details.
    /// </summary>
    class ListDataJumlahKamarRaldania
    {
        public static List<JumlahKamarRaldania> Items { get; private set; }

        static ListDataJumlahKamarRaldania()
        {
            var Items = new List<JumlahKamarRaldania>();
            AddItem(Items);
            ListDataJumlahKamarRaldania.Items = Items;

        }

        public static void AddItem(List<JumlahKamarRaldania> Items)
        {
        }
    }

    public class HotelRaldania
    {
        public string Token { get; set; }
        public string RefFM { get; set; }
        public string ID { get; set; }
        public string InternalCode { get; set; }
        public string Logo { get; set; }
        public string Nama { get; set; }
        public string Bintang { get; set; }
        public string Alamat { get; set; }
        /// <summary>
        /// HargaStart is text like the other prices in this file.
        /// </summary>
        public string HargaStart { get; set; }
        /// <summary>
        /// Facilities are a single string here, not the one-line-per-record form used by
        /// FasilitasHotel.
        /// </summary>
        public string Fasilitas { get; set; }
    }
    /// <summary>
    /// Shared list of HotelRaldania records.
    /// </summary>
    class ListDataHotelRaldania
    {
        public static List<HotelRaldania> Items { get; private set; }

        static ListDataHotelRaldania()
        {
            var Items = new List<HotelRaldania>();
            AddItem(Items);
            ListDataHotelRaldania.Items = Items;

        }

        public static void AddItem(List<HotelRaldania> Items)
        {
        }
    }

    public class KamarHotelRaldania
    {
        public string IdKamar { get; set; }
        public string NamaKamar { get; set; }
        /// <summary>
        /// KodeSarapan, IdKamar and TipeBooking also appear on DetailHotelRaldania under the same
        /// names. Values pass between the two only by explicit copying.
        /// </summary>
        public string KodeSarapan { get; set; }
        public string Harga { get; set; }
        public string JenisKamar { get; set; }
        public string TipeBooking { get; set; }
    }
    /// <summary>
    /// Shared list of KamarHotelRaldania records.
    /// </summary>
    class ListDataKamarHotelRaldania
    {
        public static List<KamarHotelRaldania> Items { get; private set; }

        static ListDataKamarHotelRaldania()
        {
            var Items = new List<KamarHotelRaldania>();
            AddItem(Items);
            ListDataKamarHotelRaldania.Items = Items;

        }

        public static void AddItem(List<KamarHotelRaldania> Items)
        {
        }
    }

    public class DetailHotelRaldania
    {
        public string IdBooking { get; set; }
        public string RefFM { get; set; }
        public string Token { get; set; }
        public string Gambar { get; set; }
        public string InformasiHotel { get; set; }
        /// <summary>
        /// ListKamar is a string here and on CariHotelRaldania.
        /// </summary>
        public string ListKamar { get; set; }
        public string InternalCode { get; set; }
        public string IdHotel { get; set; }
        public string SplitKamar { get; set; }
        public string NamaHotel { get; set; }
        public string Alamat { get; set; }
        public string HargaTotal { get; set; }
        public string InfoPembatalan { get; set; }
        public string KodeSarapan { get; set; }
        public string IdKamar { get; set; }
        public string TipeBooking { get; set; }
        /// <summary>
        /// The only bool on this record, so it reads false until something sets it.
        /// </summary>
        public bool IsPackagesDeal { get; set; }

        public string BedTypeData { get; set; }
        public string BedTypeSelected { get; set; }
        public string SpecialRequestData { get; set; }
    }
    /// <summary>
    /// Shared list of DetailHotelRaldania records.
    /// </summary>
    class ListDataDetailHotelRaldania
    {
        public static List<DetailHotelRaldania> Items { get; private set; }

        static ListDataDetailHotelRaldania()
        {
            var Items = new List<DetailHotelRaldania>();
            AddItem(Items);
            ListDataDetailHotelRaldania.Items = Items;

        }

        public static void AddItem(List<DetailHotelRaldania> Items)
        {
        }
    }

    public class NegaraHotelRaldania
    {
        public string Negara { get; set; }
        public string KodeNegara { get; set; }
    }
    /// <summary>
    /// Shared list of countries.
    /// </summary>
    class ListDataNegaraHotelRaldania
    {
        public static List<NegaraHotelRaldania> Items { get; private set; }

        static ListDataNegaraHotelRaldania()
        {
            var Items = new List<NegaraHotelRaldania>();
            AddItem(Items);
            ListDataNegaraHotelRaldania.Items = Items;

        }

        public static void AddItem(List<NegaraHotelRaldania> Items)
        {
        }
    }

    public class KotaHotelRaldania
    {
        public string Kota { get; set; }
        public string KodeKota { get; set; }
        /// <summary>
        /// Carries the same KodeNegara field name as NegaraHotelRaldania, so a city can be matched
        /// to its country by comparing these strings.
        /// </summary>
        public string KodeNegara { get; set; }
    }
    /// <summary>
    /// Shared list of cities, kept separate from the country list.
    /// </summary>
    class ListDataKotaHotelRaldania
    {
        public static List<KotaHotelRaldania> Items { get; private set; }

        static ListDataKotaHotelRaldania()
        {
            var Items = new List<KotaHotelRaldania>();
            AddItem(Items);
            ListDataKotaHotelRaldania.Items = Items;

        }

        public static void AddItem(List<KotaHotelRaldania> Items)
        {
        }
    }


    public class CariHotelRaldania
    {
       /// <summary>
       /// Public fields rather than properties. Code that looks only at properties, such as
       /// reflection calls to GetProperties, does not see them.
       /// </summary>
       public string Token;
       public string IdNegara;
       public string IdKota;
       public string IdPassport;
       public string TglCekIn;
       public string TglCekOut;
       public string LamaMenginap;
       /// <summary>
       /// The only numeric member here. A new instance holds 0 until set, while the room details
       /// stay in the ListKamar string.
       /// </summary>
       public int JumlahKamar;
       public string ListKamar;
    }
    /// <summary>
    /// Shared list of CariHotelRaldania search requests.
    /// </summary>
    class ListDataCariHotelRaldania
    {
        public static List<CariHotelRaldania> Items { get; private set; }

        static ListDataCariHotelRaldania()
        {
            var Items = new List<CariHotelRaldania>();
            AddItem(Items);
            ListDataCariHotelRaldania.Items = Items;

        }

        public static void AddItem(List<CariHotelRaldania> Items)
        {
        }
    }

    /// <summary>
    /// These are public fields, like in CariHotelRaldania, and Merokok is text here. Code that
    /// reads a bool from JumlahKamarRaldania must convert it before storing it.
    /// </summary>
    public class TamuHotelRaldania
    {
       public string KamarKe;
       public string TipeKamar;
       public string Email;
       public string Merokok;
       public string Catatan;
       public string Tamu;
    }
    /// <summary>
    /// Shared list of TamuHotelRaldania guest entries.
    /// </summary>
    class ListDataTamuHotelRaldania
    {
        public static List<TamuHotelRaldania> Items { get; private set; }

        static ListDataTamuHotelRaldania()
        {
            var Items = new List<TamuHotelRaldania>();
            AddItem(Items);
            ListDataTamuHotelRaldania.Items = Items;

        }

        public static void AddItem(List<TamuHotelRaldania> Items)
        {
        }
    }

    public class PenumpangPesawat
    {
        /// <summary>
        /// Counts are text. For adults "2", children "1" and infants "0", parsing each gives a
        /// total of 3, while string concatenation gives "210".
        /// </summary>
        public string JmlDewasa { get; set; }
        public string JmlAnak { get; set; }
        public string JmlBayi { get; set; }
    }
    /// <summary>
    /// Shared list of passenger-count records.
    /// </summary>
    class ListDataPenumpangPesawat
    {
        public static List<PenumpangPesawat> Items { get; private set; }

        static ListDataPenumpangPesawat()
        {
            var Items = new List<PenumpangPesawat>();
            AddItem(Items);
            ListDataPenumpangPesawat.Items = Items;

        }

        public static void AddItem(List<PenumpangPesawat> Items)
        {
        }
    }

    public class PemesanPesawat
    {
        public string Titel { get; set; }
        public string NamaDepan { get; set; }
        public string NamaBelakang { get; set; }
        public string NoTelp { get; set; }
        public string Email { get; set; }
    }
    /// <summary>
    /// Shared list of PemesanPesawat records, empty after type initialization.
    /// </summary>
    class ListDataPemesanPesawat
    {
        public static List<PemesanPesawat> Items { get; private set; }

        static ListDataPemesanPesawat()
        {
            var Items = new List<PemesanPesawat>();
            AddItem(Items);
            ListDataPemesanPesawat.Items = Items;

        }

        public static void AddItem(List<PemesanPesawat> Items)
        {
        }
    }

    public class DetailPenumpangPesawat
    {
        public string ID { get; set; }
        public string Titel { get; set; }
        /// <summary>
        /// NamaLengkap is stored next to NamaDepan and NamaBelakang, and nothing keeps it equal to
        /// the joined parts.
        /// </summary>
        public string NamaLengkap { get; set; }
        public string NamaDepan { get; set; }
        public string NamaBelakang { get; set; }
        public string TglLahir { get; set; }
        public string NoPasport { get; set; }
        public string PasportExpireDate { get; set; }
        public string PasportIssuedDate { get; set; }
        public string PasportIssuing { get; set; }
        public string PasportNationality { get; set; }
        /// <summary>
        /// Bagasi, BagasiPergi and BagasiPulang are three separate values, and none of them is
        /// computed from the others.
        /// </summary>
        public string Bagasi { get; set; }
        public string BagasiPergi { get; set; }
        public string BagasiPulang { get; set; }
        public string JenisPenumpang { get; set; }
        public string Ke { get; set; }

    }
    /// <summary>
    /// Shared list of per-passenger details.
    /// </summary>
    class ListDataDetailPenumpangPesawat
    {
        public static List<DetailPenumpangPesawat> Items { get; private set; }

        static ListDataDetailPenumpangPesawat()
        {
            var Items = new List<DetailPenumpangPesawat>();
            AddItem(Items);
            ListDataDetailPenumpangPesawat.Items = Items;

        }

        public static void AddItem(List<DetailPenumpangPesawat> Items)
        {
        }
    }

    public class Bandara
    {
        public string Kode { get; set; }
        public string NamaBandara { get; set; }
        public string Lokasi { get; set; }
        public string Negara { get; set; }
    }
    /// <summary>
    /// Shared list of Bandara airports.
    /// </summary>
    class ListDataBandara
    {
        public static List<Bandara> Items { get; private set; }

        static ListDataBandara()
        {
            var Items = new List<Bandara>();
            AddItem(Items);
            ListDataBandara.Items = Items;

        }

        public static void AddItem(List<Bandara> Items)
        {
        }
    }
    /// <summary>
    /// A second, separate list of Bandara. Adding to or removing from one list does not change the
    /// other.
    /// </summary>
    class ListDataBandaraFIX
    {
        public static List<Bandara> Items { get; private set; }

        static ListDataBandaraFIX()
        {
            var Items = new List<Bandara>();
            AddItem(Items);
            ListDataBandaraFIX.Items = Items;

        }

        /// <summary>
        /// Exchanges the entries at two positions in place through a temporary. For example, with
        /// [A, B, C], Swap(list, 0, 2) gives [C, B, A]. When indexA equals indexB the list is
        /// unchanged. For a List&lt;T&gt;, an index out of range throws from a read before any
        /// write, so the list is left as it was.
        /// </summary>
        public static void Swap<T>(IList<T> list, int indexA, int indexB)
        {
            T tmp = list[indexA];
            list[indexA] = list[indexB];
            list[indexB] = tmp;
        }

        public static void AddItem(List<Bandara> Items)
        {
        }
    }
    public class CorePesawat
    {
        public string Token { get; set; }
        /// <summary>
        /// Spelled refFM with a lowercase first letter, unlike RefFM on the hotel records. Code
        /// that looks members up by exact name must match this casing.
        /// </summary>
        public string refFM { get; set; }
        public string TglBerangkat { get; set; }
        public string TglPulang { get; set; }
        public string IdBerangkat { get; set; }
        public string IdPulang { get; set; }
        public string TipePerjalanan { get; set; }
        public string FieldText { get; set; }
    }
    /// <summary>
    /// Shared list of CorePesawat records.
    /// </summary>
    class ListDataCorePesawat
    {
        public static List<CorePesawat> Items { get; private set; }

        static ListDataCorePesawat()
        {
            var Items = new List<CorePesawat>();
            AddItem(Items);
            ListDataCorePesawat.Items = Items;

        }

        public static void AddItem(List<CorePesawat> Items)
        {
        }
    }


    /// <summary>
    /// Unlike the other records in this file, it has no static list holder declared next to it.
    /// </summary>
    public class JadwalPenerbangan
    {
        public string Gambar { get; set; }
        public string ID { get; set; }
        public string KodePesawat { get; set; }
        public string NamaPesawat { get; set; }
        public string WaktuPergi { get; set; }
        public string WaktuTiba { get; set; }
        public string Durasi { get; set; }
        public string Asal { get; set; }
        public string Tujuan { get; set; }
        /// <summary>
        /// Harga, Promo, BestDeal and Pajak are all text, so any price arithmetic on a schedule
        /// needs each value parsed first.
        /// </summary>
        public string Harga { get; set; }
        public string Promo { get; set; }
        public string BestDeal { get; set; }
        public string Pajak { get; set; }
        public string Transit { get; set; }
        public string DetailPenerbangan { get; set; }



    }



}

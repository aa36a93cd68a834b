/*
 * Keeps process-wide, in-memory lists of flight schedule, flight detail, booking, nationality and
 * baggage records. Each holder class builds its list in a static constructor, passes it to its own
 * AddItem to be filled, and only then publishes it through a static Items property with a private
 * setter. The runtime runs that constructor before Items is first read, so callers never see the
 * property unset. Every caller gets the same List instance, so changes made anywhere are visible
 * to all readers.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    class ListDataJadwalPenerbangan
    {
        public static List<JadwalPenerbangan> Items { get; private set; }
        static ListDataJadwalPenerbangan()
        {
            List<JadwalPenerbangan> Items = new List<JadwalPenerbangan>();

            AddItem(Items);

            // The local variable shadows the property, so the class-qualified name is required
            // here; a plain Items = Items would only reassign the local and leave the property
            // null.
            ListDataJadwalPenerbangan.Items = Items;
        
        }
    /// <summary>
    /// The list is passed as a reference to the same object, so anything added here ends up in the
    /// list that Items later exposes.
    /// </summary>
    public static void AddItem(List<JadwalPenerbangan> Items)
        {

        }
    }

    /// <summary>
    /// Holds a list separate from ListDataJadwalPenerbangan's, although both store
    /// JadwalPenerbangan; adding to one leaves the other unchanged.
    /// </summary>
    class ListDataJadwalPenerbanganFIX
    {
        public static List<JadwalPenerbangan> Items { get; private set; }
        static ListDataJadwalPenerbanganFIX()
        {
            List<JadwalPenerbangan> Items = new List<JadwalPenerbangan>();

            AddItem(Items);

            ListDataJadwalPenerbanganFIX.Items = Items;

        }
        public static void AddItem(List<JadwalPenerbangan> Items)
        {

        }
    }

    /// <summary>
    /// Every value is kept as text, including times and durations, so they must be parsed before
    /// any comparison or arithmetic.
    /// </summary>
    public class DetailPenerbangan
    {
        public string Asal { get; set; }
        public string Tujuan { get; set; }
        public string WaktuBerangkat { get; set; }
        public string WaktuTiba { get; set; }
        public string Durasi { get; set; }
        public string DurasiTransit { get; set; }
        public string Gambar { get; set; }
        public string NamaPesawat { get; set; }
        public string NomorPenerbangan { get; set; }
        public string Terminal { get; set; }
        public string Kelas { get; set; }
        public string Bagasi { get; set; }
        public string Makan { get; set; }
        public string Pajak { get; set; }
    }

    class ListDataDetailPenerbangan
    {
        public static List<DetailPenerbangan> Items { get; private set; }
        static ListDataDetailPenerbangan()
        {
            List<DetailPenerbangan> Items = new List<DetailPenerbangan>();

            AddItem(Items);

            ListDataDetailPenerbangan.Items = Items;
        }
        public static void AddItem(List<DetailPenerbangan> Items)
        {
        }

    }

    /// <summary>
    /// Keeps its own DetailPenerbangan list, independent of ListDataDetailPenerbangan's, though
    /// both share the same record type.
    /// </summary>
    class ListDataDetailPenerbanganPulang
    {
        public static List<DetailPenerbangan> Items { get; private set; }
        static ListDataDetailPenerbanganPulang()
        {
            List<DetailPenerbangan> Items = new List<DetailPenerbangan>();

            AddItem(Items);

            ListDataDetailPenerbanganPulang.Items = Items;
        }
        public static void AddItem(List<DetailPenerbangan> Items)
        {
        }

    }

    /// <summary>
    /// Amounts such as Pajak, Diskon and Total are strings, so a total must be parsed before any
    /// sum is computed or checked.
    /// </summary>
    public class BookingTiketPesawat
    {
        public string UrlCheckOut { get; set; }
        public string IdOrder { get; set; }
        public string Pajak { get; set; }
        public string Asuransi { get; set; }
        public string Diskon { get; set; }
        public string Total { get; set; }
        public string DetailBooking { get; set; }
    }

    class ListDataBookingTiketPesawat
    {
        public static List<BookingTiketPesawat> Items { get; private set; }
        static ListDataBookingTiketPesawat()
        {
            List<BookingTiketPesawat> Items = new List<BookingTiketPesawat>();

            AddItem(Items);

            ListDataBookingTiketPesawat.Items = Items;
        }
        public static void AddItem(List<BookingTiketPesawat> Items)
        {

        }

    }

    public class Nationality
    {
        public string id { get; set; }
        public string Nama { get; set; }
    }

    class ListDataNationality
    {
        public static List<Nationality> Items { get; private set; }
        static ListDataNationality()
        {
            List<Nationality> Items = new List<Nationality>();

            AddItem(Items);

            ListDataNationality.Items = Items;
        }
        public static void AddItem(List<Nationality> Items)
        {

        }

    }

    public class Bagasi
    {
        public string id { get; set; }
        public string Nama { get; set; }
    }

    /// <summary>
    /// Follows the same build-then-publish pattern, with a private setter that stops outside code
    /// from replacing the list but not from changing its contents.
    /// </summary>
    class ListDataBagasi
    {
        public static List<Bagasi> Items { get; private set; }
        static ListDataBagasi()
        {
            List<Bagasi> Items = new List<Bagasi>();

            AddItem(Items);

            ListDataBagasi.Items = Items;
        }
        public static void AddItem(List<Bagasi> Items)
        {

        }

    }
}

/*
 * Declares plain holder classes, each bundling references to a fixed set of widgets. Every class
 * derives from Java.Lang.Object, so an instance can be stored in an Android View's Tag, which
 * accepts only Java objects. None of the classes finds, creates or fills its widgets. Each
 * property is an auto-property that stays null until a caller assigns it, so whoever builds a
 * holder must set every property it later reads. No holder refers to another, and the regions only
 * group them by screen area.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using RenreTix.Adapter;
using RenreTix.FragmentCollection;

namespace RenreTix
{
    #region Home

    // Transaksi

    public class ViewHolderUtama : Java.Lang.Object
    {
        /// <summary>
        /// Holds one image and one label. ViewHolderVirtualAccount below has the same two
        /// properties with the same types, but they are distinct types and one cannot be cast to
        /// the other.
        /// </summary>
        public ImageView Icon { get; set; }
        public TextView Name { get; set; }
    }

    // Hadiah Poin

    public class ViewHolderHadiahPoin : Java.Lang.Object
    {
        /// <summary>
        /// Extends the icon-and-name shape with a second label and a LinearLayout. The container
        /// reference lets a caller act on that whole group, not just on a single widget's text.
        /// </summary>
        public ImageView Icon { get; set; }
        public TextView Name { get; set; }
        public TextView Poin { get; set; }
        public LinearLayout LinearTukar { get; set; }
    }

    // Virtual Account

    public class ViewHolderVirtualAccount : Java.Lang.Object
    {
        public ImageView Icon { get; set; }
        public TextView Name { get; set; }
    }


    #endregion

    #region Transaksi

    //Pilih Penumpang Kereta Api

    public class ViewHolderPenumpang : Java.Lang.Object
    {
        /// <summary>
        /// Two labels plus a LinearLayout, so the surrounding container can be handled apart from
        /// the text it holds.
        /// </summary>
        public TextView Nama { get; set; }
        public TextView NoKursi { get; set; }
        public LinearLayout LayoutActive { get; set; }
    }

    //Pilih Denomiasi

    public class ViewHolderDenom : Java.Lang.Object
    {
        /// <summary>
        /// A single label with no other widget reference.
        /// </summary>
        public TextView Nominal { get; set; }
    }
    #endregion

    #region History

    // Data Transaksi

    public class ViewHolderDataTrx : Java.Lang.Object
    {
        /// <summary>
        /// Five labels plus an ImageButton. ViewHolderDownline below follows the same pattern and
        /// also ends in an ImageButton named btnMenu.
        /// </summary>
        public TextView NamaProduk { get; set; }
        public TextView Tanggal { get; set; }
        public TextView Total { get; set; }
        public TextView Pesan { get; set; }
        public TextView Status { get; set; }
        public ImageButton btnMenu { get; set; }
    }

    // Data Masjid DKM

    public class ViewHolderDKMMesjid : Java.Lang.Object
    {
        public TextView Nama { get; set; }
        public TextView Alamat { get; set; }
    }

    // Data Downline

    public class ViewHolderDownline : Java.Lang.Object
    {
        public TextView KodeAgen { get; set; }
        public TextView NamaAgen { get; set; }
        public TextView Alamat { get; set; }
        public TextView Saldo { get; set; }
        public TextView Markup { get; set; }
        public ImageButton btnMenu { get; set; }
    }
    #endregion

    #region Kereta Api

    /// <summary>
    /// Three labels and nothing else; it keeps no container or button reference.
    /// </summary>
    public class ViewHolderKereta : Java.Lang.Object
    {
        public TextView KodeStation { get; set; }
        public TextView KotaStation { get; set; }
        public TextView NamaStation { get; set; }
    }

    /// <summary>
    /// Compared with ViewHoldePenumpangPesawat further down, this holder keeps five labels and a
    /// LinearLayout. That one keeps four labels and no container.
    /// </summary>
    public class ViewHolderTiketPenumpangKAI : Java.Lang.Object
    {
        public TextView NamaPenumpang { get; set; }
        public TextView IdPenumpang { get; set; }
        public TextView NoKursi { get; set; }
        public TextView txtJenis { get; set; }
        public TextView txtNo { get; set; }
        public LinearLayout LinearID { get; set; }
    }

    /// <summary>
    /// The only container here is listed first. The two guest names have separate labels, NamaTamu1
    /// and NamaTamu2.
    /// </summary>
    public class ViewHolderTiketTamuWisata : Java.Lang.Object
    {
        public LinearLayout LinearTamu2 { get; set; }
        public TextView KamarKe { get; set; }
        public TextView TipeKamar { get; set; }
        public TextView Smoking { get; set; }
        public TextView NamaTamu1 { get; set; }
        public TextView NamaTamu2 { get; set; }
        public TextView SpecialRequest { get; set; }
    }

    public class ViewHolderPenumpangKAI : Java.Lang.Object
    {
        public TextView Title { get; set; }
        public TextView Status { get; set; }
    }

    /// <summary>
    /// The widest holder in its region: eight labels, a LinearLayout and a Button. A view filled
    /// from it therefore has a clickable control besides its text.
    /// </summary>
    public class ViewHolderJadwalKereta : Java.Lang.Object
    {
        public TextView NamaKereta { get; set; }
        public TextView TipeKereta { get; set; }
        public TextView Perjalanan { get; set; }
        public TextView PerjalananAwal { get; set; }
        public TextView LamaPerjalanan { get; set; }
        public TextView PerjalananAkhir { get; set; }
        public TextView SisaKursi { get; set; }
        public TextView Harga { get; set; }
        public LinearLayout LinearJadwal { get; set; }
        public Button BtnPesan { get; set; }
    }
    #endregion


    #region PPOB

    // Prepaid Produk

    public class ViewHolderPrepaidProduk : Java.Lang.Object
    {
        /// <summary>
        /// Six labels and no other widget type.
        /// </summary>
        public TextView Nominal { get; set; }
        public TextView Status { get; set; }
        public TextView Keterangan { get; set; }
        public TextView Promo { get; set; }
        public TextView Harga { get; set; }
        public TextView Potongan { get; set; }
    }

    // Produk Prepaid

    public class ViewHolderProdukPrepaid : Java.Lang.Object
    {
        /// <summary>
        /// Pairs a RadioButton, a checkable widget, with a label and an image.
        /// </summary>
        public RadioButton RB { get; set; }
        public TextView Produk { get; set; }
        public ImageView Image { get; set; }
    }

    // Produk Global

    public class ViewHolderProdukGlobal : Java.Lang.Object
    {
        /// <summary>
        /// The same icon-and-name pair as ViewHolderUtama plus a third label.
        /// </summary>
        public ImageView Icon { get; set; }
        public TextView Name { get; set; }
        public TextView Harga { get; set; }
    }

    // History

    public class ViewHolderHistory : Java.Lang.Object
    {
        /// <summary>
        /// Five labels mixed with one Button.
        /// </summary>
        public TextView Tanggal { get; set; }
        public TextView Tujuan { get; set; }
        public TextView Status { get; set; }
        public TextView Dekripsi { get; set; }
        public Button CekStatus { get; set; }
        public TextView IDtrx { get; set; }
    }

    #endregion

    #region Hotel

    // Hotel

    public class ViewHolderHotel : Java.Lang.Object
    {
        /// <summary>
        /// Pairs with ViewHolderHotelWisata further down. Both hold Nama, Gambar, Rating, Wilayah
        /// and HargaDiskon with the same types, but this one has a HargaAwal label where that one
        /// has a LinearHarga LinearLayout.
        /// </summary>
        public TextView Nama { get; set; }
        public ImageView Gambar { get; set; }
        public RatingBar Rating { get; set; }
        public TextView Wilayah { get; set; }
        public TextView HargaAwal { get; set; }
        public TextView HargaDiskon { get; set; }
    }

    // Cari Hotel Cepat Murah

    public class ViewHolderCariHotel : Java.Lang.Object
    {
        public TextView NamaHotel { get; set; }
    }

    // Jumlah Kamar

    public class ViewHolderJumlahKamarWisata : Java.Lang.Object
    {
        /// <summary>
        /// The only holder in this file with an EditText, a field the user can type into, next to a
        /// plain label.
        /// </summary>
        public TextView Index { get; set; }
        public EditText JenisKamar { get; set; }
    }

    // Dekripsi Hotel

    public class ViewHolderDekripsiHotel : Java.Lang.Object
    {
        public TextView Nama { get; set; }
    }

    // ========================================= HISTORY =========================================

    // Mutasi Deposit

    public class ViewHolderMutasiDeposit : Java.Lang.Object
    {
        /// <summary>
        /// Three labels only.
        /// </summary>
        public TextView Keterangan { get; set; }
        public TextView Jumlah { get; set; }
        public TextView SisaSaldo { get; set; }
    }

    // History Poin

    public class ViewHolderHistoryPoin : Java.Lang.Object
    {
        /// <summary>
        /// Five labels only.
        /// </summary>
        public TextView TglTukar { get; set; }
        public TextView NamaHadiah { get; set; }
        public TextView TglSerah { get; set; }
        public TextView Poin { get; set; }
        public TextView Keterangan { get; set; }
    }

    // History Komisi

    public class ViewHolderHistoryKomisi : Java.Lang.Object
    {
        /// <summary>
        /// Three labels and one container. LinearKomisi is typed as RelativeLayout, so code using
        /// it gets RelativeLayout members.
        /// </summary>
        public TextView Keterangan { get; set; }
        public TextView Jumlah { get; set; }
        public TextView Status { get; set; }
        public RelativeLayout LinearKomisi { get; set; }
    }

    #endregion

    #region RALDANIA

    /// <summary>
    /// A single label.
    /// </summary>
    public class ViewHolderFasilitasKamar : Java.Lang.Object
    {
        public TextView Fasilitas { get; set; }
    }

    /// <summary>
    /// The widest mix of widget types in the file: five labels, three LinearLayouts, one
    /// RelativeLayout, a Button and an ImageView.
    /// </summary>
    public class ViewHolderKamar : Java.Lang.Object
    {
        public TextView Nama { get; set; }
        public TextView Tersedia { get; set; }
        public TextView HargaLama { get; set; }
        public TextView HargaKamar { get; set; }
        public TextView Promo { get; set; }
        public LinearLayout Sarapan { get; set; }
        public RelativeLayout Diskon { get; set; }
        public LinearLayout Rincian { get; set; }
        public Button Pilih { get; set; }
        public ImageView Gambar { get; set; }
        public LinearLayout Syarat { get; set; }
    }

    /// <summary>
    /// A smaller counterpart of ViewHolderKamar: four labels and a Button, with no image or
    /// container references.
    /// </summary>
    public class ViewHolderKamarRaldania : Java.Lang.Object
    {
        public TextView Nama { get; set; }
        public TextView Promo { get; set; }
        public TextView Harga { get; set; }
        public TextView Deal { get; set; }
        public Button btnPesan { get; set; }
    }

    /// <summary>
    /// The most properties of any class here, nineteen in all: twelve labels, three ImageViews, two
    /// RelativeLayouts, one LinearLayout and one Button.
    /// </summary>
    public class ViewHolderJadwalPenerbangan : Java.Lang.Object
    {
        public Button Pilih { get; set; }
        public LinearLayout Detail { get; set; }
        public TextView Nama { get; set; }
        public TextView KodePenerbangan { get; set; }
        public TextView KodeAwal { get; set; }
        public TextView KodeTujuan { get; set; }
        public TextView JamBerangkat { get; set; }
        public TextView JamTiba { get; set; }
        public TextView Status { get; set; }
        public TextView Transit { get; set; }
        public TextView Durasi { get; set; }
        public TextView Harga { get; set; }
        public ImageView Tax { get; set; }
        public ImageView Bagasi { get; set; }
        public ImageView Makan { get; set; }
        /// <summary>
        /// Deal and Promo each have a matching RelativeLayout, RlDeal and RlPromo. Each label and
        /// its container can therefore be handled separately.
        /// </summary>
        public TextView Deal { get; set; }
        public TextView Promo { get; set; }
        public RelativeLayout RlDeal { get; set; }
        public RelativeLayout RlPromo { get; set; }

    }

    public class ViewHoldePenumpangPesawat : Java.Lang.Object
    {
        public TextView IDPenumpang { get; set; }
        public TextView NamaPenumpang { get; set; }
        public TextView Jenis { get; set; }
        public TextView Bagasi { get; set; }
    }

    public class ViewHolderHotelWisata : Java.Lang.Object
    {
        public TextView Nama { get; set; }
        public ImageView Gambar { get; set; }
        public RatingBar Rating { get; set; }
        public TextView Wilayah { get; set; }
        public TextView HargaDiskon { get; set; }
        public LinearLayout LinearHarga { get; set; }
    }

    /// <summary>
    /// Compared with the flight schedule holder, meal, tax and baggage appear here as TextViews
    /// (Makan, Pajak, Bagasi) rather than ImageViews.
    /// </summary>
    public class ViewHolderTransitTiketPergi : Java.Lang.Object
    {
        public ImageView Gambar { get; set; }
        public TextView Keterangan { get; set; }
        public TextView RuteTransit { get; set; }
        public TextView TglPenerbangan { get; set; }
        public TextView WaktuPenerbangan { get; set; }
        public TextView DurasiPenerbangan { get; set; }
        public TextView Makan { get; set; }
        public TextView Pajak { get; set; }
        public TextView Bagasi { get; set; }
    }

    #endregion
}

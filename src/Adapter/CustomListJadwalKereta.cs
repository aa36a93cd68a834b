/*
 * Lists train schedules and starts a booking from a row's PESAN button. Each row shows the train,
 * route, times, seat availability and price. The button handler reads the row position from the
 * button's tag, copies that schedule into ListDataPemesanKAI, computes the ticket total in
 * ListDataBookKAI and opens PesanKAIActivity with the constructor's key. It reads the static
 * ListDataJadwalKereta list by that same position, so that list must hold the same schedules, in
 * the same order, as the list given to the adapter.
 */
using System;
using Android.Widget;
using Android.App;
using RenreTix.List;
using System.Collections.Generic;
using Android.Views;
using Android.Graphics;
using Android.Content;
using RenreTix.KAI;

namespace RenreTix.Adapter
{
    class CustomListJadwalKereta : BaseAdapter<JadwalKereta>
    {
        private List<JadwalKereta> items;
        private Activity context;
        /// <summary>
        /// Static, so every instance sends as "Token" the key from the most recently constructed
        /// adapter.
        /// </summary>
        private static string m_key;

        public CustomListJadwalKereta(List<JadwalKereta> items, Activity context, string key)
            : base()
        {
            this.items = items;
            this.context = context;
            m_key = key;
        }

        public override JadwalKereta this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }


        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            if (view == null)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.layout_list_jadwal_kereta, parent, false);
                TextView namaKereta = view.FindViewById<TextView>(Resource.Id.namaKereta);
                TextView tipeKereta = view.FindViewById<TextView>(Resource.Id.delayKereta);
                TextView perjalanan = view.FindViewById<TextView>(Resource.Id.perjalananKereta);
                TextView perjalananAwal = view.FindViewById<TextView>(Resource.Id.perjalananKeretaAwal);
                TextView lamaPerjalanan = view.FindViewById<TextView>(Resource.Id.lamaPerjalanan);
                TextView perjalananAkhir = view.FindViewById<TextView>(Resource.Id.perjalananKeretaAkhir);
                TextView sisaKursi = view.FindViewById<TextView>(Resource.Id.sisaKursi);
                TextView harga = view.FindViewById<TextView>(Resource.Id.hargaPesanan);
                LinearLayout linearJadwal = view.FindViewById<LinearLayout>(Resource.Id.textView9);
                Button btnPesan = view.FindViewById<Button>(Resource.Id.pesanTiketKereta);

                // The handler is attached only when a row is inflated, so each button gets exactly
                // one. It takes the position from the tag set at the end of GetView instead of
                // capturing position, which would go stale once the row is reused.
                btnPesan.Click += (sender, e) => {
                    int index = (int)((Button)sender).GetTag(Resource.Id.pesanTiketKereta);
                    // A sold-out schedule, with SisaKursi exactly "0", starts no booking.
                    if (items[index].SisaKursi.Equals("0"))
                        return;
                    // Clearing first leaves exactly one booker entry, holding blank name, phone
                    // and email plus the chosen train's details.
                    ListDataPemesanKAI.Items.Clear();
                    ListDataPemesanKAI.Items.Add(new PemesanKAI{
                        NamaPenumpang = "",
                        NoTelp = "",
                        NamaKereta = ListDataJadwalKereta.Items[index].NamaKereta,
                        NoKereta = ListDataJadwalKereta.Items[index].NoKereta,
                        JamBerangkat = ListDataJadwalKereta.Items[index].JamBerangkat,
                        JamTiba = ListDataJadwalKereta.Items[index].JamTiba,
                        Kelas = ListDataJadwalKereta.Items[index].Kelas,
                        SubKelas = ListDataJadwalKereta.Items[index].SubKelas,
                        LamaPerjalanan = ListDataJadwalKereta.Items[index].LamaPerjalanan,
                        Email = "",
                    });

                    var item = ListDataJadwalKereta.Items[index];
                    var dewasa = 0;
                    // Only passengers whose JenisPenumpang is exactly "Dewasa" count toward the
                    // price. For example, Harga "150000" with two Dewasa among three passengers
                    // gives TotalHarga "300000", and with no Dewasa the total is 0.
                    for (int i = 0; i < ListDataPenumpangKAI.Items.Count; i++) {
                        if (ListDataPenumpangKAI.Items[i].JenisPenumpang.Equals("Dewasa")) {
                            dewasa++;
                        }
                    }
                    int hargaTiketItem = Convert.ToInt32(ListDataJadwalKereta.Items[index].Harga) * dewasa;
                    // ListDataBookKAI must already hold at least one entry, since the totals are
                    // written into its first one.
                    ListDataBookKAI.Items[0].TotalHarga = hargaTiketItem.ToString();
                    ListDataBookKAI.Items[0].HargaTiket = ListDataJadwalKereta.Items[index].Harga;

                    // The intent is started from the Activity given to the constructor and carries
                    // the key as the "Token" extra.
                    var intent = new Intent(global::Android.App.Application.Context, typeof(PesanKAIActivity));
                    intent.PutExtra("Token", m_key);
                    context.StartActivity(intent);
                };
                view.Tag = new ViewHolderJadwalKereta { NamaKereta = namaKereta, TipeKereta = tipeKereta, Perjalanan = perjalanan, PerjalananAwal = perjalananAwal, LamaPerjalanan = lamaPerjalanan, PerjalananAkhir = perjalananAkhir, SisaKursi = sisaKursi, Harga = harga, LinearJadwal = linearJadwal, BtnPesan = btnPesan };
            }

            ViewHolderJadwalKereta vh = (ViewHolderJadwalKereta)view.Tag;
            vh.NamaKereta.Text = items[position].NamaKereta + " (" + items[position].NoKereta + ")";
            vh.TipeKereta.Text = items[position].TipeKereta;
            vh.Perjalanan.Text = items[position].Perjalanan;
            vh.PerjalananAwal.Text = items[position].StasiunAwal + "\n" + items[position].JamBerangkat;
            vh.LamaPerjalanan.Text = items[position].LamaPerjalanan;
            vh.PerjalananAkhir.Text = items[position].StasiunTujuan + "\n" + items[position].JamTiba;
            // Each of the three branches sets the button text, button color, seat text, seat color
            // and row background, so a reused row keeps nothing from its previous item. "0" marks
            // sold out, and "tersedia" in any letter case shows Tersedia. Any other value is taken
            // as a count; for example, "12" shows "Sisa : 12 Kursi".
            if (items[position].SisaKursi.Equals("0"))
            {
                vh.BtnPesan.Text = "HABIS";
                vh.BtnPesan.SetBackgroundColor(Color.ParseColor("#898787"));
                vh.SisaKursi.Text = "Kursi Habis";
                vh.SisaKursi.SetTextColor(Color.ParseColor("#C40007"));
                vh.LinearJadwal.SetBackgroundColor(Color.ParseColor("#EBEBEB"));
            }
            else if (items[position].SisaKursi.Equals("tersedia", StringComparison.OrdinalIgnoreCase))
            {
                vh.BtnPesan.Text = "PESAN";
                vh.BtnPesan.SetBackgroundColor(Color.ParseColor("#F58634"));
                vh.SisaKursi.Text = "Tersedia";
                vh.SisaKursi.SetTextColor(Color.ParseColor("#006FFF"));
                vh.LinearJadwal.SetBackgroundColor(Color.ParseColor("#FFFFFF"));
            }
            else
            {
                vh.BtnPesan.Text = "PESAN";
                vh.BtnPesan.SetBackgroundColor(Color.ParseColor("#F58634"));
                vh.SisaKursi.Text = "Sisa : " + items[position].SisaKursi + " Kursi";
                vh.SisaKursi.SetTextColor(Color.ParseColor("#006FFF"));
                vh.LinearJadwal.SetBackgroundColor(Color.ParseColor("#FFFFFF"));
            }
            vh.Harga.Text = Utils.ToRupiah(Convert.ToInt32(items[position].Harga));
            // Stores this row's current position on the button for the click handler. This runs on
            // every bind, so a reused button always points at the item it now shows.
            vh.BtnPesan.SetTag(Resource.Id.pesanTiketKereta, position);
            return view;
        }
    }
}

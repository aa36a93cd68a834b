/*
 * Lets the user set the room type of one entry in ListDataJumlahKamarRaldania, choosing from a
 * fixed list of Single, Twin and Double. The target index arrives as a string extra named
 * "Position". Tapping a type copies its JenisKamar into that entry and closes the screen.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using RenreTix.Adapter;

namespace RenreTix.HotelRaldania
{
    [Activity(Label = "HotelPilisJenisKamarActivity", Theme = "@style/MyTheme.Base")]
    public class HotelPilisJenisKamarActivity : Activity
    {
        CustomListHotelJenisKamarWisata adapter;
        /// <summary>
        /// Holds the index into ListDataJumlahKamarRaldania of the room being edited; it is read
        /// once in OnCreate.
        /// </summary>
        int Position;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.HotelPilihJenisKamar);

            ImageButton BtArrow = FindViewById<ImageButton>(Resource.Id.IbArrow);
            ListView LvJenisKamar = FindViewById<ListView>(Resource.Id.LvJKamar);

            Utils.ChangeColorStatusBar(this);

            // A missing extra gives null, which Convert.ToInt32 turns into 0, while text that is
            // not a number throws.
            Position = System.Convert.ToInt32(Intent.GetStringExtra("Position"));

            AddJenisKamar();

            adapter = new CustomListHotelJenisKamarWisata(List.ListDataJenisHotelKamarRaldania.Items);

            LvJenisKamar.Adapter = adapter;
            LvJenisKamar.ItemClick += LvJenisKamar_ItemClick;

            BtArrow.Click += delegate
            {
                OnBackPressed();
            };
        }

        private void LvJenisKamar_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position must be a valid index into ListDataJumlahKamarRaldania, or this write
            // throws.
            List.ListDataJumlahKamarRaldania.Items[Position].JenisKamar = List.ListDataJenisHotelKamarRaldania.Items[e.Position].JenisKamar;
            OnBackPressed();
        }

        /// <summary>
        /// Rebuilds the shared list from empty on every visit, so the three types never accumulate.
        /// The add order fixes e.Position: 0 is Single, 1 is Twin and 2 is Double.
        /// </summary>
        private void AddJenisKamar()
        {
            List.ListDataJenisHotelKamarRaldania.Items.Clear();
            List.ListDataJenisHotelKamarRaldania.Items.Add(new List.JenisHotelKamarRaldania()
            {
                JenisKamar = "Single"
            });

            List.ListDataJenisHotelKamarRaldania.Items.Add(new List.JenisHotelKamarRaldania()
            {
                JenisKamar = "Twin"
            });

            List.ListDataJenisHotelKamarRaldania.Items.Add(new List.JenisHotelKamarRaldania()
            {
                JenisKamar = "Double"
            });
        }
    }
}

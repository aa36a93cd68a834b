/*
 * Holds a record of three strings and converts it to and from the length-prefixed binary format.
 * The field order Tipe, IdOrder, Stiket is shared by the Deserializer constructor, SerializeTo and
 * data_tiket's writer.
 */
namespace RenreTix.DB
{
    class Tiket
    {
        public string Tipe;
        public string IdOrder;
        public string Stiket;

        public Tiket(string tipe,string idOrder, string stiket)
        {
            Tipe = tipe;
            IdOrder = idOrder;
            Stiket = stiket;
        }

        public Tiket(Deserializer s)
        {
            s.Extract(ref Tipe);
            s.Extract(ref IdOrder);
            s.Extract(ref Stiket);
        }

        public void SerializeTo(Serializer s)
        {
            s.Add(Tipe);
            s.Add(IdOrder);
            s.Add(Stiket);
        }
    }

    class data_tiket : DynamicBlockDB<Tiket>
    {
        public data_tiket(string filename) : base(filename) { LoadBlocks(); }

        /// <summary>
        /// Writes the fields in the same order as Tiket.SerializeTo, so changing the order in only
        /// one place would misread stored blocks.
        /// </summary>
        protected override byte[] TransformBlock(Tiket value)
        {
            Serializer s = new Serializer();
            s.Add(value.Tipe);
            s.Add(value.IdOrder);
            s.Add(value.Stiket);
            return s.ToArray();
        }

        protected override Tiket TransformBlock(byte[] block, int index, int count)
        {
            Deserializer d = new Deserializer(block, index, count);
            Tiket s = new Tiket(d);
            return s;
        }
    }
}

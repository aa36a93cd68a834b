/*
 * Pairs two strings into one record in the length-prefixed binary format. data_logweb writes
 * KodeBarcode first and UserAgen second, and reads them back in that order from a store that is
 * loaded on construction.
 */
namespace RenreTix.DB
{
    class LogWeb
    {
        public string KodeBarcode;
        public string UserAgen;

        public LogWeb(string kodeBarcode, string userAgen)
        {
            KodeBarcode = kodeBarcode;
            UserAgen = userAgen;
        }

        public LogWeb(Deserializer s)
        {
            s.Extract(ref KodeBarcode);
            s.Extract(ref UserAgen);
        }

        public void SerializeTo(Serializer s)
        {
            s.Add(KodeBarcode);
            s.Add(UserAgen);
        }
    }

    class data_logweb : DynamicBlockDB<LogWeb>
    {
        public data_logweb(string filename) : base(filename) { LoadBlocks(); }

        protected override byte[] TransformBlock(LogWeb value)
        {
            Serializer s = new Serializer();
            s.Add(value.KodeBarcode);
            s.Add(value.UserAgen);
            return s.ToArray();
        }

        /// <summary>
        /// Starts reading at the given index within the block array. Count is passed along to the
        /// Deserializer.
        /// </summary>
        protected override LogWeb TransformBlock(byte[] block, int index, int count)
        {
            Deserializer d = new Deserializer(block, index, count);
            LogWeb s = new LogWeb(d);
            return s;
        }
    }
}

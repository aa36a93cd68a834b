/*
 * Stores a single integer flag as a four-byte record. data_log turns each record into a block and
 * back for a store that is loaded when it is constructed.
 */
namespace RenreTix.DB
{
    class Log
    {
        public int IsFirst;

        public Log(int isfirst)
        {
            IsFirst = isfirst;
        }

        public Log(Deserializer s)
        {
            s.Extract(ref IsFirst);
        }

        public void SerializeTo(Serializer s)
        {
            s.Add(IsFirst);
        }
    }

    class data_log : DynamicBlockDB<Log>
    {
        public data_log(string filename) : base(filename) { LoadBlocks(); }

        /// <summary>
        /// Each block is exactly four bytes, the big-endian IsFirst value.
        /// </summary>
        protected override byte[] TransformBlock(Log value)
        {
            Serializer s = new Serializer();
            s.Add(value.IsFirst);
            return s.ToArray();
        }

        protected override Log TransformBlock(byte[] block, int index, int count)
        {
            Deserializer d = new Deserializer(block, index, count);
            Log s = new Log(d);
            return s;
        }
    }
}

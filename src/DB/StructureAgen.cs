/*
 * Holds one agent record as five strings and converts it to and from the shared binary format. The
 * order used by the Deserializer constructor must match the order used by SerializeTo and by
 * data_agent's writer. data_agent binds this record to a block store whose constructor calls
 * LoadBlocks.
 */
namespace RenreTix.DB
{
    class Agent
    {
        public string NoHP;
        public string Pin;
        public string KodeAgen;
        public string DeviceID;
        public string Keys;

        public Agent(string nohp, string pin, string kodeagen,string deviceID, string keys)
        {
            NoHP = nohp;
            Pin = pin;
            KodeAgen = kodeagen;
            DeviceID = deviceID;
            Keys = keys;
        }

        /// <summary>
        /// Reads the fields in the same order SerializeTo writes them. Reordering either side would
        /// shift every later field.
        /// </summary>
        public Agent(Deserializer s)
        {
            s.Extract(ref NoHP);
            s.Extract(ref Pin);
            s.Extract(ref KodeAgen);
            s.Extract(ref DeviceID);
            s.Extract(ref Keys);
        }

        public void SerializeTo(Serializer s)
        {
            s.Add(NoHP);
            s.Add(Pin);
            s.Add(KodeAgen);
            s.Add(DeviceID);
            s.Add(Keys);
        }
    }

    class data_agent : DynamicBlockDB<Agent>
    {
        public data_agent(string filename) : base(filename) { LoadBlocks(); }

        /// <summary>
        /// Repeats the field order of Agent.SerializeTo rather than calling it, so any change to
        /// the fields has to be made in both places.
        /// </summary>
        protected override byte[] TransformBlock(Agent value)
        {
            Serializer s = new Serializer();
            s.Add(value.NoHP);
            s.Add(value.Pin);
            s.Add(value.KodeAgen);
            s.Add(value.DeviceID);
            s.Add(value.Keys);
            return s.ToArray();
        }

        protected override Agent TransformBlock(byte[] block, int index, int count)
        {
            Deserializer d = new Deserializer(block, index, count);
            Agent s = new Agent(d);
            return s;
        }
    }
}

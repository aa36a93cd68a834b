using System.Collections.Generic;
using System.IO;

namespace RenreTix.DB
{
    // A record store kept in one file as a run of blocks, each a big-endian int32 length and
    // the bytes TransformBlock made of one record. Every change rewrites the file, so a new
    // store on the same file reads what the last one wrote.
    abstract class DynamicBlockDB<T>
    {
        private readonly string m_filename;
        private readonly List<T> m_items = new List<T>();

        protected DynamicBlockDB(string filename)
        {
            m_filename = filename;
        }

        protected abstract byte[] TransformBlock(T value);

        protected abstract T TransformBlock(byte[] block, int index, int count);

        protected void LoadBlocks()
        {
            lock (m_items)
            {
                m_items.Clear();
                if (!File.Exists(m_filename))
                {
                    File.WriteAllBytes(m_filename, new byte[0]);
                    return;
                }
                byte[] data = File.ReadAllBytes(m_filename);
                Deserializer d = new Deserializer(data);
                while (data.Length - d.Index >= 4)
                {
                    int count = 0;
                    d.Extract(ref count);
                    // A cut-off last block is dropped.
                    if (count < 0 || count > data.Length - d.Index)
                        break;
                    m_items.Add(TransformBlock(data, d.Index, count));
                    d.Index += count;
                }
            }
        }

        public int Count
        {
            get { lock (m_items) return m_items.Count; }
        }

        public T this[int index]
        {
            get { lock (m_items) return m_items[index]; }
            set
            {
                lock (m_items)
                {
                    m_items[index] = value;
                    Save();
                }
            }
        }

        public void Add(T value)
        {
            lock (m_items)
            {
                m_items.Add(value);
                Save();
            }
        }

        public void RemoveAt(int index)
        {
            lock (m_items)
            {
                m_items.RemoveAt(index);
                Save();
            }
        }

        private void Save()
        {
            Serializer s = new Serializer();
            foreach (T item in m_items)
                s.AddBytes(TransformBlock(item));
            string temp = m_filename + ".tmp";
            File.WriteAllBytes(temp, s.ToArray());
            if (File.Exists(m_filename))
                File.Delete(m_filename);
            File.Move(temp, m_filename);
        }
    }
}

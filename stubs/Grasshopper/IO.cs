// Stand-in for the visual-programming host's file IO (GH_IO), written from the plug-in's calls: named items in an in-memory archive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GH_IO.Serialization
{
    public interface GH_ISerializable
    {
        bool Write(GH_IWriter writer);
        bool Read(GH_IReader reader);
    }

    public interface GH_IWriter
    {
        void SetString(string itemName, string itemValue);
        void SetInt32(string itemName, int itemValue);
        void SetDouble(string itemName, double itemValue);
        void SetBoolean(string itemName, bool itemValue);
        void SetByteArray(string itemName, byte[] itemValue);
        GH_IWriter CreateChunk(string chunkName);
    }

    public interface GH_IReader
    {
        bool ItemExists(string itemName);
        string GetString(string itemName);
        int GetInt32(string itemName);
        double GetDouble(string itemName);
        bool GetBoolean(string itemName);
        byte[] GetByteArray(string itemName);
        bool TryGetString(string itemName, ref string value);
        GH_IReader FindChunk(string chunkName);
    }

    [Serializable]
    public class GH_Chunk : GH_IWriter, GH_IReader
    {
        readonly Dictionary<string, object> m_items = new Dictionary<string, object>();
        readonly Dictionary<string, GH_Chunk> m_chunks = new Dictionary<string, GH_Chunk>();

        public void SetString(string itemName, string itemValue) => m_items[itemName] = itemValue;
        public void SetInt32(string itemName, int itemValue) => m_items[itemName] = itemValue;
        public void SetDouble(string itemName, double itemValue) => m_items[itemName] = itemValue;
        public void SetBoolean(string itemName, bool itemValue) => m_items[itemName] = itemValue;
        public void SetByteArray(string itemName, byte[] itemValue) => m_items[itemName] = itemValue;
        public GH_IWriter CreateChunk(string chunkName) => m_chunks[chunkName] = new GH_Chunk();

        public bool ItemExists(string itemName) => m_items.ContainsKey(itemName);
        public string GetString(string itemName) => (string)m_items[itemName];
        public int GetInt32(string itemName) => (int)m_items[itemName];
        public double GetDouble(string itemName) => (double)m_items[itemName];
        public bool GetBoolean(string itemName) => (bool)m_items[itemName];
        public byte[] GetByteArray(string itemName) => (byte[])m_items[itemName];
        public GH_IReader FindChunk(string chunkName) => m_chunks.TryGetValue(chunkName, out GH_Chunk c) ? c : null;

        public bool TryGetString(string itemName, ref string value)
        {
            if (!(m_items.TryGetValue(itemName, out object o) && o is string s))
                return false;
            value = s;
            return true;
        }
    }

    public class GH_Archive
    {
        GH_Chunk m_root = new GH_Chunk();

        public bool AppendObject(GH_ISerializable obj, string name) => obj.Write(m_root.CreateChunk(name));

        public bool ExtractObject(GH_ISerializable obj, string name)
        {
            GH_IReader chunk = m_root.FindChunk(name);
            return chunk != null && obj.Read(chunk);
        }

        public byte[] Serialize_Binary()
        {
            var stream = new MemoryStream();
            // Written with the .NET BinaryFormatter over the chunk objects, so only this stub's
            // own bytes read back; the host's archive writes its own binary layout.
            new BinaryFormatter().Serialize(stream, m_root);
            return stream.ToArray();
        }

        public bool Deserialize_Binary(byte[] data)
        {
            m_root = (GH_Chunk)new BinaryFormatter().Deserialize(new MemoryStream(data));
            return true;
        }
    }
}

/*
 * Keeps named int, float, bool and string settings in memory and loads or saves them as one binary
 * file. DataContainer pairs names with values, and DataManager holds one container per type behind
 * a single shared instance. Load and Save walk the four sections in the same fixed order: int,
 * then float, then bool, then string. A change to one method must be mirrored in the other. Load
 * records the path that a later Save with no argument writes back to.
 */
using System;
using System.IO;
using System.Text;

namespace CaldeVan
{
    /// <summary>
    /// Maps names to values with two parallel lists whose entries at the same index belong
    /// together. Lookups scan linearly with ordinal string equality, and entries keep the order
    /// they were first set in.
    /// </summary>
    class DataContainer<T>
    {
        System.Collections.Generic.List<string> m_Names;
        System.Collections.Generic.List<T> m_Values;



        public T this[string name]
        {
            get
            {
                return Get(name);
            }

            set
            {
                Set(name, value);
            }
        }



        public DataContainer()
        {
            m_Names = new System.Collections.Generic.List<string>();
            m_Values = new System.Collections.Generic.List<T>();
        }



        /// <summary>
        /// A missing name returns default(T): 0, 0f, false or null. A caller can't tell a missing
        /// entry from a stored default.
        /// </summary>
        public T Get(string name)
        {
            for (int i = 0; i < m_Names.Count; i++)
                if (m_Names[i] == name)
                    return m_Values[i];

            return default(T);
        }

        /// <summary>
        /// Overwrites an existing name's value in place or appends a new pair, so each name appears
        /// at most once and keeps its first position.
        /// </summary>
        public void Set(string name, T value)
        {
            for (int i = 0; i < m_Names.Count; i++)
            {
                if (m_Names[i] == name)
                {
                    m_Values[i] = value;
                    return;
                }
            }

            m_Names.Add(name);
            m_Values.Add(value);
        }

        public bool Contains(string name)
        {
            return m_Names.Contains(name);
        }

        public void Clear()
        {
            m_Names.Clear();
            m_Values.Clear();
        }

        /// <summary>
        /// ToArray returns copies, so Save can iterate the names while reading values by name.
        /// </summary>
        public string[] GetNames()
        {
            return m_Names.ToArray();
        }

        public T[] GetValues()
        {
            return m_Values.ToArray();
        }
    }



    public class DataManager
    {
        /// <summary>
        /// Created on the first read of Instance and shared afterwards.
        /// </summary>
        static DataManager s_Instance;

        string m_File;

        DataContainer<int> m_Integers;
        DataContainer<float> m_Floats;
        DataContainer<bool> m_Bools;
        DataContainer<string> m_Strings;



        public static DataManager Instance
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = new DataManager();

                return s_Instance;
            }
        }

        public string File
        {
            get
            {
                return m_File;
            }
        }



        DataManager()
        {
            m_Integers = new DataContainer<int>();
            m_Floats = new DataContainer<float>();
            m_Bools = new DataContainer<bool>();
            m_Strings = new DataContainer<string>();
        }



        /// <summary>
        /// Merges the file into what is already held: file entries overwrite same-named ones and
        /// other entries stay. Call Clear first for a fresh load.
        /// </summary>
        public void Load(string file)
        {
            m_File = file;
            using (BinaryReader br = new BinaryReader(System.IO.File.Open(m_File, FileMode.Open, FileAccess.Read)))
            {
                // Each section is an Int32 count, then for each entry an Int32 byte length, that
                // many ASCII name bytes, and the value. For example, one int named ab with value 5
                // is stored as count 1, length 2, the bytes a and b, then 5 as four bytes.
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    int length = br.ReadInt32();
                    byte[] b = br.ReadBytes(length);
                    string name = Encoding.ASCII.GetString(b);
                    m_Integers[name] = br.ReadInt32();
                }

                count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    int length = br.ReadInt32();
                    byte[] b = br.ReadBytes(length);
                    string name = Encoding.ASCII.GetString(b);
                    m_Floats[name] = br.ReadSingle();
                }

                count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    int length = br.ReadInt32();
                    byte[] b = br.ReadBytes(length);
                    string name = Encoding.ASCII.GetString(b);
                    m_Bools[name] = br.ReadBoolean();
                }

                count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    int length = br.ReadInt32();
                    byte[] b = br.ReadBytes(length);
                    string name = Encoding.ASCII.GetString(b);

                    // String values carry their own Int32 byte length after the name, unlike the
                    // fixed-size values of the other sections.
                    length = br.ReadInt32();
                    b = br.ReadBytes(length);
                    m_Strings[name] = Encoding.ASCII.GetString(b);
                }
            }
        }

        /// <summary>
        /// An empty or omitted path writes to the file last given to Load. FileMode.Create
        /// truncates or creates that file, so it is rewritten whole.
        /// </summary>
        public void Save(string file = "")
        {
            string save = "";
            if (string.IsNullOrEmpty(file))
                save = m_File;
            else
                save = file;

            using (BinaryWriter bw = new BinaryWriter(System.IO.File.Open(save, FileMode.Create, FileAccess.Write)))
            {
                string[] names = m_Integers.GetNames();
                bw.Write(names.Length);
                for (int i = 0; i < names.Length; i++)
                {
                    // Names and strings are stored as ASCII, and a character outside ASCII is
                    // written as ?, which Load then reads back.
                    byte[] b = Encoding.ASCII.GetBytes(names[i]);
                    bw.Write(b.Length);
                    bw.Write(b);

                    bw.Write(m_Integers[names[i]]);
                }

                names = m_Floats.GetNames();
                bw.Write(names.Length);
                for (int i = 0; i < names.Length; i++)
                {
                    byte[] b = Encoding.ASCII.GetBytes(names[i]);
                    bw.Write(b.Length);
                    bw.Write(b);

                    bw.Write(m_Floats[names[i]]);
                }

                names = m_Bools.GetNames();
                bw.Write(names.Length);
                for (int i = 0; i < names.Length; i++)
                {
                    byte[] b = Encoding.ASCII.GetBytes(names[i]);
                    bw.Write(b.Length);
                    bw.Write(b);

                    bw.Write(m_Bools[names[i]]);
                }

                names = m_Strings.GetNames();
                bw.Write(names.Length);
                for (int i = 0; i < names.Length; i++)
                {
                    byte[] b = Encoding.ASCII.GetBytes(names[i]);
                    bw.Write(b.Length);
                    bw.Write(b);

                    b = Encoding.ASCII.GetBytes(m_Strings[names[i]]);
                    bw.Write(b.Length);
                    bw.Write(b);
                }
            }
        }

        public void SetInt(string name, int value)
        {
            m_Integers[name] = value;
        }

        public int GetInt(string name)
        {
            return m_Integers[name];
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return m_Floats[name];
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return m_Bools[name];
        }

        public void SetString(string name, string value)
        {
            m_Strings[name] = value;
        }

        public string GetString(string name)
        {
            return m_Strings[name];
        }

        /// <summary>
        /// Keeps the file path, so a following Save writes a file of four zero counts.
        /// </summary>
        public void Clear()
        {
            m_Integers.Clear();
            m_Floats.Clear();
            m_Bools.Clear();
            m_Strings.Clear();
        }
    }
}

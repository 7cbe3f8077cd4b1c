/*
 * Saves a DataStorageObj subclass to a file with BinaryFormatter and reads it back. Saving passes
 * serialization errors to the caller after closing the file, while loading returns null when
 * deserialization fails.
 */
using System;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace DataMgr
{
    public class Serializer
    {

        public void SerializeObject(string sFile, DataStorageObj obj)
        {
            // FileMode.Create replaces any existing file.
            Stream fStream = File.Open(sFile, FileMode.Create);
            BinaryFormatter serializer = new BinaryFormatter();

            try
            {
                serializer.Serialize(fStream, obj);
            }
            catch
            {
                fStream.Close();
                throw;
            }

            fStream.Close();
        }

        public DataStorageObj DeSerializeObject(string sFile)
        {
            DataStorageObj ret = null;

            Stream fStream = File.Open(sFile, FileMode.Open);
            BinaryFormatter deserializer = new BinaryFormatter();

            try
            {
                // Deserialization errors and a failed cast are swallowed and leave ret null; a
                // missing file still throws from File.Open above.
                ret = (DataStorageObj)deserializer.Deserialize(fStream);
            }
            catch
            {

            }

            fStream.Close();
            return ret;
        }
    }

    //Abstract Class Derived From ISerializable
    //so that in the future something beyond Binary Serialization
    //could be done --- but for now the Binary Serialization works great
    [Serializable]
    public abstract class DataStorageObj : ISerializable
    {



        #region ISerializable Members

        /// <summary>
        /// Subclasses write their own fields into info; under ISerializable, BinaryFormatter
        /// rebuilds them through a constructor taking SerializationInfo and StreamingContext.
        /// </summary>
        public abstract void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt);

        #endregion
    }

}

/*
 * Deep-copies an object by serializing it with DataContractSerializer into memory and reading it
 * back, logging a warning and returning default(T) if either step throws.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Common.Util;

namespace Common.Helper
{
    public static class DataContractDeepCloneExtension
    {
        public static T DeepClone<T>(this T obj)
        {
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    DataContractSerializer ser = new DataContractSerializer(typeof(T));
                    ser.WriteObject(memoryStream, obj);
                    // Rewinds so that ReadObject starts at the first written byte instead of at
                    // the end of the stream.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    return (T)ser.ReadObject(memoryStream);
                }
            }
            catch (Exception)
            {
                D.LogW("DeepClone of type " + typeof(T) + " failed!");
                return default(T);
            }
        }
    }
}

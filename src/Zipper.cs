/*
 * Packs data as Base64 text holding a four-byte length header followed by BZip2-compressed bytes,
 * and unpacks it again. The Zip methods build this format. UnzipString reverses it, and the load
 * and save helpers join it with Newtonsoft JSON and file IO so that objects of type T round-trip
 * through disk.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.BZip2;
using System.IO;
using System;
using System.Text;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Newtonsoft.Json;

[System.Serializable]
public class Zipper<T>
{
    /// <summary>
    /// For "abc", the three UTF-8 bytes give the header 03 00 00 00 (BinaryWriter writes
    /// little-endian), then the compressed bytes follow, and the whole buffer is Base64-encoded.
    /// </summary>
    public static string ZipString(string sBuffer)
    {
        MemoryStream ms = null;
        BZip2OutputStream stream = null;
        String content = string.Empty;
        try
        {
            ms = new MemoryStream();
            byte[] bytes = Encoding.UTF8.GetBytes(sBuffer);
            // This counts UTF-8 bytes, not characters, so "é" gives a length of 2.
            int nLength = bytes.Length;

            using (BinaryWriter binW = new BinaryWriter(ms, Encoding.UTF8))
            {
                binW.Write(nLength);
                stream = new BZip2OutputStream(ms);
                stream.Write(bytes, 0, nLength);
                // Closing the BZip2 stream flushes the last compressed block before ToArray is
                // called. MemoryStream.ToArray still returns the contents after the stream is
                // closed.
                stream.Close();
                content = Convert.ToBase64String(ms.ToArray());
                ms.Close();
                binW.Close();
            }
        }
        finally
        {
            // Dispose of anything we allocated that hasn't been disposed of yet
            if (stream != null)
                stream.Dispose();
            if (ms != null)
                ms.Dispose();
        }

        return content;
    }

    /// <summary>
    /// Writes the same header-plus-BZip2 Base64 format as ZipString, but takes the raw bytes
    /// directly.
    /// </summary>
    public static string ZipBytes(byte[] sBuffer)
    {
        MemoryStream ms = null;
        BZip2OutputStream stream = null;
        String content = string.Empty;
        try
        {
            ms = new MemoryStream();
            int nLength = sBuffer.Length;

            using (BinaryWriter binW = new BinaryWriter(ms, Encoding.UTF8))
            {
                binW.Write(nLength);
                stream = new BZip2OutputStream(ms);
                stream.Write(sBuffer, 0, nLength);
                stream.Close();
                content = Convert.ToBase64String(ms.ToArray());
                ms.Close();
                binW.Close();
            }
        }
        finally
        {
            // Dispose of anything we allocated that hasn't been disposed of yet
            if (stream != null)
                stream.Dispose();
            if (ms != null)
                ms.Dispose();
        }

        return content;
    }

    /// <summary>
    /// Expects the Base64 text that ZipString or ZipBytes produce, and decodes the result as UTF-8.
    /// </summary>
    public static string UnzipString(string compbytes)
    {
        string decompstr;

        MemoryStream ms = null;
        BZip2InputStream stream = null;
        try
        {
            ms = new MemoryStream(Convert.FromBase64String(compbytes));

            using (BinaryReader br = new BinaryReader(ms, Encoding.UTF8))
            {
                // The header is read before the BZip2 stream wraps the MemoryStream, so
                // decompression starts right after the four length bytes.
                int nLength = br.ReadInt32();
                stream = new BZip2InputStream(ms);
                byte[] buffer = new byte[nLength];
                stream.Read(buffer, 0, buffer.Length);
                stream.Close();
                ms.Close();
                decompstr = Encoding.UTF8.GetString(buffer);
                br.Close();
            }
        }
        finally
        {
            // Dispose of anything we allocated that hasn't been disposed of yet
            if (stream != null)
                stream.Dispose();
            if (ms != null)
                ms.Dispose();
        }

        return decompstr;
    }

    /// <summary>
    /// Returns default(T) when the file is missing. Both read modes produce the same Base64 text,
    /// which is then unzipped and parsed as JSON into T.
    /// </summary>
    public static T LoadDataFromFile(string source, bool asByte = false)
    {
        T deserializeObject;

        if (File.Exists(source))
        {
            string content = string.Empty;

            if (asByte == true)
            {
                byte[] readfile = File.ReadAllBytes(source);
                content = Encoding.UTF8.GetString(readfile);
            }
            else
            {
                content = File.ReadAllText(source, Encoding.UTF8);
            }

            deserializeObject = JsonConvert.DeserializeObject<T>(UnzipString(content));


            return deserializeObject;
        }

        return default(T);
    }

    /// <summary>
    /// Does the same as LoadDataFromFile, but takes the Base64 text directly instead of a path.
    /// </summary>
    public static T LoadData(string data)
    {
        T deserializeObject;

        deserializeObject = JsonConvert.DeserializeObject<T>(UnzipString(data));

        return deserializeObject;
    }

    /// <summary>
    /// The file ends up holding the UTF-8 bytes of the Base64 text, which is the shape
    /// LoadDataFromFile reads back.
    /// </summary>
    public static void SaveObject(string filePath, T data)
    {
        // extact our string we can write to disk

        string contents = JsonConvert.SerializeObject(data);

        // convert string to byte array

        byte[] dataBytes = Encoding.UTF8.GetBytes(ZipString(contents));

        // write out bytes to file
        File.WriteAllBytes(filePath, dataBytes);
    }

    /// <summary>
    /// Stores the Base64 form of the zipped bytes rather than the raw compressed stream.
    /// </summary>
    public static void ZipAndSaveData(string filePath, byte[] data)
    {

        // write out bytes to file
        File.WriteAllBytes(filePath, Encoding.UTF8.GetBytes(ZipBytes(data)));
    }

    /// <summary>
    /// data must be in the Zipper Base64 format. The unzipped text is written back out as UTF-8.
    /// </summary>
    public static void UnzipAndSaveData(string filePath, string data)
    {
        string unZippedString = UnzipString(data);

        // convert to bytes
        byte[] dataBytes = Encoding.UTF8.GetBytes(unZippedString);

        // write out bytes to file
        File.WriteAllBytes(filePath, dataBytes);
    }

    /// <summary>
    /// The source file must hold Zipper Base64 text, as written by SaveObject or ZipAndSaveData.
    /// </summary>
    public static void UnzipAndSaveFile(string sourcePath, string destinationPath)
    {
        string unZippedString = UnzipString(Encoding.UTF8.GetString(File.ReadAllBytes(sourcePath)));

        // write out bytes to file
        File.WriteAllBytes(destinationPath, Encoding.UTF8.GetBytes(unZippedString));
    }
}

/*
 * Loads assemblies stored as manifest resources of the executing assembly and keeps each under its
 * full name for Get to return. Load first loads straight from the resource bytes. If that throws,
 * it writes the bytes to a file of the given name in the temp folder, unless an identical file is
 * already there, and loads from that file. A missing resource throws, and Get returns null for an
 * unknown name or before any Load.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.IO;

public class EmbeddedAssembly
{
    /// <summary>
    /// Created by the first Load; Get treats null and empty alike and returns null.
    /// </summary>
    static Dictionary<string, Assembly> dic = null;

    public static void Load(string embeddedResource, string fileName)
    {
        if (dic == null)
            dic = new Dictionary<string, Assembly>();

        byte[] ba = null;
        Assembly asm = null;

        using (Stream stm = Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedResource))
        {
            if (stm == null)
                throw new Exception(embeddedResource + " is not found in Embedded Resources.");

            ba = new byte[(int)stm.Length];
            stm.Read(ba, 0, (int)stm.Length);
            try
            {
                asm = Assembly.Load(ba);
                // A second Load of the same assembly makes Add throw here, which also enters the
                // catch. The second Add there then throws to the caller.
                dic.Add(asm.FullName, asm);
                return;
            }
            catch
            {

                bool fileOk = false;
                string tempFileName = "";

                using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
                {
                    // The hex SHA-1 of the resource is compared with that of any file already at
                    // the temp path. A matching file is loaded as it is; a differing or absent one
                    // is written from the resource bytes first.
                    string fileHash = BitConverter.ToString(sha1.ComputeHash(ba)).Replace("-", string.Empty);
                    tempFileName = Path.GetTempPath() + fileName;

                    if (File.Exists(tempFileName))
                    {
                        byte[] bb = File.ReadAllBytes(tempFileName);
                        string fileHash2 = BitConverter.ToString(sha1.ComputeHash(bb)).Replace("-", string.Empty);
                        if (fileHash == fileHash2)
                        {
                            fileOk = true;
                        }
                        else
                        {
                            fileOk = false;
                        }
                    }
                    else
                    {
                        fileOk = false;
                    }
                }

                if (!fileOk)
                {

                    File.WriteAllBytes(tempFileName, ba);
                }
                asm = Assembly.LoadFile(tempFileName);
                dic.Add(asm.FullName, asm);
            }
        }
    }

    public static Assembly Get(string assemblyFullName)
    {
        if (dic == null || dic.Count == 0)
            return null;

        if (dic.ContainsKey(assemblyFullName))
            return dic[assemblyFullName];

        return null;
    }
}

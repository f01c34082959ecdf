/*
 * Hash helpers plus a loader for an XML hash manifest. String MD5 comes back as lowercase hex,
 * while file hashes through ComputeHash come back as uppercase hex without dashes, so comparisons
 * must match case. LoadHashTable fills a list of file entries and a per-folder file count.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography;

public class FileHashInfo
{
    public string fileName;
    public string pathName;
    public string fullPath;
    public string hashCode;
    public int size;
    public bool exist;
}

public static class FileHashUtil
{
    public static string ComputeMD5ByString(string str)
    {
        // ASCII encoding turns each non-ASCII character into '?', so different non-ASCII strings
        // can share one hash.
        byte[] octets = System.Text.Encoding.ASCII.GetBytes(str);
        using (var md5 = MD5.Create())
        {
            var hash = md5.ComputeHash(octets);
            var sb = new StringBuilder();
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }

    // 파일 m5d 값 구하기
    public static string ComputeMD5Hash(string FilePath)
    {
        return ComputeHash(FilePath, new MD5CryptoServiceProvider());
    }

    // sha-1 구하기
    public static string ComputeSHA1Hash(string FilePath)
    {
        return ComputeHash(FilePath, new SHA1CryptoServiceProvider());
    }

    public static string ComputeHash(string FilePath, HashAlgorithm Algorithm)
    {
        string hs = string.Empty;

        // 파일 열기
        var stream = File.OpenRead(FilePath);

        try
        {
            var hashByte = Algorithm.ComputeHash(stream);

            // 얻어진 바이트 결과 String 으로 변환
            hs = BitConverter.ToString(hashByte).Replace("-", string.Empty);
        }
        finally
        {
            stream.Close();
        }

        return hs;
    }

    /// <summary>
    /// Expects a root Data element whose children each hold FileName, HashCode, SavePath and Size;
    /// a missing child makes InnerText throw. Both output collections are cleared first.
    /// </summary>
    public static void LoadHashTable(string a_kPath, ref List<FileHashInfo> fileHashInfos, ref Dictionary<string, int> fileCountPerPath)
    {
        fileHashInfos.Clear();
        fileCountPerPath.Clear();

        XmlDocument xml = new XmlDocument();
        // A null resolver stops the document from fetching external resources while it is parsed.
        xml.XmlResolver = null;
        using (StreamReader txtLoad = new StreamReader(a_kPath))
        {
            xml.LoadXml(txtLoad.ReadToEnd());
        }

        XmlNode root = xml.SelectSingleNode("Data");

        foreach (XmlNode file in root)
        {
            XmlNode nodeFileName = file.SelectSingleNode("FileName");
            XmlNode nodeHashCode = file.SelectSingleNode("HashCode");
            XmlNode nodeSavePath = file.SelectSingleNode("SavePath");
            XmlNode nodeSize = file.SelectSingleNode("Size");

            FileHashInfo hashInfo = new FileHashInfo();
            hashInfo.fileName = nodeFileName.InnerText;
            hashInfo.pathName = nodeSavePath.InnerText;
            // Plain concatenation, so SavePath must already end with its separator.
            hashInfo.fullPath = hashInfo.pathName + hashInfo.fileName;
            hashInfo.hashCode = nodeHashCode.InnerText;
            hashInfo.size = int.Parse(nodeSize.InnerText);
            hashInfo.exist = false;
            fileHashInfos.Add(hashInfo);

            // 폴더별 개수 파악
            int nValue;
            // Counts entries per SavePath; three files under one folder leave that folder's value
            // at 3.
            if (fileCountPerPath.TryGetValue(hashInfo.pathName, out nValue) == true)
            {
                fileCountPerPath[hashInfo.pathName] = nValue + 1;
            }
            else
            {
                fileCountPerPath.Add(hashInfo.pathName, 1);
            }
        }
    }
}

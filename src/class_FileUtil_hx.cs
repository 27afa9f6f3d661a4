/*
 * Static file helpers: reading and writing text, listing and copying folders recursively while
 * leaving out chosen extensions, key=value property files, and a pair of byte transforms.
 * SetProperty ties the property helpers together by parsing with ReadPropertyFromPath and
 * rewriting through WriteFile. 加密Bundle and 解密Bundle undo each other when given the same password,
 * len_ and offset_.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class class_FileUtil_hx
{
    #region-------------------------------文件IO-------------------------------------
    /// <summary>
    /// 写入文件
    /// </summary>
    /// <param name="info">文件内容</param>
    /// <param name="filePath">文件路径</param>
    public static void WriteFile(string info, string filePath)
    {
        // Creates or overwrites the file as UTF-8; the folder must already exist.
        StreamWriter sw = new StreamWriter(filePath);
        sw.Write(info);
        sw.Close();
    }

    /// <summary>
    /// 读取文件
    /// </summary>
    /// <param name="filePath">文件路径</param>
    /// <returns>文件内容，不存在则返回null</returns>
    public static string ReadFile(string filePath)
    {
        // A missing file gives null, while an existing empty file gives an empty string.
        string res = null;
        if (File.Exists(filePath))
        {
            StreamReader sr = new StreamReader(filePath);
            res = sr.ReadToEnd();
            sr.Close();
        }
        return res;
    }
    #endregion

    #region--------------- 遍历文件夹  ---------------------
    /// <summary>
    /// 递归遍历文件夹
    /// </summary>
    /// <param name="path">基目录</param>
    /// <param name="allFilePath">文件路径列表</param>
    public static void RecursiveDir(string path, ref List<string> allFilePath, bool isFirstRun = true)
    {
        // Only the outermost call clears the list; the recursive calls pass false and keep
        // appending to it.
        if (isFirstRun)
        {
            if (allFilePath.Count > 0)
            {
                allFilePath.TrimExcess();
                allFilePath.Clear();
            }
        }

        string[] files = System.IO.Directory.GetFiles(path);
        string[] dirs = System.IO.Directory.GetDirectories(path);
        // Subfolders are listed before this folder's own files: for a/x.txt and a/b/y.txt,
        // a/b/y.txt comes first.
        foreach (var d in dirs)
        {
            RecursiveDir(d, ref allFilePath, false);
        }

        foreach (var f in files)
        {
            string ext = Path.GetExtension(f);
            // Unity .meta files are left out; the match is case-sensitive.
            if (ext.Equals(".meta"))
            {
                continue;
            }
            allFilePath.Add(f.Replace('\\', '/'));
        }
    }
    #endregion

    #region--------------------- 复制文件夹 ------------------------

    /// <summary>
    /// 复制文件夹（及文件夹下所有子文件夹和文件）
    /// </summary>
    /// <param name="sourceDir">待复制的文件夹路径</param>
    /// <param name="desDir">目标路径</param>
    public static void CopyDir(string sourceDir, string desDir, List<string> kicks)
    {

        DirectoryInfo dir = new DirectoryInfo(sourceDir);
        DirectoryInfo target = new DirectoryInfo(desDir);
        // A missing source does nothing and creates no target folder.
        if (!dir.Exists)
        {
            return;
        }
        if (!target.Exists)
        {
            target.Create();
        }

        DirectoryInfo[] subDirs = dir.GetDirectories();
        if (subDirs != null && subDirs.Length > 0)
        {
            for (int i = 0; i < subDirs.Length; i++)
            {
                // Each subfolder is copied into the folder of the same name under desDir, with the
                // same kicks list.
                CopyDir(subDirs[i].FullName, desDir + "/" + subDirs[i].Name, kicks);
            }
        }

        FileInfo[] files = dir.GetFiles();
        if (files != null && files.Length > 0)
        {
            for (int i = 0; i < files.Length; i++)
            {
                // With no kicks every file is copied. Extensions are matched with their dot and
                // case, as in ".meta".
                if (kicks != null && kicks.Contains(files[i].Extension))
                {
                    continue;
                }
                // Existing target files are overwritten.
                File.Copy(files[i].FullName, desDir + "/" + files[i].Name, true);
            }
        }
    }
    #endregion

    public static bool func_Exist_hx(string path)
    {
        return File.Exists(path) || Directory.Exists(path);
    }

    public static void func_CreateFile_hx(string path)
    {
        // The parent folder is made first because File.Create needs it. The stream is closed at
        // once, leaving an empty file; an existing file is cut to zero length.
        string dir_Name = Path.GetDirectoryName(path);
        if (!Directory.Exists(dir_Name))
        {
            Directory.CreateDirectory(dir_Name);
        }
        File.Create(path).Close();
    }

    /// <summary>
    /// 解析config
    /// </summary>
    /// <param name="proText">文件内容</param>
    /// <returns></returns>
    public static Dictionary<string, string> ReadProperty(string proText)
    {
        Dictionary<string, string> property = new Dictionary<string, string>();
        // Lines are split on \n only; with \r\n endings, Trim removes the leftover \r.
        string[] lines = proText.Split(new string[] { "\n" }, StringSplitOptions.None);
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].StartsWith("//"))
            {
                continue;
            }
            // Exactly one = is required: a=b=c, a line without =, or the empty line after a final
            // \n is logged as an error and skipped.
            string[] parts = lines[i].Split(new string[] { "=" }, StringSplitOptions.None);
            if (parts.Length == 2)
            {
                string key = parts[0].Trim();
                string value = parts[1].Trim();
                // A repeated key makes Add throw.
                property.Add(key, value);
                Debug.Log("load product : " + key + "   " + value);
            }
            else
            {
                Debug.LogError("格式错误！正确格式为 key=value");
            }
        }

        return property;
    }

    /// <summary>
    /// 从文件路径解析config文件
    /// </summary>
    /// <param name="filePath">文件路径</param>
    /// <returns></returns>
    public static Dictionary<string, string> ReadPropertyFromPath(string filePath)
    {
        Dictionary<string, string> property = new Dictionary<string, string>();
        // A missing file gives an empty dictionary, not null.
        if (File.Exists(filePath))
        {
            string line = null;
            using StreamReader sr = new StreamReader(filePath);
            // Unlike ReadProperty, this skips malformed lines without logging them; a repeated key
            // still throws at Add.
            while ((line = sr.ReadLine()) != null)
            {
                if (line.StartsWith("//"))
                {
                    continue;
                }
                string[] parts = line.Split(new string[] { "=" }, StringSplitOptions.None);
                if (parts.Length == 2)
                {
                    string key = parts[0].Trim();
                    string value = parts[1].Trim();
                    property.Add(key, value);
                    Debug.Log("load product : " + key + "   " + value);
                }
            }
            sr.Close();
        }

        return property;
    }

    public static void SetProperty(string key, string val, string filePath)
    {
        // Only an existing key is changed; a new key is not added. Comment lines and malformed
        // lines are lost on rewrite, and a missing file is written back as an empty one.
        Dictionary<string, string> prop = ReadPropertyFromPath(filePath);
        if (prop.ContainsKey(key))
        {
            prop[key] = val;
        }
        StringBuilder sb = new StringBuilder();
        foreach (var p in prop)
        {
            sb.Append(p.Key + "=" + p.Value + "\n");
        }
        WriteFile(sb.ToString(), filePath);
    }

    /// <summary>
    /// Replaces the whole file with one key=value line per pair, each ending in \n.
    /// </summary>
    public static void WritePorperty(Dictionary<string, string> prop, string filePath)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var p in prop)
        {
            sb.Append(p.Key + "=" + p.Value + "\n");
        }
        WriteFile(sb.ToString(), filePath);
    }

    /// <summary>
    /// Lines are returned without their endings; a missing file gives an empty list.
    /// </summary>
    public static List<string> ReadLines(string filePath)
    {
        List<string> lines = new List<string>();
        if (File.Exists(filePath))
        {
            string line = null;
            StreamReader sr = new StreamReader(filePath);
            while ((line = sr.ReadLine()) != null)
            {
                lines.Add(line);
            }
            sr.Close();
        }

        return lines;
    }

    //乱码是前offset或后offset位
    //加密数据的前len位
    public static byte[] 加密Bundle(byte[] data_, byte[] password_, int len_, int offset_)
    {
        // Data no longer than offset_ or len_ is returned as the same array, untouched. Otherwise
        // the XOR below changes the caller's array in place.
        if(data_.Length <= offset_ || data_.Length <= len_)
        {
            return data_;
        }

        int passwordlen = password_.Length;
        // The password repeats: with a 3-byte password, byte 3 uses password_[0] again. An empty
        // password throws once len_ is above 0.
        for (int i = 0; i < len_; i++)
        {
            byte Xor = password_[i % passwordlen];
            data_[i] = (byte)(data_[i] ^ Xor);
        }

        //乱码是前offset，故把后面的移到前面去 
        byte[] output = new byte[data_.Length];
        // Rotates left by offset_: with 10 bytes and offset_ 3, output[0..6] gets data_[3..9] and
        // output[7..9] gets data_[0..2].
        Array.Copy(data_, offset_, output, 0, output.Length - offset_);
        Array.Copy(data_, 0, output, output.Length - offset_, offset_);
        return output;
    }
    
    //乱码是前offset或后offset位
    //加密数据的前len位
    public static byte[] 解密Bundle(byte[] data_, byte[] password_, int len_, int offset_)
    {
        // This guard and the length match the encoder's, so data the encoder passed through
        // unchanged passes through here unchanged too.
        if (data_.Length <= offset_ || data_.Length <= len_)
        {
            return data_;
        }

        int passwordlen = password_.Length;

        //转换回去 把前面的offset_长度的乱码放后边 
        byte[] output = new byte[data_.Length];
        // Rotates right by offset_ into a new array and leaves data_ as it is: with 10 bytes and
        // offset_ 3, output[3..9] gets data_[0..6] and output[0..2] gets data_[7..9].
        Array.Copy(data_, 0, output, offset_, output.Length - offset_);
        Array.Copy(data_, output.Length - offset_, output, 0, offset_);

        // The XOR comes after the rotation, mirroring the encoder's XOR before it, so each byte
        // meets the same password byte twice and is restored.
        for (int i = 0; i < len_; i++)
        {
            byte Xor = password_[i % passwordlen];
            output[i] = (byte)(output[i] ^ Xor);
        }
        return output;
    }

    public static void RemoveFile(string pathOri, string pathTarget)
    {

    }
}

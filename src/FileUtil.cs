/*
 * Reads and writes whole files as UTF-8 text or as raw bytes. Each method returns true only when
 * the operation completed. Exceptions are caught, logged through Debug.LogError with the path, and
 * turned into false, so callers must check the result instead of catching. Loaders return false
 * silently, with a null out value, when the file does not exist.
 */
using System.IO;
using System.Text;
using System;
using UnityEngine;

public class FileUtil
{
    public static bool LoadString(string path, out string data)
    {
        bool ret = false;

        // data is set to null first so it has a defined value on every return path, including a
        // missing file.
        data = null;

        FileInfo fileInfo = new FileInfo(path);
        if (fileInfo.Exists)
        {
            try
            {
                using (FileStream fileStream = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader streamReader = new StreamReader(fileStream, Encoding.UTF8))
                    {
                        data = streamReader.ReadToEnd();
                        ret = true;
                    }
                }
            }
            catch (Exception)
            {
                Debug.LogError(string.Format("Load file '{0}' failed!", path));
                ret = false;
            }
        }

        return ret;
    }

    public static bool SaveString(string path, string data)
    {
        bool ret = false;

        try
        {
            // Missing parent folders are created first; for "Saves/slot1.txt" this creates "Saves"
            // if it is absent.
            string dirPath = Path.GetDirectoryName(path);
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            // FileMode.Create replaces any existing file, so the old contents are discarded before
            // the new text is written.
            using (FileStream fileStream = System.IO.File.Open(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
            {
                using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
                {
                    streamWriter.Write(data.ToCharArray());
                    ret = true;
                }
            }
        }
        catch (Exception)
        {
            Debug.LogError(string.Format("Save file '{0}' failed!", path));
            ret = false;
        }

        return ret;
    }

    public static bool LoadBin(string path, out byte[] bytes)
    {
        bool ret = false;

        bytes = null;

        FileInfo fileInfo = new FileInfo(path);
        if (fileInfo.Exists)
        {
            try
            {
                // ReadAllBytes opens, reads and closes the file in one call; any IO error goes to
                // the catch, which logs it and returns false.
                bytes = File.ReadAllBytes(path);
                ret = true;
            }
            catch (Exception)
            {
                Debug.LogError(string.Format("Load file '{0}' failed!", path));
                ret = false;
            }
        }

        return ret;
    }

    public static bool SaveBin(string path, byte[] bytes)
    {
        bool ret = false;

        try
        {
            // Works like SaveString: it makes sure the folder exists, then WriteAllBytes
            // overwrites any existing file.
            string dirPath = Path.GetDirectoryName(path);
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            File.WriteAllBytes(path, bytes);
            ret = true;
        }
        catch (Exception)
        {
            Debug.LogError(string.Format("Save file '{0}' failed!", path));
            ret = false;
        }

        return ret;
    }
}

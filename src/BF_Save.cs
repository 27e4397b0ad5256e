/*
 * Persists data in several forms: DateTime values as plain PlayerPrefs text, objects as JSON
 * through the encrypting BF_PlayerPrefs store, objects as BinaryFormatter files, and textures as
 * PNG files. When nothing is stored, the loaders return a default value, an empty string or null.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;

public static class BF_Save
{
    // DateTime 저장 Utility
    public static void SaveDateTime(string key, DateTime time)
    {
        // ToBinary packs the ticks and Kind into one long, written as decimal text. This goes
        // straight to PlayerPrefs, so the entry is neither hashed nor encrypted.
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    public static DateTime LoadDateTime(string key, DateTime defaultValue)
    {
        // A missing key yields "0" and therefore the default. A stored value that is not a whole
        // number makes ToInt64 throw.
        long _time = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (_time == 0)
            return defaultValue;
        else
            return DateTime.FromBinary(_time);
    }

    public static void SaveStringLocalData(string _key, System.Object _obj, Action _saveComplete = null)
    {
        string _json = JsonConvert.SerializeObject(_obj);

        BF_PlayerPrefs.SetString(_key, _json);

        if (_saveComplete != null)
        {
            // Called synchronously after the value has been stored and flushed.
            _saveComplete();
        }
    }

    public static string LoadStringLocalData(string _key, string _defaultValue = "_defaultValue")
    {
        string _json = BF_PlayerPrefs.GetString(_key, _defaultValue);

        // The sentinel default separates stored JSON from an entry that is missing or fails
        // verification; both of the latter return an empty string.
        if (_json.Equals(_defaultValue))
        {
            return string.Empty;
        }

        return _json;
    }

    public static void SaveBinaryLocalData<T>(string _filename, T _data) where T : class
    {
        using (Stream stream = File.OpenWrite(_filename))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, _data);
            stream.Close();
        }
    }

    public static T LoadBinaryLocalData<T>(string _filename) where T : class
    {
        if (File.Exists(_filename))
        {
            try
            {
                using (Stream stream = File.OpenRead(_filename))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // A missing file, any read or deserialize exception, or an object that is not
                    // a T all give null.
                    return formatter.Deserialize(stream) as T;
                }
            }
            catch (System.Exception)
            {
            }
        }
        return null;
    }

    // Binary 실제 경로를 통한 저장
    public static void SaveBinaryLocalData(string _path, System.Object _data)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // File.Create replaces any existing file at the path.
        FileStream stream = File.Create(_path);
        formatter.Serialize(stream, _data);
        stream.Close();
    }

    // Binary 실제 경로를 통한 불러오기
    public static System.Object LoadBinaryLocalData(string _path)
    {
        if (File.Exists(_path))
        {
            using (FileStream fs = File.Open(_path, FileMode.Open))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // Unlike the generic overload, deserialization errors here propagate to the
                // caller.
                return formatter.Deserialize(fs);
            }
        }

        return null;
    }

    public static void SaveLocalImg(string _path, Texture2D _texture)
    {
        byte[] _bytes = _texture.EncodeToPNG();

        string imagePath = _path;

        File.WriteAllBytes(imagePath, _bytes);
    }

    public static void SaveCloudData(System.Object _obj, Action<bool> _didSaveComplete = null)
    {
        string _json = JsonUtility.ToJson(_obj);
    }

    public static void LoadCloudData(Action<string> _didLoadedCloudData)
    {
    }
}

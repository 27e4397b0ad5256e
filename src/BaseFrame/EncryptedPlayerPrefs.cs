using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Stores each value as value + MD5 hex of value, encrypted with Rijndael and Base64-encoded.
    /// The PlayerPrefs key is the MD5 hex of UniqueId + key + _saltForKey. An entry that fails the
    /// hash check reads back as the caller's default.
    /// </summary>
    public static class EncryptedPlayerPrefs
    {
        private static string _saltForKey;
        private static byte[] _keys;
        private static byte[] _iv;
        private static int _keySize = 256;
        private static int _blockSize = 128;
        /// <summary>
        /// An MD5 digest written as lowercase hex: 16 bytes × 2 characters = 32.
        /// </summary>
        private static int _hashLen = 32;
        /// <summary>
        /// Part of every stored key. Changing it after saving makes earlier entries unreachable by
        /// their key names, though they stay in PlayerPrefs.
        /// </summary>
        public static string UniqueId = string.Empty;

        static EncryptedPlayerPrefs()
        {
            var salt = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            var p1 = new Rfc2898DeriveBytes("KEY_SALT_PASSWORD_PLACEHOLDER", salt, 1000);
            // 128 / 8 = 16 derived bytes, which Base64 turns into 24 characters. These are
            // appended to every key before hashing.
            _saltForKey = Convert.ToBase64String(p1.GetBytes(_blockSize / 8));

            var p2 = new Rfc2898DeriveBytes("ENCRYPTION_PASSWORD_PLACEHOLDER", salt, 1000);
            // Key and IV come from one derivation stream, because GetBytes continues where the
            // previous call stopped. The key is the first 32 bytes and the IV the next 16.
            // Swapping these calls or changing either length changes both, and existing entries no
            // longer decrypt.
            _keys = p2.GetBytes(_keySize / 8);
            _iv = p2.GetBytes(_blockSize / 8);
        }

        /// <summary>
        /// Always returns 32 lowercase hex characters. GetSecurityValue depends on that fixed
        /// length.
        /// </summary>
        public static string MakeHash(string original)
        {
            using (var hash = new MD5CryptoServiceProvider())
            {
                var bytes = Encoding.UTF8.GetBytes(original);
                var resultBytes = hash.ComputeHash(bytes);

                var builder = new StringBuilder();
                for (var i = 0; i < resultBytes.Length; i++)
                {
                    builder.Append(resultBytes[i].ToString("x2"));
                }
                return builder.ToString();
            }
        }


        /// <summary>
        /// Encrypt and Decrypt must keep identical key size, block size, key, IV, mode and padding,
        /// or stored entries stop reading back.
        /// </summary>
        public static byte[] Encrypt(byte[] bytesToBeEncrypted)
        {
            byte[] encryptedBytes = null;

            using (var rijndael = new RijndaelManaged())
            {
                rijndael.KeySize = _keySize;
                rijndael.BlockSize = _blockSize;

                rijndael.Key = _keys;
                rijndael.IV = _iv;

                rijndael.Mode = CipherMode.CBC;
                // Zero padding rounds the output up to whole 16-byte blocks, so 34 input bytes
                // become 48. Decrypt returns the padding bytes as well, and Decrypt(string) trims
                // them.
                rijndael.Padding = PaddingMode.Zeros;

                using (var encryptor = rijndael.CreateEncryptor())
                    encryptedBytes = encryptor.TransformFinalBlock(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
            }

            return encryptedBytes;
        }

        public static byte[] Decrypt(byte[] bytesToBeDecrypted)
        {
            byte[] decryptedBytes = null;

            using (var rijndael = new RijndaelManaged())
            {
                rijndael.KeySize = _keySize;
                rijndael.BlockSize = _blockSize;

                rijndael.Key = _keys;
                rijndael.IV = _iv;

                rijndael.Mode = CipherMode.CBC;
                rijndael.Padding = PaddingMode.Zeros;

                // Input whose length is not a multiple of 16 bytes throws here instead of
                // returning null.
                using (var decryptor = rijndael.CreateDecryptor())
                    decryptedBytes = decryptor.TransformFinalBlock(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
            }

            return decryptedBytes;
        }

        public static string Encrypt(string input)
        {
            var clearBytes = Encoding.UTF8.GetBytes(input);
            var encryptedBytes = Encrypt(clearBytes);
            return Convert.ToBase64String(encryptedBytes);
        }

        public static string Decrypt(string input)
        {
            // Throws FormatException when input is not Base64.
            var bytesToBeDecrypted = Convert.FromBase64String(input);
            var decryptedBytes = Decrypt(bytesToBeDecrypted);

            // Strips the zero padding. Every payload written by SetSecurityValue ends in a hex
            // digit, so only padding is removed from those.
            return Encoding.UTF8.GetString(decryptedBytes).TrimEnd('\0');
        }

        private static void SetSecurityValue(string key, string value)
        {
            // The same hashKey formula is used in GetSecurityValue and DeleteKey. All three must
            // stay in step, or entries can no longer be found or deleted.
            var hashKey = MakeHash(UniqueId + key + _saltForKey);
            var hashValue = MakeHash(value);

            // Example: value "42" plus its 32-character hash gives 34 UTF-8 bytes. These pad to 48
            // encrypted bytes and are saved as 64 Base64 characters.
            var saveData = Encrypt(value + hashValue);
            PlayerPrefs.SetString(hashKey, saveData);
            // Flushes to disk on every write. An array of n ints triggers n + 1 saves, and a
            // colour triggers four.
            EncryptedPlayerPrefs.Save();
        }

        private static string GetSecurityValue(string key)
        {
            var hashKey = MakeHash(UniqueId + key + _saltForKey);

            var temp = PlayerPrefs.GetString(hashKey);
            // A missing key reads as empty, as do the failure cases below. Callers see all of them
            // as "use the default".
            if (string.IsNullOrEmpty(temp))
                return string.Empty;

            var encryptData = Decrypt(temp);
            // Shorter than a hash means the entry is not in this format, so it is treated as
            // absent.
            if (_hashLen > encryptData.Length)
                return string.Empty;

            // The hash is always the last 32 characters, and everything before it is the value.
            var loadValue = encryptData.Substring(0, encryptData.Length - _hashLen);
            var loadHashValue = encryptData.Substring(encryptData.Length - _hashLen);

            // A mismatch, such as after the stored text was edited, yields empty and so the
            // caller's default.
            return MakeHash(loadValue) != loadHashValue ? string.Empty : loadValue;
        }

        /// <summary>
        /// Removes key and its corresponding value from the preferences.
        /// </summary>
        /// <param name="key">The key that will be deleted.</param>
        public static void DeleteKey(string key)
        {
            // Removes only the entry for this exact key. Array elements and per-component entries
            // (e.g. "-x", "-r") use other keys and stay.
            PlayerPrefs.DeleteKey(MakeHash(UniqueId + key + _saltForKey));
        }

        /// <summary>
        /// Removes all keys and values from the preferences.
        /// </summary>
        public static void DeleteAll()
        {
            // Clears every PlayerPrefs entry, including ones not written through this class.
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// Writes all modified preferences to disk.
        /// </summary>
        public static void Save()
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            SetSecurityValue(key, value.ToString());
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static int GetInt(string key, int defaultValue)
        {
            var temp = GetSecurityValue(key);
            if (string.IsNullOrEmpty(temp))
                return defaultValue;

            int result = defaultValue;
            // Text that does not parse as an int falls back to defaultValue. An entry written by
            // SetFloat or SetBool under the same key is one example.
            return !int.TryParse(temp, out result) ? defaultValue : result;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetIntArray(string key, int[] value)
        {
            // Layout for key "hp" and {5, 7}: "PlayerPrefsArray:Int:L:hp" holds 2, and
            // "PlayerPrefsArray:Int:hp0" and "PlayerPrefsArray:Int:hp1" hold 5 and 7. Writing a
            // shorter array later leaves the higher-index entries stored but unread. value must
            // not be null.
            SetInt("PlayerPrefsArray:Int:L:" + key, value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                SetInt("PlayerPrefsArray:Int:" + key + i, value[i]);
            }
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static int[] GetIntArray(string key)
        {
            // A missing length reads as 0 and gives an empty array. Missing elements read as 0.
            int[] array = new int[GetInt("PlayerPrefsArray:Int:L:" + key)];
            for (int i = 0; i < GetInt("PlayerPrefsArray:Int:L:" + key); i++)
            {
                array.SetValue(GetInt("PlayerPrefsArray:Int:" + key + i), i);
            }
            return array;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            // float.ToString and float.TryParse both use the current culture. A value saved under
            // one decimal separator may fail to parse under another, and then reads as the
            // default.
            SetSecurityValue(key, value.ToString());
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static float GetFloat(string key, float defaultValue)
        {
            var temp = GetSecurityValue(key);
            if (string.IsNullOrEmpty(temp))
                return defaultValue;

            float result = defaultValue;
            return !float.TryParse(temp, out result) ? defaultValue : result;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetFloatArray(string key, float[] value)
        {
            SetInt("PlayerPrefsArray:Float:L:" + key, value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                SetFloat("PlayerPrefsArray:Float:" + key + i, value[i]);
            }
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static float[] GetFloatArray(string key)
        {
            float[] array = new float[GetInt("PlayerPrefsArray:Float:L:" + key)];
            for (int i = 0; i < GetInt("PlayerPrefsArray:Float:L:" + key); i++)
            {
                array.SetValue(GetFloat("PlayerPrefsArray:Float:" + key + i), i);
            }
            return array;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetString(string key, string value)
        {
            SetSecurityValue(key, value);
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            var temp = GetSecurityValue(key);
            // This also catches a stored empty string, which therefore reads back as defaultValue.
            if (string.IsNullOrEmpty(temp))
                return defaultValue;

            return temp;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetStringArray(string key, string[] value)
        {
            SetInt("PlayerPrefsArray:String:L:" + key, value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                SetString("PlayerPrefsArray:String:" + key + i, value[i]);
            }
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static string[] GetStringArray(string key)
        {
            string[] array = new string[GetInt("PlayerPrefsArray:String:L:" + key)];
            for (int i = 0; i < GetInt("PlayerPrefsArray:String:L:" + key); i++)
            {
                // Missing elements come back as empty strings.
                array.SetValue(GetString("PlayerPrefsArray:String:" + key + i), i);
            }
            return array;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetBool(string key, bool value)
        {
            // bool.ToString gives "True" or "False", which bool.TryParse accepts.
            SetSecurityValue(key, value.ToString());
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static bool GetBool(string key)
        {
            return GetBool(key, false);
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static bool GetBool(string key, bool defaultValue)
        {
            var temp = GetSecurityValue(key);
            if (string.IsNullOrEmpty(temp))
                return defaultValue;

            bool result = defaultValue;
            return !bool.TryParse(temp, out result) ? defaultValue : result;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetBoolArray(string key, bool[] value)
        {
            SetInt("PlayerPrefsArray:Bool:L:" + key, value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                SetBool("PlayerPrefsArray:Bool:" + key + i, value[i]);
            }
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static bool[] GetBoolArray(string key)
        {
            bool[] array = new bool[GetInt("PlayerPrefsArray:Bool:L:" + key)];
            for (int i = 0; i < GetInt("PlayerPrefsArray:Bool:L:" + key); i++)
            {
                array.SetValue(GetBool("PlayerPrefsArray:Bool:" + key + i), i);
            }
            return array;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetColour(string key, Color value)
        {
            // Each channel is its own entry, with "-r", "-g", "-b" or "-a" appended to the key.
            SetSecurityValue(key + "-r", value.r.ToString());
            SetSecurityValue(key + "-g", value.g.ToString());
            SetSecurityValue(key + "-b", value.b.ToString());
            SetSecurityValue(key + "-a", value.a.ToString());
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Color GetColour(string key)
        {
            return GetColour(key, Color.clear);
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Color GetColour(string key, Color defaultValue)
        {
            Color newcolor;
            // Channels fall back one at a time, so a partly written colour mixes stored and
            // default channels.
            newcolor.r = GetFloat(key + "-r", defaultValue.r);
            newcolor.g = GetFloat(key + "-g", defaultValue.g);
            newcolor.b = GetFloat(key + "-b", defaultValue.b);
            newcolor.a = GetFloat(key + "-a", defaultValue.a);

            return newcolor;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetColourArray(string key, Color[] value)
        {
            SetInt("PlayerPrefsArray:Colour:L:" + key, value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                SetColour("PlayerPrefsArray:Colour:" + key + i, value[i]);
            }
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Color[] GetColourArray(string key)
        {
            Color[] array = new Color[GetInt("PlayerPrefsArray:Colour:L:" + key)];
            for (int i = 0; i < GetInt("PlayerPrefsArray:Colour:L:" + key); i++)
            {
                array.SetValue(GetColour("PlayerPrefsArray:Colour:" + key + i), i);
            }
            return array;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetColour32(string key, Color32 value)
        {
            // Uses the same per-channel keys as SetColour, so a Color and a Color32 saved under
            // one key overwrite each other. Channels are stored as integers 0–255.
            SetSecurityValue(key + "-r", value.r.ToString());
            SetSecurityValue(key + "-g", value.g.ToString());
            SetSecurityValue(key + "-b", value.b.ToString());
            SetSecurityValue(key + "-a", value.a.ToString());
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Color32 GetColour32(string key)
        {
            return GetColour32(key, new Color32(0, 0, 0, 0));
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Color32 GetColour32(string key, Color32 defaultValue)
        {
            // Entries written by SetColour32 are already in byte range. Other ints wrap under the
            // cast, e.g. 256 becomes 0. Float text from SetColour fails int parsing and gives the
            // default channel.
            return new Color32
            {
                r = (byte)GetInt(key + "-r", defaultValue.r),
                g = (byte)GetInt(key + "-g", defaultValue.g),
                b = (byte)GetInt(key + "-b", defaultValue.b),
                a = (byte)GetInt(key + "-a", defaultValue.a)
            };
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetColour32Array(string key, Color32[] value)
        {
            SetInt("PlayerPrefsArray:Colour32:L:" + key, value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                SetColour32("PlayerPrefsArray:Colour32:" + key + i, value[i]);
            }
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Color32[] GetColour32Array(string key)
        {
            Color32[] array = new Color32[GetInt("PlayerPrefsArray:Colour32:L:" + key)];
            for (int i = 0; i < GetInt("PlayerPrefsArray:Colour32:L:" + key); i++)
            {
                array.SetValue(GetColour32("PlayerPrefsArray:Colour32:" + key + i), i);
            }
            return array;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetVector2(string key, Vector2 value)
        {
            // Components use "-x" and "-y" suffixes. Vector3, Vector4, Quaternion and Rect follow
            // the same scheme.
            SetSecurityValue(key + "-x", value.x.ToString());
            SetSecurityValue(key + "-y", value.y.ToString());
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Vector2 GetVector2(string key)
        {
            return GetVector2(key, Vector2.zero);
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Vector2 GetVector2(string key, Vector2 defaultValue)
        {
            Vector2 newvector2;
            newvector2.x = GetFloat(key + "-x", defaultValue.x);
            newvector2.y = GetFloat(key + "-y", defaultValue.y);

            return newvector2;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetVector2Array(string key, Vector2[] value)
        {
            SetInt("PlayerPrefsArray:Vector2:L:" + key, value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                SetVector2("PlayerPrefsArray:Vector2:" + key + i, value[i]);
            }
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Vector2[] GetVector2Array(string key)
        {
            Vector2[] array = new Vector2[GetInt("PlayerPrefsArray:Vector2:L:" + key)];
            for (int i = 0; i < GetInt("PlayerPrefsArray:Vector2:L:" + key); i++)
            {
                array.SetValue(GetVector2("PlayerPrefsArray:Vector2:" + key + i), i);
            }
            return array;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetVector3(string key, Vector3 value)
        {
            SetSecurityValue(key + "-x", value.x.ToString());
            SetSecurityValue(key + "-y", value.y.ToString());
            SetSecurityValue(key + "-z", value.z.ToString());
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Vector3 GetVector3(string key)
        {
            return GetVector3(key, Vector3.zero);
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Vector3 GetVector3(string key, Vector3 defaultValue)
        {
            Vector3 newvector3;
            newvector3.x = GetFloat(key + "-x", defaultValue.x);
            newvector3.y = GetFloat(key + "-y", defaultValue.y);
            newvector3.z = GetFloat(key + "-z", defaultValue.z);

            return newvector3;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetVector3Array(string key, Vector3[] value)
        {
            SetInt("PlayerPrefsArray:Vector3:L:" + key, value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                SetVector3("PlayerPrefsArray:Vector3:" + key + i, value[i]);
            }
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Vector3[] GetVector3Array(string key)
        {
            Vector3[] array = new Vector3[GetInt("PlayerPrefsArray:Vector3:L:" + key)];
            for (int i = 0; i < GetInt("PlayerPrefsArray:Vector3:L:" + key); i++)
            {
                array.SetValue(GetVector3("PlayerPrefsArray:Vector3:" + key + i), i);
            }
            return array;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetVector4(string key, Vector4 value)
        {
            SetSecurityValue(key + "-x", value.x.ToString());
            SetSecurityValue(key + "-y", value.y.ToString());
            SetSecurityValue(key + "-z", value.z.ToString());
            SetSecurityValue(key + "-w", value.w.ToString());
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Vector4 GetVector4(string key)
        {
            return GetVector4(key, Vector4.zero);
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Vector4 GetVector4(string key, Vector4 defaultValue)
        {
            Vector4 newvector4;
            newvector4.x = GetFloat(key + "-x", defaultValue.x);
            newvector4.y = GetFloat(key + "-y", defaultValue.y);
            newvector4.z = GetFloat(key + "-z", defaultValue.z);
            newvector4.w = GetFloat(key + "-w", defaultValue.w);

            return newvector4;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetVector4Array(string key, Vector4[] value)
        {
            SetInt("PlayerPrefsArray:Vector4:L:" + key, value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                SetVector4("PlayerPrefsArray:Vector4:" + key + i, value[i]);
            }
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Vector4[] GetVector4Array(string key)
        {
            Vector4[] array = new Vector4[GetInt("PlayerPrefsArray:Vector4:L:" + key)];
            for (int i = 0; i < GetInt("PlayerPrefsArray:Vector4:L:" + key); i++)
            {
                array.SetValue(GetVector4("PlayerPrefsArray:Vector4:" + key + i), i);
            }
            return array;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetQuaternion(string key, Quaternion value)
        {
            // Stored as Euler angles under "Quaternion:" + key. Reading back gives the same
            // rotation, but not necessarily the same four components, since q and -q describe one
            // rotation.
            SetVector3("Quaternion:" + key, value.eulerAngles);
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Quaternion GetQuaternion(string key)
        {
            // A missing entry gives the identity rotation.
            return Quaternion.Euler(GetVector3("Quaternion:" + key, Quaternion.identity.eulerAngles));
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Quaternion GetQuaternion(string key, Quaternion defaultValue)
        {
            return Quaternion.Euler(GetVector3("Quaternion:" + key, defaultValue.eulerAngles));
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetQuaternionArray(string key, Quaternion[] value)
        {
            SetInt("PlayerPrefsArray:Quaternion:L:" + key, value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                SetQuaternion("PlayerPrefsArray:Quaternion:" + key + i, value[i]);
            }
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Quaternion[] GetQuaternionArray(string key)
        {
            Quaternion[] array = new Quaternion[GetInt("PlayerPrefsArray:Quaternion:L:" + key)];
            for (int i = 0; i < GetInt("PlayerPrefsArray:Quaternion:L:" + key); i++)
            {
                array.SetValue(GetQuaternion("PlayerPrefsArray:Quaternion:" + key + i), i);
            }
            return array;
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetRect(string key, Rect value)
        {
            // Width and height go to the Vector4's z and w, so they are stored under "Rect:" + key
            // + "-z" and "-w".
            SetVector4("Rect:" + key, new Vector4(value.x, value.y, value.width, value.height));
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Rect GetRect(string key)
        {
            Vector4 temp = GetVector4("Rect:" + key, Vector4.zero);
            return new Rect(temp.x, temp.y, temp.z, temp.w);
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Rect GetRect(string key, Rect defaultValue)
        {
            Vector4 temp = GetVector4("Rect:" + key, new Vector4(defaultValue.x, defaultValue.y, defaultValue.width, defaultValue.height));
            return new Rect(temp.x, temp.y, temp.z, temp.w);
        }

        /// <summary>
        /// Sets the value of the preference identified by key.
        /// </summary>
        public static void SetRectArray(string key, Rect[] value)
        {
            SetInt("PlayerPrefsArray:Rect:L:" + key, value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                SetRect("PlayerPrefsArray:Rect:" + key + i, value[i]);
            }
        }

        /// <summary>
        /// Returns the value corresponding to key in the preference file if it exists.
        /// </summary>
        public static Rect[] GetRectArray(string key)
        {
            Rect[] array = new Rect[GetInt("PlayerPrefsArray:Rect:L:" + key)];
            for (int i = 0; i < GetInt("PlayerPrefsArray:Rect:L:" + key); i++)
            {
                array.SetValue(GetRect("PlayerPrefsArray:Rect:" + key + i), i);
            }
            return array;
        }
    }
}

/*
 * Stores values in Unity PlayerPrefs in a disguised, tamper-checked form. A static constructor
 * derives a key salt, a 256-bit AES key and an IV from fixed passwords. SetSecurityValue turns the
 * caller's key into an MD5 hex name mixed with mUserID and that salt, appends the MD5 of the value
 * to the value, encrypts the result with AES-CBC and stores it as Base64. GetSecurityValue
 * reverses these steps and returns an empty string when the entry is absent, too short or its hash
 * does not match. Typed setters and getters convert to and from text on top of these two, and
 * composite types and arrays are split across several such entries.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// All members are static; the only shared state is the derived salt, key and IV plus the mUserID
/// prefix used when naming entries.
/// </summary>
public class BF_PlayerPrefs
{
    /// <summary>
    /// Base64 of 16 derived bytes, which is 24 characters, appended to every key before hashing, so
    /// a stored name is not the plain MD5 of the key.
    /// </summary>
    private static string mSaltForKey = null;         // Salt값 (Key용)
    /// <summary>
    /// 32 bytes (mKeySize / 8), taken first from the second derivation.
    /// </summary>
    private static byte[] mKeys = null;               // AES256, key
    /// <summary>
    /// 16 bytes (mBlockSize / 8), taken after mKeys from the same derivation stream, so swapping
    /// the two GetBytes calls would change both values and leave stored data unreadable.
    /// </summary>
    private static byte[] mIv = null;                 // AES256, iv
    private static int mKeySize;
    private static int mBlockSize;
    /// <summary>
    /// Length of MakeHash output: 16 MD5 bytes written as two hex characters each. GetSecurityValue
    /// uses this count to split the decrypted text into value and hash.
    /// </summary>
    private static int mHashLen;

    // 사용자에 따라 암호화된 Key 값을 다르게 저장시키기 위함
    public static string mUserID = String.Empty;
    public static string mUserName = String.Empty;


    /// <summary>
    /// Runs once before the first use of any member, including an assignment to mUserID, so a user
    /// ID set by callers is not overwritten by the resets below.
    /// </summary>
    static BF_PlayerPrefs()
    {
        mKeySize = 256;
        mBlockSize = 128;
        mHashLen = 32;

        mUserID = String.Empty;
        mUserName = String.Empty;

        // Both derivations use this same salt array and differ only in their password.
        byte[] _iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };  //임의의 배열값 생성
        string _salt1 = "SALT_PASSWORD_PLACEHOLDER";                      // Salt용 비밀번호
        string _salt2 = "KEY_PASSWORD_PLACEHOLDER";                       // Iv, Key용 비밀번호

        //Key 생성
        Rfc2898DeriveBytes _derivedKey1 = new Rfc2898DeriveBytes(_salt1, _iv, 1000);  //RFC2898 규칙 적용
        // GetBytes(16) after 1000 iterations gives a result fixed for the build, so changing
        // either password, the salt array or the iteration count renames every stored key.
        mSaltForKey = System.Convert.ToBase64String(_derivedKey1.GetBytes(mBlockSize / 8));  //SaltKey 생성

        //Iv, Key 생성
        Rfc2898DeriveBytes _derivedKey2 = new Rfc2898DeriveBytes(_salt2, _iv, 1000);  //RFC2898 규칙 적용

        // Successive GetBytes calls on one instance continue the same output stream: the key is
        // bytes 0–31 and the IV is bytes 32–47.
        mKeys = _derivedKey2.GetBytes(mKeySize / 8);    //Key 생성
        mIv = _derivedKey2.GetBytes(mBlockSize / 8); //Iv 생성
    }


    // MD5 해싱 ( Hex 모드 )
    public static string MakeHash(string _original)
    {
        // Hashes the UTF-8 bytes with MD5 and returns 32 lowercase hex characters. The "x2" format
        // keeps leading zeros, so byte 0x0A becomes "0a" and the length stays at mHashLen. A null
        // input throws inside GetBytes.
        using (var _md5 = new MD5CryptoServiceProvider())
        {
            byte[] _data = System.Text.Encoding.UTF8.GetBytes(_original);
            byte[] _hash = _md5.ComputeHash(_data);

            string _hexaHash = string.Empty;
            for (int i = 0; i < _hash.Length; i++)
            {
                _hexaHash += _hash[i].ToString("x2"); //Hex 형태로 Hash 생성
            }

            return _hexaHash;
        }
    }


    //Byte To Byte Encrypt 함수
    public static byte[] Encrypt(byte[] _bytesToBeEncrypted)
    {
        // Builds a fresh cipher on each call from the shared key and IV. PKCS7 always adds 1 to 16
        // padding bytes, so both 32 and 33 input bytes come out as 48.
        using (var _rijndael = new RijndaelManaged() { KeySize = mKeySize, BlockSize = mBlockSize, Key = mKeys, IV = mIv, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
        {
            using (var _encryptor = _rijndael.CreateEncryptor())
                return _encryptor.TransformFinalBlock(_bytesToBeEncrypted, 0, _bytesToBeEncrypted.Length);
        }
    }

    //Byte To Byte Decrypt 함수
    public static byte[] Decrypt(byte[] _bytesToBeDecrypted)
    {
        // The input length must be a multiple of 16 and end in valid PKCS7 padding for this key,
        // otherwise TransformFinalBlock throws a CryptographicException.
        using (var _rijndael = new RijndaelManaged() { KeySize = mKeySize, BlockSize = mBlockSize, Key = mKeys, IV = mIv, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
        {
            using (var _decryptor = _rijndael.CreateDecryptor())
                return _decryptor.TransformFinalBlock(_bytesToBeDecrypted, 0, _bytesToBeDecrypted.Length);
        }
    }

    //String To String Encrypt 함수
    public static string Encrypt(string _input)
    {
        var _bytesToBeEncrypted = Encoding.UTF8.GetBytes(_input); //입력값을 바이트형으로 변환
        var _bytesEncrypted = Encrypt(_bytesToBeEncrypted);       //바이트 암호화
        // Base64 makes the ciphertext storable as a PlayerPrefs string; 48 bytes become 64
        // characters.
        return System.Convert.ToBase64String(_bytesEncrypted);    //바이트형 결과 값을 Base64 형태로 인코딩
    }

    //String To String Decrypt 함수
    public static string Decrypt(string _input)
    {
        // Throws FormatException if the input is not Base64.
        var _bytesToBeDecrypted = System.Convert.FromBase64String(_input);    //입력값을 Base64 형태로 디코딩
        var _bytesDecrypted = Decrypt(_bytesToBeDecrypted);                   //바이트 복호화
        return System.Text.Encoding.UTF8.GetString(_bytesDecrypted);          //바이트형 결과 값을 스트링 형태로 인코딩
    }

    //보안이 필요한 값을 MAC 값 + 값으로 만들어 저장

    private static void SetSecurityValue(string _key, string _value)
    {
        // mUserID is part of the hashed name, so the same key under different user IDs maps to
        // separate entries, and changing mUserID hides values written under the previous ID. For
        // user "7" and key "hp", the hashed text is "7hp" followed by the salt.
        string _hashKey = MakeHash(mUserID + _key + mSaltForKey);       // Key도 암호화

        // The hash is appended before encryption so that GetSecurityValue can detect a changed
        // entry. For value "5" the plaintext is 33 characters, which encrypt to 48 bytes and are
        // stored as 64 Base64 characters.
        string _EncString = Encrypt(_value + MakeHash(_value));         // Value는 Encrypt(Value + Hash)
        PlayerPrefs.SetString(_hashKey, _EncString);

        // Every write flushes to disk, so writing an array of n colours triggers 1 + 4n saves.
        Save();
    }

    private static string GetSecurityValue(string _key)
    {
        string _hashKey = MakeHash(mUserID + _key + mSaltForKey);
        // A missing entry comes back as PlayerPrefs' empty default and is reported as absent. A
        // stored string that is not Base64, or does not decrypt, throws from Decrypt below instead
        // of returning empty.
        string _EncString = PlayerPrefs.GetString(_hashKey);
        if (string.IsNullOrEmpty(_EncString))
        {
            return string.Empty;
        }

        // DecSting = Value + Hash
        string _DecString = Decrypt(_EncString);

        // 정상적인 데이터가 아닐경우
        if (mHashLen > _DecString.Length)
        {
            // Fewer than 32 characters cannot hold the hash, so the entry is treated as absent.
            return string.Empty;
        }

        // Value값만 빼서 리턴시키기
        string _ret = _DecString.Substring(0, _DecString.Length - mHashLen);

        // MAC(hash) 값이 변조 됐는지 체크
        string _checkHashString = _DecString.Substring(_DecString.Length - mHashLen);
        // Recomputes the hash of the value part and compares it with the stored tail. Any mismatch
        // gives an empty result, which the typed getters turn into their default.
        if (MakeHash(_ret) != _checkHashString)
        {
            return string.Empty;
        }

        return _ret;
    }

    public static void DeleteKey(string _key)
    {
        string _hashKey = MakeHash(mUserID + _key + mSaltForKey);
        // Removes only the entry for this exact key. Composite values live under suffixed keys
        // such as key-x, and array items live under prefixed keys, so those entries need their own
        // deletions.
        PlayerPrefs.DeleteKey(_hashKey);
    }

    public static void DeleteAll()
    {
        // Clears every PlayerPrefs entry, including those written for other user IDs and those
        // written without this class.
        PlayerPrefs.DeleteAll();
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    // Int
    public static void SetInt(string _key, int _value)
    {
        // Stored as decimal text and parsed back by GetInt.
        SetSecurityValue(_key, _value.ToString());
    }

    public static int GetInt(string _key)
    {
        return GetInt(_key, 0);
    }

    public static int GetInt(string _key, int _defaultValue)
    {
        string _value = GetSecurityValue(_key);
        if (string.IsNullOrEmpty(_value))
        {
            return _defaultValue;
        }

        // 정상적인 값이 아닌 경우, Default를 리턴
        int _retVal = _defaultValue;
        // TryParse sets _retVal to 0 on failure, so the default has to be returned explicitly.
        if (false == int.TryParse(_value, out _retVal))
        {
            return _defaultValue;
        }
        return _retVal;
    }

    public static void SetIntArray(string _key, int[] _value)
    {
        // The length goes under an "L:" key and each item under the prefix, then the key, then the
        // index; for key "hp", item 2 is stored as "PlayerPrefsArray:Int:hp2". A null array throws
        // on Length. Items beyond a shorter new length stay stored but are not read back.
        SetInt("PlayerPrefsArray:Int:L:" + _key, _value.Length);

        for (int i = 0; i < _value.Length; i++)
        {
            SetInt("PlayerPrefsArray:Int:" + _key + i.ToString(), _value[i]);
        }
    }

    public static int[] GetIntArray(string _key)
    {
        // A missing length reads as 0 and gives an empty array; any item that is missing or fails
        // its check reads as 0.
        int[] _value = new int[GetInt("PlayerPrefsArray:Int:L:" + _key)];

        for (int i = 0; i < GetInt("PlayerPrefsArray:Int:L:" + _key); i++)
        {
            _value.SetValue(GetInt("PlayerPrefsArray:Int:" + _key + i.ToString()), i);
        }

        return _value;
    }

    // Float
    public static void SetFloat(string _key, float _value)
    {
        // float.ToString and float.TryParse in GetFloat both use the current culture's number
        // format.
        SetSecurityValue(_key, _value.ToString());
    }

    public static float GetFloat(string _key)
    {
        return GetFloat(_key, 0f);
    }

    public static float GetFloat(string _key, float _defaultValue)
    {
        string _value = GetSecurityValue(_key);
        if (string.IsNullOrEmpty(_value))
        {
            return _defaultValue;
        }

        // 정상적인 값이 아닌 경우, Default를 리턴
        float _retVal = _defaultValue;
        if (false == float.TryParse(_value, out _retVal))
        {
            return _defaultValue;
        }
        return _retVal;
    }

    public static void SetFloatArray(string _key, float[] _value)
    {
        // Same layout as the int arrays, with the length stored as an int and the items as float
        // entries.
        SetInt("PlayerPrefsArray:Float:L:" + _key, _value.Length);

        for (int i = 0; i < _value.Length; i++)
        {
            SetFloat("PlayerPrefsArray:Float:" + _key + i.ToString(), _value[i]);
        }
    }

    public static float[] GetFloatArray(string _key)
    {
        float[] _value = new float[GetInt("PlayerPrefsArray:Float:L:" + _key)];

        for (int i = 0; i < GetInt("PlayerPrefsArray:Float:L:" + _key); i++)
        {
            _value.SetValue(GetFloat("PlayerPrefsArray:Float:" + _key + i.ToString()), i);
        }

        return _value;
    }


    // String
    public static void SetString(string _key, string _value)
    {
        // A null value throws in MakeHash.
        SetSecurityValue(_key, _value);
    }

    public static string GetString(string _key)
    {
        return GetString(_key, string.Empty);
    }

    public static string GetString(string _key, string _defaultValue)
    {
        string _value = GetSecurityValue(_key);
        // A stored empty string passes the hash check as empty, so it reads back as _defaultValue.
        if (string.IsNullOrEmpty(_value))
        {
            return _defaultValue;
        }

        return _value;
    }

    public static void SetStringArray(string _key, string[] _value)
    {
        SetInt("PlayerPrefsArray:String:L:" + _key, _value.Length);

        for (int i = 0; i < _value.Length; i++)
        {
            SetString("PlayerPrefsArray:String:" + _key + i.ToString(), _value[i]);
        }
    }

    public static string[] GetStringArray(string _key)
    {
        string[] _value = new string[GetInt("PlayerPrefsArray:String:L:" + _key)];

        for (int i = 0; i < GetInt("PlayerPrefsArray:String:L:" + _key); i++)
        {
            // Missing items come back as empty strings.
            _value.SetValue(GetString("PlayerPrefsArray:String:" + _key + i.ToString()), i);
        }

        return _value;
    }

    // Bool
    public static void SetBool(string _key, bool _value)
    {
        // bool.ToString writes "True" or "False", and bool.TryParse accepts these in any letter
        // case.
        SetSecurityValue(_key, _value.ToString());
    }

    public static bool GetBool(string _key)
    {
        return GetBool(_key, false);
    }

    public static bool GetBool(string _key, bool _defaultValue)
    {
        string _value = GetSecurityValue(_key);
        if (string.IsNullOrEmpty(_value))
        {
            return _defaultValue;
        }

        // 정상적인 값이 아닌 경우, Default를 리턴
        bool _retVal = _defaultValue;
        if (false == bool.TryParse(_value, out _retVal))
        {
            return _defaultValue;
        }
        return _retVal;
    }

    public static void SetBoolArray(string _key, bool[] _value)
    {
        SetInt("PlayerPrefsArray:Bool:L:" + _key, _value.Length);

        for (int i = 0; i < _value.Length; i++)
        {
            SetBool("PlayerPrefsArray:Bool:" + _key + i.ToString(), _value[i]);
        }
    }

    public static bool[] GetBoolArray(string _key)
    {
        bool[] _value = new bool[GetInt("PlayerPrefsArray:Bool:L:" + _key)];

        for (int i = 0; i < GetInt("PlayerPrefsArray:Bool:L:" + _key); i++)
        {
            _value.SetValue(GetBool("PlayerPrefsArray:Bool:" + _key + i.ToString()), i);
        }

        return _value;
    }

    // Color
    public static void SetColour(string _key, Color _value)
    {
        //Convert the Colour to a string
        SetFloat(_key + "-r", _value.r);
        // The channels are stored as four separate float entries under key-r, key-g, key-b and
        // key-a.
        SetFloat(_key + "-g", _value.g);
        SetFloat(_key + "-b", _value.b);
        SetFloat(_key + "-a", _value.a);
    }

    public static Color GetColour(string _key)
    {
        // Color.clear has all four channels at 0.
        return GetColour(_key, Color.clear);
    }

    public static Color GetColour(string _key, Color _defaultValue)
    {
        Color _Value;
        // Each channel falls back to its matching default channel on its own, so a partly missing
        // colour mixes stored and default values.
        _Value.r = GetFloat(_key + "-r", _defaultValue.r);
        _Value.g = GetFloat(_key + "-g", _defaultValue.g);
        _Value.b = GetFloat(_key + "-b", _defaultValue.b);
        _Value.a = GetFloat(_key + "-a", _defaultValue.a);
        return _Value;
    }

    public static void SetColourArray(string _key, Color[] _value)
    {
        SetInt("PlayerPrefsArray:Colour:L:" + _key, _value.Length);

        for (int i = 0; i < _value.Length; i++)
        {
            SetColour("PlayerPrefsArray:Colour:" + _key + i.ToString(), _value[i]);
        }
    }

    public static Color[] GetColourArray(string _key)
    {
        // A missing length gives an empty array; missing items read as Color.clear.
        Color[] _value = new Color[GetInt("PlayerPrefsArray:Colour:L:" + _key)];

        for (int i = 0; i < GetInt("PlayerPrefsArray:Colour:L:" + _key); i++)
        {
            _value.SetValue(GetColour("PlayerPrefsArray:Colour:" + _key + i.ToString()), i);
        }

        return _value;
    }

    // Color32
    public static void SetColour32(string _key, Color32 _value)
    {
        //Convert the Colour to a string
        SetInt(_key + "-r", _value.r);
        SetInt(_key + "-g", _value.g);
        SetInt(_key + "-b", _value.b);
        SetInt(_key + "-a", _value.a);
    }

    public static Color32 GetColour32(string _key)
    {
        return GetColour32(_key, new Color32(0, 0, 0, 0));
    }

    public static Color32 GetColour32(string _key, Color32 _defaultValue)
    {
        Color32 _Value = new Color32();
        // SetColour32 writes values from 0 to 255. The cast keeps only the low 8 bits of any other
        // int, so 300 would read as 44.
        _Value.r = (byte)GetInt(_key + "-r", _defaultValue.r);
        _Value.g = (byte)GetInt(_key + "-g", _defaultValue.g);
        _Value.b = (byte)GetInt(_key + "-b", _defaultValue.b);
        _Value.a = (byte)GetInt(_key + "-a", _defaultValue.a);
        return _Value;
    }

    public static void SetColour32Array(string _key, Color32[] _value)
    {
        SetInt("PlayerPrefsArray:Colour32:L:" + _key, _value.Length);

        for (int i = 0; i < _value.Length; i++)
        {
            SetColour32("PlayerPrefsArray:Colour32:" + _key + i.ToString(), _value[i]);
        }
    }

    public static Color32[] GetColour32Array(string _key)
    {
        Color32[] _value = new Color32[GetInt("PlayerPrefsArray:Colour32:L:" + _key)];

        for (int i = 0; i < GetInt("PlayerPrefsArray:Colour32:L:" + _key); i++)
        {
            _value.SetValue(GetColour32("PlayerPrefsArray:Colour32:" + _key + i.ToString()), i);
        }

        return _value;
    }

    // Vector2
    public static void SetVector2(string _key, Vector2 _value)
    {
        //Convert the Vector2 to a string
        SetFloat(_key + "-x", _value.x);
        SetFloat(_key + "-y", _value.y);
    }

    public static Vector2 GetVector2(string _key)
    {
        return GetVector2(_key, Vector2.zero);
    }

    public static Vector2 GetVector2(string _key, Vector2 _defaultValue)
    {
        Vector2 _Value;
        // Each axis falls back to the matching default axis independently.
        _Value.x = GetFloat(_key + "-x", _defaultValue.x);
        _Value.y = GetFloat(_key + "-y", _defaultValue.y);
        return _Value;
    }

    public static void SetVector2Array(string _key, Vector2[] _value)
    {
        SetInt("PlayerPrefsArray:Vector2:L:" + _key, _value.Length);

        for (int i = 0; i < _value.Length; i++)
        {
            SetVector2("PlayerPrefsArray:Vector2:" + _key + i.ToString(), _value[i]);
        }
    }

    public static Vector2[] GetVector2Array(string _key)
    {
        Vector2[] _value = new Vector2[GetInt("PlayerPrefsArray:Vector2:L:" + _key)];

        for (int i = 0; i < GetInt("PlayerPrefsArray:Vector2:L:" + _key); i++)
        {
            _value.SetValue(GetVector2("PlayerPrefsArray:Vector2:" + _key + i.ToString()), i);
        }

        return _value;
    }

    // Vector3
    public static void SetVector3(string _key, Vector3 _value)
    {
        //Convert the Vector3 to a string
        SetFloat(_key + "-x", _value.x);
        SetFloat(_key + "-y", _value.y);
        SetFloat(_key + "-z", _value.z);
    }

    public static Vector3 GetVector3(string _key)
    {
        return GetVector3(_key, Vector3.zero);
    }

    public static Vector3 GetVector3(string _key, Vector3 _defaultValue)
    {
        Vector3 _Value;
        // Each axis falls back to the matching default axis independently.
        _Value.x = GetFloat(_key + "-x", _defaultValue.x);
        _Value.y = GetFloat(_key + "-y", _defaultValue.y);
        _Value.z = GetFloat(_key + "-z", _defaultValue.z);
        return _Value;
    }

    public static void SetVector3Array(string _key, Vector3[] _value)
    {
        SetInt("PlayerPrefsArray:Vector3:L:" + _key, _value.Length);

        for (int i = 0; i < _value.Length; i++)
        {
            SetVector3("PlayerPrefsArray:Vector3:" + _key + i.ToString(), _value[i]);
        }
    }

    public static Vector3[] GetVector3Array(string _key)
    {
        Vector3[] _value = new Vector3[GetInt("PlayerPrefsArray:Vector3:L:" + _key)];

        for (int i = 0; i < GetInt("PlayerPrefsArray:Vector3:L:" + _key); i++)
        {
            _value.SetValue(GetVector3("PlayerPrefsArray:Vector3:" + _key + i.ToString()), i);
        }

        return _value;
    }

    // Vector4
    public static void SetVector4(string _key, Vector4 _value)
    {
        //Convert the Vector4 to a string
        SetFloat(_key + "-x", _value.x);
        SetFloat(_key + "-y", _value.y);
        SetFloat(_key + "-z", _value.z);
        SetFloat(_key + "-w", _value.w);
    }

    public static Vector4 GetVector4(string _key)
    {
        return GetVector4(_key, Vector4.zero);
    }

    public static Vector4 GetVector4(string _key, Vector4 _defaultValue)
    {
        Vector4 _Value;
        // Each component falls back to the matching default component independently.
        _Value.x = GetFloat(_key + "-x", _defaultValue.x);
        _Value.y = GetFloat(_key + "-y", _defaultValue.y);
        _Value.z = GetFloat(_key + "-z", _defaultValue.z);
        _Value.w = GetFloat(_key + "-w", _defaultValue.w);
        return _Value;
    }

    public static void SetVector4Array(string _key, Vector4[] _value)
    {
        SetInt("PlayerPrefsArray:Vector4:L:" + _key, _value.Length);

        for (int i = 0; i < _value.Length; i++)
        {
            SetVector4("PlayerPrefsArray:Vector4:" + _key + i.ToString(), _value[i]);
        }
    }

    public static Vector4[] GetVector4Array(string _key)
    {
        Vector4[] _value = new Vector4[GetInt("PlayerPrefsArray:Vector4:L:" + _key)];

        for (int i = 0; i < GetInt("PlayerPrefsArray:Vector4:L:" + _key); i++)
        {
            _value.SetValue(GetVector4("PlayerPrefsArray:Vector4:" + _key + i.ToString()), i);
        }

        return _value;
    }

    // Quaternion
    public static void SetQuaternion(string _key, Quaternion _value)
    {
        //Convert the Quaternion to euler angles
        SetVector3("Quaternion:" + _key, _value.eulerAngles);
    }

    public static Quaternion GetQuaternion(string _key)
    {
        // The rotation is kept as three Euler angles under a "Quaternion:" prefix and rebuilt with
        // Quaternion.Euler. The result is the same rotation, but not necessarily the same four
        // components that were saved.
        return Quaternion.Euler(GetVector3("Quaternion:" + _key, Quaternion.identity.eulerAngles));
    }

    public static Quaternion GetQuaternion(string _key, Quaternion _defaultValue)
    {
        return Quaternion.Euler(GetVector3("Quaternion:" + _key, _defaultValue.eulerAngles));

    }

    public static void SetQuaternionArray(string _key, Quaternion[] _value)
    {
        SetInt("PlayerPrefsArray:Quaternion:L:" + _key, _value.Length);

        for (int i = 0; i < _value.Length; i++)
        {
            // The prefixes stack: for key "rot", item 0 stores its x angle under
            // "Quaternion:PlayerPrefsArray:Quaternion:rot0-x".
            SetQuaternion("PlayerPrefsArray:Quaternion:" + _key + i.ToString(), _value[i]);
        }
    }

    public static Quaternion[] GetQuaternionArray(string _key)
    {
        Quaternion[] _value = new Quaternion[GetInt("PlayerPrefsArray:Quaternion:L:" + _key)];

        for (int i = 0; i < GetInt("PlayerPrefsArray:Quaternion:L:" + _key); i++)
        {
            _value.SetValue(GetQuaternion("PlayerPrefsArray:Quaternion:" + _key + i.ToString()), i);
        }

        return _value;
    }


    // Rect
    public static void SetRect(string _key, Rect _value)
    {
        //Convert the Rect to a Vector4
        SetVector4("Rect:" + _key, new Vector4(_value.x, _value.y, _value.width, _value.height));
    }

    public static Rect GetRect(string _key)
    {
        // The Rect is packed as x, y, width, height in a Vector4 under a "Rect:" prefix, so z and
        // w are read back as width and height.
        Vector4 _Vector4 = GetVector4("Rect:" + _key, Vector4.zero);
        return new Rect(_Vector4.x, _Vector4.y, _Vector4.z, _Vector4.w);
    }

    public static Rect GetRect(string _key, Rect _defaultValue)
    {
        Vector4 _Vector4 = GetVector4("Rect:" + _key, new Vector4(_defaultValue.x, _defaultValue.y, _defaultValue.width, _defaultValue.height));
        return new Rect(_Vector4.x, _Vector4.y, _Vector4.z, _Vector4.w);
    }

    public static void SetRectArray(string _key, Rect[] _value)
    {
        SetInt("PlayerPrefsArray:Rect:L:" + _key, _value.Length);

        for (int i = 0; i < _value.Length; i++)
        {
            SetRect("PlayerPrefsArray:Rect:" + _key + i.ToString(), _value[i]);
        }
    }

    public static Rect[] GetRectArray(string _key)
    {
        Rect[] _value = new Rect[GetInt("PlayerPrefsArray:Rect:L:" + _key)];

        for (int i = 0; i < GetInt("PlayerPrefsArray:Rect:L:" + _key); i++)
        {
            _value.SetValue(GetRect("PlayerPrefsArray:Rect:" + _key + i.ToString()), i);
        }

        return _value;
    }

}

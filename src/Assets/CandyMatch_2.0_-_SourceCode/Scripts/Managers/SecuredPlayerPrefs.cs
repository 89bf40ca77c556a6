using UnityEngine;
using System;
using System.Collections;
using SELDELOR.Encryption;
using System.Text;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Manage accessing the game save stats
/// using this class instead of PlayerPrefs keep all user data inside an encrypted file
/// </summary>
public static class SecuredPlayerPrefs
{
    /// <summary>
    /// Null until init runs; every public method treats null as the signal to load the save file
    /// first.
    /// </summary>
    private static Hashtable sData;
    private static Blowfish sBlowFish;

    //encrypt the filename to make it slightly harder to find
    private static string securedFileName
    {
        get
        {
            if (sStoreFileName == null)
            {
                // Uses sBlowFish, so this only works once init has assigned it. The path getter is
                // first read after that point.
                var file = Encoding.ASCII.GetBytes("filename");
                sBlowFish.Encipher(file, file.Length);
                // The Base64 characters '+', '/' and '=' are swapped or dropped so the result can
                // be used as a file name.
                sStoreFileName = Convert.ToBase64String(file).Replace("+", "_").Replace("/", "-").Replace("=", string.Empty);
            }

            return sStoreFileName;
        }
    }
    private static string sStoreFileName;

    //we want to keep the saved file inside application persistent path
    private static string securedFilePath
    {
        get
        {
            if (sStoreFilePath == null)
            {
                sStoreFilePath = Application.persistentDataPath + "/" + securedFileName + ".dat";
            }

            return sStoreFilePath;
        }
    }
    private static string sStoreFilePath;

    //Why have the two keys? why not just encrypt with RAND_KEY_KEY
    //We don't want to append RAND_KEY to the end of the saved file because it would make it too easy to decrypt
    //if someone has a lot of time on their hands
    private static readonly string PRIVATE_KEY_PRE_SALT = "PRE_SALT";
    private static readonly string PRIVATE_KEY_POST_SALT = "POST_SALT";
    private static readonly string RAND_KEY_KEY = "RAND_KEY_KEY_PLACEHOLDER";
    private static readonly string RAND_KEY = "GameStats";

    private static bool init()
    {
        //encrypt a random key with our other hard coded key
        //this will have to be the same every time the game runs but is harder to get to by checking memory

        //get the bytes for our random key key
        byte[] key = Encoding.ASCII.GetBytes(RAND_KEY_KEY);

        //set up our iv (also needs to be constant) and the blowfish cipher
        byte[] iv = new byte[8];
        // The IV is the first 8 bytes of the key string, one Blowfish block. A key string shorter
        // than 8 ASCII characters would throw here.
        Encoding.ASCII.GetBytes(RAND_KEY_KEY, 0, 8, iv, 0);
        Blowfish blowfish = new Blowfish(key, iv);

        byte[] privateKey;
        // The stored key must decipher with this same constant key and IV on every run, or the
        // saved file can no longer be read.
        if (PlayerPrefs.HasKey(RAND_KEY))
        {
            //get the previous random key from a playerpref and decrypt it
            privateKey = Convert.FromBase64String(PlayerPrefs.GetString(RAND_KEY));
            blowfish.Decipher(privateKey, privateKey.Length);
        }
        else
        {
            //the max key size for blowfish encryption is 56 bytes (448 bits)
            //want to make sure the key size is a multiple of 8 for encryption
            int privateKeySize = 56 - (PRIVATE_KEY_PRE_SALT.Length + PRIVATE_KEY_POST_SALT.Length);
            // The salts are 8 and 9 characters long, so 56 - 17 = 39, rounded down to 32 bytes of
            // random key.
            int size = (privateKeySize / 8) * 8;

            //if we don't have a random key we need to generate and save it.
            privateKey = new byte[size];
            RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider();
            rngCsp.GetBytes(privateKey);

            //encrypt the key for saving
            byte[] encrypedKey = new byte[size];
            // Only the copy is enciphered, so privateKey keeps the plain bytes used to build the
            // secret key below.
            System.Buffer.BlockCopy(privateKey, 0, encrypedKey, 0, size);
            blowfish.Encipher(encrypedKey, encrypedKey.Length);

            //save the encrypted key in a playerpref
            PlayerPrefs.SetString(RAND_KEY, Convert.ToBase64String(encrypedKey));
        }

        //create a new key made up of our salt + the random key + our other salt to match the max sizze of 56 bytes
        byte[] secretKey = new byte[PRIVATE_KEY_PRE_SALT.Length + privateKey.Length + PRIVATE_KEY_POST_SALT.Length];
        // Layout: pre-salt at offset 0, random key at 8, post-salt at 40, for a 49 byte key in
        // total.
        Encoding.ASCII.GetBytes(PRIVATE_KEY_PRE_SALT, 0, PRIVATE_KEY_PRE_SALT.Length, secretKey, 0);
        System.Buffer.BlockCopy(privateKey, 0, secretKey, PRIVATE_KEY_PRE_SALT.Length, privateKey.Length);
        Encoding.ASCII.GetBytes(PRIVATE_KEY_POST_SALT, 0, PRIVATE_KEY_POST_SALT.Length, secretKey, PRIVATE_KEY_PRE_SALT.Length + privateKey.Length);

        //initialize our blowfish cypher with our final secret key
        sBlowFish = new Blowfish(secretKey, iv);

        byte[] fileBytes = null;
        // With no file yet, the table starts empty, so a first run has no saved values.
        if (File.Exists(securedFilePath))
            fileBytes = File.ReadAllBytes(securedFilePath);

        if (fileBytes != null)
        {
            //decrypt and deserialize save data
            sBlowFish.Decipher(fileBytes, fileBytes.Length);
            // Must use the same encoding as save. The space padding added there is still at the
            // end of this string when it is parsed.
            string json = Encoding.Default.GetString(fileBytes);
            sData = json.hashtableFromJson();
        }
        else
            sData = new Hashtable();

        // Read or parse failures surface as exceptions rather than as a false result.
        return true;
    }

    /// <summary>
    /// Setters only change the in-memory table; nothing reaches disk until this rewrites the whole
    /// file.
    /// </summary>
    public static void save()
    {
        if (sData == null && !init())
            return;

        //serialize our game save data
        string json = sData.toJson();
        int byteCount = Encoding.Default.GetByteCount(json);

        //need to round to the nearest multiple of 8 for blow fish
        int roundTo8Count = Mathf.CeilToInt((float)byteCount / 8) * 8;

        //copy into the array of bytes and pad with spaces out to the number which is a multiple if 8
        byte[] bytes = new Byte[roundTo8Count];
        Encoding.Default.GetBytes(json, 0, json.Length, bytes, 0);
        for (int i = byteCount; i < roundTo8Count; i++)
            bytes[i] = (byte)' ';

        //encrypt and save our game data
        sBlowFish.Encipher(bytes, bytes.Length);
        File.WriteAllBytes(securedFilePath, bytes);
    }

    public static bool hasKey(string key)
    {
        if (sData == null && !init())
            return false;

        return sData.ContainsKey(key);
    }

    public static void deleteAll()
    {
        if (sData == null && !init())
            return;

        sData.Clear();
    }

    public static void deleteKey(string key)
    {
        if (sData == null && !init())
            return;

        sData.Remove(key);
    }

    public static string getString(string key, string defaultValue = "")
    {
        if (sData == null && !init())
            return null;

        if (sData.ContainsKey(key))
            return (string)sData[key];

        return defaultValue;
    }

    public static void setString(string key, string value)
    {
        if (sData == null && !init())
            return;

        sData[key] = value;
    }

    public static float getFloat(string key, float defaultValue = 0)
    {
        if (sData == null && !init())
            return float.NaN;

        if (sData.ContainsKey(key))
        {
            // Numbers loaded from JSON come back as double. The first read narrows the value and
            // stores it back, so later reads take the direct path.
            object val = sData[key];
            //A little bit of casting magic to sees if it is already a float.
            //if it's not a float then it is probably stored as a double because doubles don't have a type designation
            if (val.GetType() == typeof(float))
                return (float)val;
            else
            {
                // Truncates toward zero, e.g. 2.9 reads as 2. A stored value that is neither the
                // target type nor a double makes the cast throw.
                float convert = (float)(double)val;
                sData[key] = convert;
                return convert;
            }
        }
        return defaultValue;
    }

    public static void setFloat(string key, float value)
    {
        if (sData == null && !init())
            return;

        sData[key] = value;
    }

    public static int getInt(string key, int defaultValue = 0)
    {
        if (sData == null && !init())
            return int.MaxValue;

        if (sData.ContainsKey(key))
        {
            object val = sData[key];
            //A little bit of casting magic to see if it is already an int.
            //if it's not an int then it is probably stored as a double because doubles don't have a type designation
            if (val.GetType() == typeof(int))
                return (int)val;
            else
            {
                int convert = (int)(double)val;
                sData[key] = convert;
                return convert;
            }
        }
        return defaultValue;
    }

    public static void setInt(string key, int value)
    {
        if (sData == null && !init())
            return;

        sData[key] = value;
    }

    public static bool getBool(string key, bool defaultValue = false)
    {
        if (sData == null && !init())
            return false;

        if (sData.ContainsKey(key))
            return (bool)sData[key];

        return defaultValue;
    }

    public static void setBool(string key, bool value)
    {
        if (sData == null && !init())
            return;

        sData[key] = value;
    }

    public static Hashtable getHashtable(string key, Hashtable defaultValue = null)
    {
        if (sData == null && !init())
            return null;

        // Returns the stored table itself, so edits to it are written out on the next save.
        if (sData.ContainsKey(key))
            return (Hashtable)sData[key];

        return defaultValue;
    }

    public static void setHashtable(string key, Hashtable value)
    {
        if (sData == null && !init())
            return;

        sData[key] = value;
    }

    public static ArrayList getArrayList(string key, ArrayList defaultValue = null)
    {
        if (sData == null && !init())
            return null;

        if (sData.ContainsKey(key))
            return (ArrayList)sData[key];

        return defaultValue;
    }

    public static void setArrayList(string key, ArrayList value)
    {
        if (sData == null && !init())
            return;

        sData[key] = value;
    }
}

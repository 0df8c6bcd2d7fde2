/*
 * Stores game settings and progress in PlayerPrefs under keys that begin with a shared prefix.
 * Public static members map volumes, rating state, level completion, answered trivia, first-load
 * state and coins onto typed private getters and setters, which add the prefix. Booleans are
 * stored as 1 or 0. Longs are kept as strings, and objects as Base64 BinaryFormatter data whose
 * types are resolved through a binder limited to one assembly.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class PlayerPrefsWrapper : MonoBehaviour
{
    /// <summary>
    /// Prepended to every key this class writes, so keys written elsewhere without it, such as the
    /// level-done flags, are separate entries.
    /// </summary>
    private const string PLAYER_PREFS_PREFIX = "sponge.";

    private const string SOUND_VOLUME = "SoundVolume";
    private const string MUSIC_VOLUME = "MusicVolume";
    private const string LEVEL_STATE = "Level";
    private const string LEVEL_QUESTION_STATE = "LevelQuestion";
    private const string COINS_AMOUNT = "CoinsAmount";
    private const string RATE_ATTEMPT = "RateAttempt";
    private const string RATE_ASKED_THREE = "RateAskedThree";
   
    /// <summary>
    /// In the editor, Start wipes all PlayerPrefs, including keys written without the prefix, so
    /// each test run starts fresh; in a build saved progress is kept.
    /// </summary>
    protected void Start()
    {
        if (Application.isEditor)
            ClearMemory();
    }

    public static float SoundVolume
    {
        get { return GetFloat(SOUND_VOLUME, 1f); }
        set { SetFloat(SOUND_VOLUME, value); }
    }

    public static float MusicVolume
    {
        get { return GetFloat(MUSIC_VOLUME, 1f); }
        set { SetFloat(MUSIC_VOLUME, value); }
    }

    public static int RateAttempt
    {
        // Defaults to 2 when never saved; RateUs treats -1 and 3 as special values.
        get { return GetInt(RATE_ATTEMPT, 2); }
        set { SetInt(RATE_ATTEMPT, value); }
    }

    public static int IsAsked3Rating
    {
        get { return GetInt(RATE_ASKED_THREE, 2); }
        set { SetInt(RATE_ASKED_THREE, value); }
    }

    public static void ClearMemory()
    {
        PlayerPrefs.DeleteAll();
    }

    public static bool IsLevelStateCompleted(int levelNum)
    {
        // Per-level keys append the number, so level 3 is read from the prefix plus Level3; an
        // unsaved level reads 0 and counts as not completed.
        return GetInt(LEVEL_STATE + levelNum, 0) == 1;
    }

    public static void SetLevelState(int LevelNum, bool LevelState)
    {
        SetInt(LEVEL_STATE + LevelNum, LevelState ? 1 : 0);
    }

    public static bool GetLevelQuestionState(int levelNum)
    {
        return GetInt(LEVEL_QUESTION_STATE + levelNum, 0) == 1;
    }

    public static void SetLevelQuestionState(int LevelNum)
    {
        SetInt(LEVEL_QUESTION_STATE + LevelNum, 1);
    }

    public static bool GetFirstGameLoadState()
    {
        // Defaults to 1, so a fresh install reports a first load until
        // SetFirstGameLoadState(false) is called.
        return GetInt("IsFirstLoad", 1) == 1;
    }

    public static void SetFirstGameLoadState(bool value)
    {
        SetInt("IsFirstLoad", value ? 1 : 0);
    }

    public static void AddToCoinsAmount(int value)
    {
        // Reads the stored total, adds to it and writes it back; a negative value lowers the
        // total.
        SetInt(COINS_AMOUNT, GetCoinsAmount() + value);
    }

    public static int GetCoinsAmount()
    {
        return GetInt(COINS_AMOUNT, 0);
    }

    private static string GetString(string key)
    {
        string value = PlayerPrefs.GetString(PLAYER_PREFS_PREFIX + key);

        // An empty or missing entry becomes null, which GetData treats as no data.
        return !string.IsNullOrEmpty(value) ? value : null;
    }

    private static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(PLAYER_PREFS_PREFIX + key, value);
    }

    private static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(PLAYER_PREFS_PREFIX + key, defaultValue);
    }

    private static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(PLAYER_PREFS_PREFIX + key, value);
    }

    private static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(PLAYER_PREFS_PREFIX + key, defaultValue);
    }

    private static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(PLAYER_PREFS_PREFIX + key, value);
    }

    private static long GetLong(string key, long defaultValue)
    {
        // PlayerPrefs has no long type, so the value is stored as decimal text and parsed back.
        string value = PlayerPrefs.GetString(PLAYER_PREFS_PREFIX + key, defaultValue.ToString());
        return System.Convert.ToInt64(value);
    }

    private static void SetLong(string key, long value)
    {
        PlayerPrefs.SetString(PLAYER_PREFS_PREFIX + key, value.ToString());
    }

    private static T GetData<T>(string key) where T : class
    {
        var dataValue = GetString(key);
        if (dataValue == null)
        {
            return null;
        }

        var formatter = new BinaryFormatter();
        // The binder limits which types the stream may name; see RestrictedBinder.
        formatter.Binder = new RestrictedBinder(typeof(T));

        using (var stream = new MemoryStream(System.Convert.FromBase64String(dataValue)))
        {
            // The as cast yields null when the stored object is not a T.
            return formatter.Deserialize(stream) as T;
        }
    }

    private static void SetData<T>(string key, T value) where T : class
    {
        using (var stream = new MemoryStream())
        {
            var formatter = new BinaryFormatter();
            formatter.Serialize(stream, value);

            // Base64 turns the binary stream into text that SetString can store.
            var dataValue = System.Convert.ToBase64String(stream.GetBuffer());

            SetString(key, dataValue);
        }
    }

    private sealed class RestrictedBinder : SerializationBinder
    {
        private readonly System.Reflection.Assembly allowedAssembly;

        public RestrictedBinder(System.Type allowedType)
        {
            allowedAssembly = allowedType.Assembly;
        }

        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // Type names are looked up only in the assembly of the type given to the constructor;
            // names not found there, and any delegate type, throw instead of binding.
            var type = allowedAssembly.GetType(typeName);

            if (type == null || typeof(System.Delegate).IsAssignableFrom(type))
            {
                throw new SerializationException("Type is not allowed: " + typeName);
            }

            return type;
        }
    }
}

// Stand-ins for the outside helpers that the scripts call and no registry serves: the event
// Messenger (Callback, Messenger, Messenger<T>), EncryptedPlayerPrefs and the sprite-animation
// component PackedSprite. Written from the scripts' calls only.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public delegate void Callback();
public delegate void Callback<T>(T arg1);

// Named events: a broadcast with no listener does nothing, and a listener added or removed while
// a broadcast runs does not change that broadcast.
public static class Messenger
{
    internal static readonly Dictionary<string, Delegate> s_Table = new Dictionary<string, Delegate>();

    internal static void Add(string key, Delegate handler)
    {
        Delegate d;
        s_Table.TryGetValue(key, out d);
        s_Table[key] = Delegate.Combine(d, handler);
    }

    internal static void Remove(string key, Delegate handler)
    {
        Delegate d;
        if (s_Table.TryGetValue(key, out d))
            s_Table[key] = Delegate.Remove(d, handler);
    }

    internal static T Get<T>(string key) where T : class
    {
        Delegate d;
        s_Table.TryGetValue(key, out d);
        return d as T;
    }

    public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
    public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }

    public static void Broadcast(string eventType)
    {
        Callback c = Get<Callback>(eventType);
        if (c != null)
            c();
    }
}

public static class Messenger<T>
{
    // events of each argument type are kept apart from the plain ones
    static string Key(string eventType) { return eventType + "<" + typeof(T).FullName + ">"; }

    public static void AddListener(string eventType, Callback<T> handler) { Messenger.Add(Key(eventType), handler); }
    public static void RemoveListener(string eventType, Callback<T> handler) { Messenger.Remove(Key(eventType), handler); }

    public static void Broadcast(string eventType, T arg1)
    {
        Callback<T> c = Messenger.Get<Callback<T>>(Key(eventType));
        if (c != null)
            c(arg1);
    }
}

// Ints kept in PlayerPrefs under their own key, with a check made from the keys beside them:
// a value whose check does not hold reads as 0.
public static class EncryptedPlayerPrefs
{
    public static string[] keys;

    static string Check(string key, int value)
    {
        string text = string.Join("|", keys ?? new string[0]) + "|" + key + "|" + value;
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetString(key + "_check", Check(key, value));
    }

    public static int GetInt(string key)
    {
        int value = PlayerPrefs.GetInt(key);
        return PlayerPrefs.GetString(key + "_check") == Check(key, value) ? value : 0;
    }
}

// A sprite animation player: remembers which animation plays.
public class PackedSprite : MonoBehaviour
{
    public string m_PlayingAnim;

    // starts the animation unless it already plays
    public void DoAnim(string anim)
    {
        if (m_PlayingAnim != anim)
            PlayAnim(anim);
    }

    public void PlayAnim(string anim)
    {
        m_PlayingAnim = anim;
    }

    public void StopAnim() { m_PlayingAnim = ""; }
}

/*
 * Thin wrapper over PlayerPrefs in which every setter calls PlayerPrefs.Save at once, so each
 * write reaches disk immediately. For a missing key the getters return 0, the caller's default, or
 * an empty string. Dates are stored as the decimal string of DateTime.Ticks.
 */
using System;
using UnityEngine;

public class LocalStorageSystem
{
    public LocalStorageSystem()
    {

    }

    public int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key, 0);
    }

    public void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    public string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing key yields "0", which gives DateTime.MinValue; a stored non-numeric string makes
    /// long.Parse throw.
    /// </summary>
    public DateTime GetDate(string key)
    {
        return new DateTime(long.Parse(PlayerPrefs.GetString(key, "0")));
    }

    public void SetDate(string key, DateTime date)
    {
        // Ticks round-trip exactly, but DateTime.Kind is not saved, so GetDate returns an
        // Unspecified value.
        PlayerPrefs.SetString(key, date.Ticks.ToString());
        PlayerPrefs.Save();
    }
}

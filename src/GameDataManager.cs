/*
 * Holds ranking-related values in one dictionary keyed by ID and reads or writes the whole
 * dictionary with ES2 under the rank tag of data.hz3, with encryption options appended to the
 * path. Set stores or overwrites a value, and the typed getters convert it on read. Save, Load and
 * Delete act on the stored copy as a whole.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameDataManager {
    public enum ID {
        LastPlayType,
        LastPlayScore,
        LastPlayOKDoor,
        LastPlayLayout,
        SpeedModeHighScore,
        SpeedModeOKDoor,
        SpeedModeLayout,
        SpeedModePlayCount,
        LifeModeHighScore,
        LifeModeOKDoor,
        LifeModeLayout,
        LifeModePlayCount,
        PlayerName
    }

    private static Dictionary<ID, object> list = new Dictionary<ID, object>();

    public static readonly string FILE_NAME = "data.hz3";
    private static readonly string TAG = "?tag=rank";
    public static readonly string PASSWORD_TAG = "&encrypt=true&password=YOUR_PASSWORD_HERE";

    /// <summary>
    /// An empty dictionary is not written, so saving before anything is Set leaves an existing file
    /// untouched.
    /// </summary>
    public static void Save() {
        if (list.Count > 0) {
            ES2.Save(list, FILE_NAME + TAG+ PASSWORD_TAG);
        }
    }

    public static void Set(ID id, object value) {
        if (list.ContainsKey(id)) {
            list[id] = value;
        } else {
            list.Add(id, value);
        }
    }

    /// <summary>
    /// A missing ID gives 0, but a stored value that Convert can't turn into a number throws; the
    /// Double and Float getters behave the same way.
    /// </summary>
    public static int GetInt(ID id) {
        if (list.ContainsKey(id)) {
            return System.Convert.ToInt32(list[id]);
        }
        return 0;
    }

    public static double GetDouble(ID id) {
        if (list.ContainsKey(id)) {
            return System.Convert.ToDouble(list[id]);
        }
        return 0;
    }

    public static float GetFloat(ID id) {
        if (list.ContainsKey(id)) {
            return System.Convert.ToSingle(list[id]);
        }
        return 0;
    }

    /// <summary>
    /// A missing ID gives null, while a stored value is turned into text by concatenation, so a
    /// stored null yields an empty string.
    /// </summary>
    public static string GetString(ID id) {
        if (list.ContainsKey(id)) {
            return "" + list[id];
        }
        return null;
    }

    /// <summary>
    /// Replaces the whole in-memory dictionary, discarding any values Set before loading.
    /// </summary>
    public static void Load() {
        if (ES2.Exists(FILE_NAME + TAG)) {
            list = ES2.LoadDictionary<ID, object>(FILE_NAME + TAG+ PASSWORD_TAG);
        }
    }

    public static void Delete() {
        ES2.Delete(FILE_NAME + TAG+ PASSWORD_TAG);
    }
}

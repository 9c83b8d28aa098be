// Stand-in for Easy Save 2 (ES2), the save-file plug-in: each value is kept as JSON under its file and tag
// in a save folder, and encrypted with AES when the path asks for it with a password.
// A path reads "file?tag=T&encrypt=true&password=P"; a bare file name stands for the whole file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

public static class ES2
{
    public static string saveFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ES2");

    class Entry
    {
        public bool encrypted { get; set; }
        public string data { get; set; }
    }

    public static void Save<T>(T value, string path)
    {
        var (file, tag, password) = Parse(path);
        Dictionary<string, Entry> entries = Read(file);
        // Values are kept as JSON text in a file layout of this class's own, not in Easy Save 2's
        // file format.
        string json = JsonSerializer.Serialize(value);
        entries[tag] = password == null ? new Entry { data = json } : new Entry { encrypted = true, data = Encrypt(json, password) };
        Write(file, entries);
    }

    public static T Load<T>(string path)
    {
        return JsonSerializer.Deserialize<T>(Text(path));
    }

    // Values come back as plain .NET values: text, whole numbers as int, others as double, or bool.
    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string path)
    {
        return JsonSerializer.Deserialize<Dictionary<TKey, JsonElement>>(Text(path))
            .ToDictionary(p => p.Key, p => typeof(TValue) == typeof(object) ? (TValue)Plain(p.Value) : p.Value.Deserialize<TValue>());
    }

    // Finds a value whether or not it was saved with a password.
    public static bool Exists(string path)
    {
        var (file, tag, _) = Parse(path);
        return File.Exists(file) && (tag == null || Read(file).ContainsKey(tag));
    }

    public static void Delete(string path)
    {
        var (file, tag, _) = Parse(path);
        if (tag == null)
        {
            File.Delete(file);
        }
        else
        {
            Dictionary<string, Entry> entries = Read(file);
            if (entries.Remove(tag)) Write(file, entries);
        }
    }

    static (string file, string tag, string password) Parse(string path)
    {
        string[] parts = path.Split('?');
        Dictionary<string, string> query = parts.Length < 2 ? new Dictionary<string, string>()
            : parts[1].Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : string.Empty);
        query.TryGetValue("tag", out string tag);
        query.TryGetValue("password", out string password);
        query.TryGetValue("encrypt", out string encrypt);
        return (Path.Combine(saveFolder, parts[0]), tag, encrypt == "true" ? password : null);
    }

    static Dictionary<string, Entry> Read(string file)
    {
        return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(file)) : new Dictionary<string, Entry>();
    }

    static void Write(string file, Dictionary<string, Entry> entries)
    {
        Directory.CreateDirectory(saveFolder);
        File.WriteAllText(file, JsonSerializer.Serialize(entries));
    }

    static string Text(string path)
    {
        var (file, tag, password) = Parse(path);
        if (!Read(file).TryGetValue(tag, out Entry entry)) throw new FileNotFoundException("No value saved at " + path);
        if (!entry.encrypted) return entry.data;
        if (password == null) throw new InvalidOperationException("The value at " + path + " is encrypted");
        byte[] bytes = Convert.FromBase64String(entry.data);
        using (Aes aes = Key(password))
            return Encoding.UTF8.GetString(aes.DecryptCbc(bytes.Skip(16).ToArray(), bytes.Take(16).ToArray()));
    }

    static string Encrypt(string text, string password)
    {
        byte[] iv = RandomNumberGenerator.GetBytes(16);
        using (Aes aes = Key(password))
            return Convert.ToBase64String(iv.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv)).ToArray());
    }

    static Aes Key(string password)
    {
        Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
        return aes;
    }

    static object Plain(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.TryGetInt32(out int i) ? i : (object)e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}

// Stand-in for UnityEngine.PlayerPrefs: ints and strings by key, kept in the JSON file prefs.json in
// Application.persistentDataPath ({"key": 12, "other": "text"}). Every Set/Delete writes the file at once, so a
// killed process keeps its profile. The file is read again when the path changes (a test switches the
// environment variable) or when the file changed on disk since this process last read or wrote it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this stub has no float values (SetFloat, GetFloat), no DeleteAll
    /// and no Save, since each change is already on disk.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "prefs.json";
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.Ordinal);
        static string _file;
        static DateTime _fileTime;

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values().TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values().TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void DeleteKey(string key)
        {
            if (Values().Remove(key)) Save();
        }

        static void Set(string key, object value)
        {
            Values()[key] = value;
            Save();
        }

        static Dictionary<string, object> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, FileName);
            var time = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue;
            if (file == _file && time == _fileTime) return _values;
            _values.Clear();
            _file = file;
            _fileTime = time;
            if (time == DateTime.MinValue) return _values;
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(file));
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    // A number in the file that is not a whole 32-bit value, such as 1.5, is
                    // skipped, so its key reads as missing.
                    if (p.Value.ValueKind == JsonValueKind.String) _values[p.Name] = p.Value.GetString();
                    else if (p.Value.ValueKind == JsonValueKind.Number && p.Value.TryGetInt32(out int i)) _values[p.Name] = i;
                }
            }
            catch (Exception e) when (e is JsonException || e is IOException || e is InvalidOperationException || e is UnauthorizedAccessException)
            {
                Debug.LogWarning($"PlayerPrefs: {file} is unreadable, starting empty ({e.Message})");
            }
            return _values;
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            string temp = _file + ".tmp";
            using (var stream = File.Create(temp))
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                foreach (var pair in _values)
                {
                    if (pair.Value is int i) w.WriteNumber(pair.Key, i);
                    else w.WriteString(pair.Key, (string)pair.Value);
                }
                w.WriteEndObject();
            }
            File.Move(temp, _file, true);
            _fileTime = File.GetLastWriteTimeUtc(_file);
        }
    }
}

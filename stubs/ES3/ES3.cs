// Stand-in for Easy Save 3 (a Unity plug-in that can't be had here): values saved under keys in one
// JSON file, SaveFile.es3 under Application.persistentDataPath, each with its type. A
// ScriptableObject is kept as its public fields and loaded as a new instance of its type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using UnityEngine;

public static class ES3
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        IncludeFields = true,
        WriteIndented = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
    };

    static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");

    public static void Save<T>(string key, T value)
    {
        var file = ReadFile() ?? new JsonObject();
        var type = value == null ? typeof(T) : value.GetType();
        file[key] = new JsonObject { ["__type"] = type.AssemblyQualifiedName, ["value"] = ToJson(value, type) };
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, file.ToJsonString(options));
    }

    public static bool KeyExists(string key) => ReadFile()?.ContainsKey(key) == true;

    public static object Load(string key)
    {
        var file = ReadFile() ?? throw new FileNotFoundException("File \"" + FilePath + "\" could not be found.");
        if (!file.TryGetPropertyValue(key, out var entry))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + FilePath + "\".");
        return FromJson(entry["value"], Type.GetType((string)entry["__type"], true));
    }

    static JsonObject ReadFile() => File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)).AsObject() : null;

    /// <summary>
    /// Only public fields are kept here, whereas Easy Save also saves private fields marked
    /// SerializeField.
    /// </summary>
    static FieldInfo[] Fields(Type type) => type.GetFields(BindingFlags.Public | BindingFlags.Instance);

    static JsonNode ToJson(object value, Type type)
    {
        if (!(value is ScriptableObject so)) return JsonSerializer.SerializeToNode(value, type, options);
        var fields = new JsonObject();
        foreach (var f in Fields(type)) fields[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(so), f.FieldType, options);
        return fields;
    }

    static object FromJson(JsonNode node, Type type)
    {
        if (node == null || !typeof(ScriptableObject).IsAssignableFrom(type)) return JsonSerializer.Deserialize(node, type, options);
        var so = ScriptableObject.CreateInstance(type);
        foreach (var f in Fields(type))
            if (node.AsObject().TryGetPropertyValue(f.Name, out var v)) f.SetValue(so, JsonSerializer.Deserialize(v, f.FieldType, options));
        return so;
    }
}

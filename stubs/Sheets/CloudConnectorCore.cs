// Plain stand-in for the Google Sheets connector: a table is the file <folder>/<name>.json (a JSON array of rows).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class CloudConnectorCore
{
    public enum QueryType { getTable }

    /// <summary>The sheet's folder, named by the host (--table); null: no answer.</summary>
    public static string folder;

    public class Callback
    {
        Action<QueryType, List<string>, List<string>> listeners;
        public void AddListener(Action<QueryType, List<string>, List<string>> f) => listeners += f;
        public void RemoveListener(Action<QueryType, List<string>, List<string>> f) => listeners -= f;
        public void Invoke(QueryType q, List<string> names, List<string> json) => listeners?.Invoke(q, names, json);
    }

    public static readonly Callback processedResponseCallback = new Callback();

    /// <summary>Answers on a later frame with the table's name and its JSON text; a missing file gets no answer.</summary>
    public static void GetTable(string tableName, bool runInBackground)
    {
        var path = folder == null ? null : Path.Combine(folder, tableName + ".json");
        if (path == null || !File.Exists(path)) return;
        var json = File.ReadAllText(path);
        Later.Do(() => processedResponseCallback.Invoke(QueryType.getTable, new List<string> { tableName }, new List<string> { json }));
    }
}

public static class GSFUJsonHelper
{
    public static T[] JsonArray<T>(string json) =>
        JsonSerializer.Deserialize<T[]>(json, new JsonSerializerOptions { IncludeFields = true });
}

// Stand-in for Bmob's cloud (cn.bmob.http, cn.bmob.json): the in-process table store, seeded from data/tables.json.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace cn.bmob.json
{
    // Reads {"Table": [ {field: value, ...}, ... ], ...}: the values a table writes (text, true/false, numbers, which become double).
    public static class BmobJson
    {
        public static Dictionary<string, List<IDictionary<string, object>>> ReadTables(string json)
        {
            Dictionary<string, List<IDictionary<string, object>>> tables = new Dictionary<string, List<IDictionary<string, object>>>();
            JsonData root = JsonMapper.ToObject(json);
            foreach (string table in root.Keys)
            {
                List<IDictionary<string, object>> rows = new List<IDictionary<string, object>>();
                JsonData array = root[table];
                for (int i = 0; i < array.Count; i++)
                {
                    Dictionary<string, object> row = new Dictionary<string, object>();
                    foreach (string field in array[i].Keys)
                    {
                        row[field] = Value(array[i][field]);
                    }
                    rows.Add(row);
                }
                tables[table] = rows;
            }
            return tables;
        }

        private static object Value(JsonData data)
        {
            if (data == null) return null;
            if (data.IsString) return (string)data;
            if (data.IsBoolean) return (bool)data;
            if (data.IsInt) return (double)(int)data;
            return (double)data;
        }
    }
}

namespace cn.bmob.http
{
    // The tables live for the run; rows are field maps with objectId, createdAt and updatedAt.
    public static class BmobStore
    {
        private static Dictionary<string, List<IDictionary<string, object>>> tables;
        private static int nextId;

        // data/tables.json beside the program, or the file named by BMOB_TABLES.
        public static void Load()
        {
            string path = Environment.GetEnvironmentVariable("BMOB_TABLES");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(AppContext.BaseDirectory, "data", "tables.json");
            }
            tables = cn.bmob.json.BmobJson.ReadTables(File.ReadAllText(path));
            nextId = 0;
            foreach (List<IDictionary<string, object>> rows in tables.Values)
            {
                foreach (IDictionary<string, object> row in rows)
                {
                    Stamp(row);
                }
            }
        }

        private static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        private static void Stamp(IDictionary<string, object> row)
        {
            if (!row.ContainsKey("objectId")) row["objectId"] = "obj" + (++nextId).ToString("D7");
            if (!row.ContainsKey("createdAt")) row["createdAt"] = Now();
            if (!row.ContainsKey("updatedAt")) row["updatedAt"] = row["createdAt"];
        }

        public static List<IDictionary<string, object>> Table(string name)
        {
            if (tables == null)
            {
                Load();
            }
            List<IDictionary<string, object>> rows;
            if (!tables.TryGetValue(name, out rows))
            {
                rows = new List<IDictionary<string, object>>();
                tables[name] = rows;
            }
            return rows;
        }

        public static IDictionary<string, object> Insert(string table, IDictionary<string, object> fields)
        {
            Dictionary<string, object> row = new Dictionary<string, object>(fields);
            row.Remove("objectId");
            row.Remove("createdAt");
            row.Remove("updatedAt");
            Stamp(row);
            Table(table).Add(row);
            return row;
        }

        // Writes the given fields into the row; null when there is no such row.
        public static IDictionary<string, object> Update(string table, string objectId, IDictionary<string, object> fields)
        {
            IDictionary<string, object> row = Table(table).Find(r => Equals(r["objectId"], objectId));
            if (row == null)
            {
                return null;
            }
            foreach (KeyValuePair<string, object> field in fields)
            {
                if (field.Key != "objectId" && field.Key != "createdAt")
                {
                    row[field.Key] = field.Value;
                }
            }
            row["updatedAt"] = Now();
            return row;
        }
    }
}

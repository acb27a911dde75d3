/*
 * Loads the tables under Resources/Csv on first use and answers lookups by id. Each table sits in
 * a static list that its property fills through Load the first time it is read, so a table is
 * parsed once per run and never reloaded. Lookups use List.Find and give null for an unknown id;
 * helpers that read a field of the found row, such as GetRoleIcon, then throw
 * NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using _Scripts.CsvData;

namespace _Scripts.CsvDataUtil
{
    public static class CsvUtils
    {
        static List<RoleCsv> roles;
        static List<BallCsv> balls;
        static List<SceneCsv> scenes;
        static List<DunkCsv> dunks;
        static List<DunkCameraCsv> dunkCameras;
        static List<Rank> ranks;
        static List<PurchaseCsv> purchases;

        static List<RoleCsv> Roles => roles ??= Load<RoleCsv>("role");
        static List<BallCsv> Balls => balls ??= Load<BallCsv>("ball");
        static List<SceneCsv> Scenes => scenes ??= Load<SceneCsv>("scene");
        static List<DunkCsv> Dunks => dunks ??= Load<DunkCsv>("dunk");
        static List<DunkCameraCsv> DunkCameras => dunkCameras ??= Load<DunkCameraCsv>("dunkcamera");
        static List<Rank> Ranks => ranks ??= Load<Rank>("rank");
        static List<PurchaseCsv> Purchases => purchases ??= Load<PurchaseCsv>("purchase");

        // Rows of Resources/Csv/{name}.csv: the header row names the fields; "1|2|3" fills an array.
        public static List<T> Load<T>(string name) where T : new()
        {
            // Splitting on both CR and LF with empty entries removed accepts either line ending
            // and drops blank lines; a missing asset makes Resources.Load return null, so .text
            // throws.
            string[] lines = Resources.Load<TextAsset>("Csv/" + name).text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string[] head = lines[0].Split(',');
            List<T> list = new List<T>();
            for (int i = 1; i < lines.Length; i++)
            {
                // Cells are split on plain commas, so a value cannot contain a comma and quotes
                // get no special treatment.
                string[] cells = lines[i].Split(',');
                T row = new T();
                for (int j = 0; j < head.Length; j++)
                {
                    // GetField finds public fields only; a header with no such field gives null
                    // here, and the next line throws.
                    FieldInfo field = typeof(T).GetField(head[j]);
                    Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                    string[] parts = cells[j].Split('|');
                    Array values = Array.CreateInstance(type, parts.Length);
                    for (int k = 0; k < parts.Length; k++)
                    {
                        // Invariant culture parses "1.5" with a decimal point whatever the device
                        // locale; a part that does not parse as the field's type throws
                        // FormatException.
                        values.SetValue(Convert.ChangeType(parts[k], type, CultureInfo.InvariantCulture), k);
                    }
                    // A scalar field takes only the first part, so "4|5" in an int column sets 4.
                    field.SetValue(row, field.FieldType.IsArray ? values : values.GetValue(0));
                }
                list.Add(row);
            }
            return list;
        }

        public static RoleCsv GetRole(int id)
        {
            return Roles.Find(r => r.id == id);
        }

        public static string GetRoleIcon(int roleId)
        {
            return GetRole(roleId).icon;
        }

        public static BallCsv GetBall(int id)
        {
            return Balls.Find(r => r.id == id);
        }

        public static string GetBallFxName(int id)
        {
            return GetBall(id).fx;
        }

        public static DunkCsv GetDunk(int id)
        {
            return Dunks.Find(r => r.id == id);
        }

        // The camera row whose court zone holds pos; the first row outside every zone.
        public static DunkCameraCsv GetDunkCamera(Vector3 pos)
        {
            return DunkCameras.Find(r => pos.x >= r.minX && pos.x <= r.maxX && pos.z >= r.minZ && pos.z <= r.maxZ) ?? DunkCameras[0];
        }

        public static Rank GetRank(int id)
        {
            return Ranks.Find(r => r.id == id);
        }

        public static Rank GetRankByScore(int exp)
        {
            // FindLast goes over rows in file order: with rankExp 0, 100 and 300, a score of 250
            // gives the 100 row, and a score below every rankExp gives null.
            return Ranks.FindLast(r => r.rankExp <= exp);
        }

        public static PurchaseCsv GetPurchase(int id)
        {
            return Purchases.Find(r => r.id == id);
        }

        /// <summary>
        /// Role and Ball read their own tables; every other type falls through to the scene table.
        /// The ids come in file order.
        /// </summary>
        public static List<int> GetInventoryKey(E_InventoryType type)
        {
            switch (type)
            {
                case E_InventoryType.Role:
                    return Roles.ConvertAll(r => r.id);
                case E_InventoryType.Ball:
                    return Balls.ConvertAll(r => r.id);
                default:
                    return Scenes.ConvertAll(r => r.id);
            }
        }
    }
}

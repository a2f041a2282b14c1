// Stand-in for the game server: the game's data tables as the server reads them, straight from the
// client's content folder (Resources/Data/<name>.txt above the program: a header row of column
// names, then rows split on commas; lines starting with // are comments). Only plain cells are read.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class TableFile
    {
        static readonly Dictionary<string, TableFile> loaded = new Dictionary<string, TableFile>();

        public readonly List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();

        /// <summary>The table Resources/Data/name.txt, read once.</summary>
        public static TableFile Get(string name)
        {
            lock (loaded)
            {
                TableFile table;
                if (!loaded.TryGetValue(name, out table))
                {
                    table = new TableFile(Path.Combine(DataFolder(), name + ".txt"));
                    loaded[name] = table;
                }
                return table;
            }
        }

        static string DataFolder()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "Game.sln")))
                {
                    return Path.Combine(dir.FullName, "Resources", "Data");
                }
            }
            throw new DirectoryNotFoundException("no Game.sln above " + AppContext.BaseDirectory);
        }

        TableFile(string path)
        {
            string[] lines = File.ReadAllLines(path);
            string[] header = lines[0].Split(',');
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length == 0 || lines[i].StartsWith("//"))
                {
                    continue;
                }
                string[] cells = lines[i].Split(',');
                Dictionary<string, string> row = new Dictionary<string, string>();
                for (int c = 0; c < header.Length && c < cells.Length; c++)
                {
                    row[header[c]] = cells[c];
                }
                rows.Add(row);
            }
        }

        /// <summary>The first row whose column holds value, or null.</summary>
        public Dictionary<string, string> Find(string column, string value)
        {
            return rows.Find(r => r.TryGetValue(column, out string v) && v == value);
        }

        /// <summary>The cell as a number; an empty or missing cell is 0.</summary>
        public static int Int(Dictionary<string, string> row, string column)
        {
            string v;
            return row.TryGetValue(column, out v) && v.Length > 0 ? int.Parse(v) : 0;
        }
    }
}

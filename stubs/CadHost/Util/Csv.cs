// Stand-in for the CAD system (not the real SDK): the CSV loader of Cad.CyUtil (first line = column names, ';' or ',' separated, string cells).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace Cad.CyUtil
{
    public partial class CsvFileLoader
    {
        public CsvFileLoader(string fileName)
            : this(fileName, true)
        {
        }

        public CsvFileLoader(string fileName, bool firstLineIsHeader)
        {
            FileName = fileName;
            FirstLineIsHeader = firstLineIsHeader;
        }

        public string FileName { get; }

        public bool FirstLineIsHeader { get; }

        public DataTable Load()
        {
            var lines = new List<string>();
            foreach (string line in File.ReadAllLines(FileName, Encoding.UTF8))
            {
                if (line.Trim().Length > 0)
                {
                    lines.Add(line);
                }
            }

            var table = new DataTable(Path.GetFileNameWithoutExtension(FileName));
            if (lines.Count == 0)
            {
                return table;
            }

            char separator = lines[0].IndexOf(';') >= 0 ? ';' : ',';
            var rows = new List<List<string>>();
            foreach (string line in lines)
            {
                rows.Add(SplitLine(line, separator));
            }

            int columnCount = 0;
            foreach (List<string> row in rows)
            {
                columnCount = System.Math.Max(columnCount, row.Count);
            }

            List<string> header = FirstLineIsHeader ? rows[0] : new List<string>();
            for (int i = 0; i < columnCount; i++)
            {
                string name = i < header.Count && header[i].Length > 0 && !table.Columns.Contains(header[i]) ? header[i] : "Column" + (i + 1);
                table.Columns.Add(name, typeof(string));
            }

            for (int r = FirstLineIsHeader ? 1 : 0; r < rows.Count; r++)
            {
                DataRow dataRow = table.NewRow();
                for (int i = 0; i < columnCount; i++)
                {
                    dataRow[i] = i < rows[r].Count ? rows[r][i] : string.Empty;
                }

                table.Rows.Add(dataRow);
            }

            return table;
        }

        private static List<string> SplitLine(string line, char separator)
        {
            var cells = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"')
                {
                    if (quoted && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = !quoted;
                    }
                }
                else if (c == separator && !quoted)
                {
                    cells.Add(cell.ToString().Trim());
                    cell.Clear();
                }
                else
                {
                    cell.Append(c);
                }
            }

            cells.Add(cell.ToString().Trim());
            return cells;
        }
    }
}

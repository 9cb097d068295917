// Stand-in for Windows Search behind ADODB (ProgIds ADODB.Connection and ADODB.Recordset, provider Search.CollatorDSO):
// a small working search that reads the query ImageShop sends and answers it from the files under the user's Pictures
// folder, their keywords read from the XMP dc:subject tags in each file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Host
{
    [ProgId("ADODB.Connection")]
    public class Connection
    {
        internal bool IsOpen;

        public void Open(string connectionString)
        {
            // Only the provider is checked; the rest of the connection string is ignored.
            if (!connectionString.Contains("Provider=Search.CollatorDSO"))
                throw new ArgumentException("Provider not found: " + connectionString);
            IsOpen = true;
        }

        public void Close() { IsOpen = false; }
    }

    public class Field
    {
        public object Value { get; internal set; }
    }

    [ProgId("ADODB.Recordset")]
    public class Recordset
    {
        static readonly Regex Select = new Regex(@"^SELECT (.+?) FROM SYSTEMINDEX WHERE (.+)$");
        static readonly Regex Condition = new Regex(@"\G(?: AND )?(?:(NOT )?CONTAINS ?\((System\.\w+), '((?:[^']|'')*)'\)|(System\.\w+) = '((?:[^']|'')*)')");
        static readonly string[] PictureKinds = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tif", ".tiff" };

        List<Dictionary<string, object>> rows;
        int row;
        string pictures;

        public bool EOF { get { return row >= rows.Count; } }
        public Recordset Fields { get { return this; } }

        public Field Item(string name) { return new Field { Value = rows[row][name] }; }

        public void MoveFirst()
        {
            if (rows.Count == 0)
                throw new InvalidOperationException("There is no current record.");
            row = 0;
        }

        public void MoveNext() { row++; }
        public void Close() { rows = null; }

        /// <summary>Runs the query: the selected columns of every file that meets each condition of the WHERE clause.</summary>
        public void Open(string query, Connection connection)
        {
            var select = Select.Match(query);
            if (!connection.IsOpen || !select.Success)
                throw new ArgumentException("The query can't be read: " + query);
            var tests = new List<Func<string, bool>>();
            string where = select.Groups[2].Value;
            for (int at = 0; at < where.Length; )
            {
                var c = Condition.Match(where, at);
                if (!c.Success)
                    throw new ArgumentException("The query can't be read at: " + where.Substring(at));
                at += c.Length;
                bool not = c.Groups[1].Success, contains = c.Groups[2].Success;
                string property = contains ? c.Groups[2].Value : c.Groups[4].Value, term = (contains ? c.Groups[3] : c.Groups[5]).Value.Replace("''", "'");
                var pattern = new Regex(contains ? @"\b" + Regex.Escape(term) + @"\b" : "^" + Regex.Escape(term) + "$", RegexOptions.IgnoreCase);
                tests.Add(file => pattern.IsMatch(Text(Property(file, property))) != not);
            }
            string[] columns = select.Groups[1].Value.Split(',').Select(c => c.Trim()).ToArray();
            pictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            // Only files under the user's Pictures folder are searched, walked at query time,
            // where Windows Search answers from its index of every indexed location.
            rows = Directory.EnumerateFiles(pictures, "*", SearchOption.AllDirectories)
                .Where(file => tests.All(test => test(file)))
                .Select(file => columns.ToDictionary(c => c, c => Property(file, c))).ToList();
            row = 0;
        }

        static string Text(object value) { return value is string[] words ? string.Join(" ", words) : (string)value; }

        object Property(string file, string name)
        {
            switch (name)
            {
                case "System.ItemPathDisplay": return Display(file);
                case "System.ItemFolderPathDisplay": return Path.GetDirectoryName(Display(file));
                // A single string is returned, where Windows Search gives System.Kind as a list of
                // strings.
                case "System.Kind": return PictureKinds.Contains(Path.GetExtension(file).ToLowerInvariant()) ? "picture" : "document";
                case "System.Keywords": return Keywords(file);
                // Only these four properties are known here; any other property that Windows
                // Search has throws.
                default: throw new ArgumentException("Unknown property: " + name);
            }
        }

        /// <summary>The path as the shell shows it: the Pictures folder as "My Pictures".</summary>
        string Display(string file)
        {
            return Path.Combine(Path.GetDirectoryName(pictures), "My " + Path.GetFileName(pictures)) + file.Substring(pictures.Length);
        }

        /// <summary>The dc:subject tags of the file's XMP packet.</summary>
        static string[] Keywords(string file)
        {
            string text = File.ReadAllText(file);
            int start = text.IndexOf("<x:xmpmeta"), end = text.IndexOf("</x:xmpmeta>");
            if (start < 0 || end < start)
                return new string[0];
            XNamespace dc = "http://purl.org/dc/elements/1.1/", rdf = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
            return XElement.Parse(text.Substring(start, end + 12 - start)).Descendants(dc + "subject").Descendants(rdf + "li").Select(li => li.Value).ToArray();
        }
    }
}

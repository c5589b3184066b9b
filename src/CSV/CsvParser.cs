using System.Collections.Generic;
using System.Text;

namespace Vellatix.CSV
{
    public static class CsvParser
    {
        /// <summary>
        /// One list of fields per line. A quoted field may hold separators and line breaks; a
        /// doubled quote inside it stands for one quote. Lines end with \n, \r\n or \r.
        /// </summary>
        public static List<string>[] Parse(string text, char separator, char quote)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (quoted)
                {
                    if (c != quote)
                        field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == quote)
                        field.Append(text[++i]);
                    else
                        quoted = false;
                }
                else if (c == quote)
                    quoted = true;
                else if (c == separator)
                {
                    row.Add(field.ToString());
                    field.Length = 0;
                }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    row.Add(field.ToString());
                    field.Length = 0;
                    rows.Add(row);
                    row = new List<string>();
                }
                else
                    field.Append(c);
            }
            // The last line needs no line break; an empty one after a final break is dropped.
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows.ToArray();
        }
    }
}

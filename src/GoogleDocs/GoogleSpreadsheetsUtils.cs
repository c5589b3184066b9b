/*
 * Builds Google Sheets edit and export URLs from a document id and a sheet gid, pulls those two
 * ids back out of a sheet URL, and turns CSV text into a PageData grid.
 */
using System;

using Vellatix.CSV;
using Vellatix.Tables;

namespace Vellatix.GoogleDocs
{
    public static class GoogleSpreadsheetsUtils
    {
        const string URLPageFormat = "https://docs.google.com/spreadsheets/d/{0}/edit#gid={1}";
        const string URLImportFormat = "https://docs.google.com/spreadsheets/d/{0}/export?format={1}&gid={2}";

        public const string CSVFormatCode = "csv";

        public static string GetPageUrl(string documentId, string pageId)
        {
            return string.Format(URLPageFormat, documentId, pageId);
        }

        public static string GetImportUrl(string documentId, string pageId, string formatCode)
        {
            // The template takes the format code before the gid, so GetImportUrl("abc", "5",
            // CSVFormatCode) gives .../d/abc/export?format=csv&gid=5.
            return string.Format(URLImportFormat, documentId, formatCode, pageId);
        }

        public static PageData CreatePageFromCsv(string csv)
        {
            var lines = CsvParser.Parse(csv, ',', '"');
            var lCount = lines.Length;
            // Width is the longest parsed line, so every row gets the same column count; with no
            // lines it is 0 and Max is not called.
            var cCount = lCount <= 0 ? 0 : lines.Max(l => l.Count);
            var cells = new TableCellEntry[cCount, lCount];
            for (var i = 0; i < lCount; i++)
            {
                var l = lines[i];
                for (var k = 0; k < l.Count; k++)
                {
                    cells[k, i] = new TableCellEntry(k, i, l[k]);
                }
                // Short lines are padded with empty-string cells, so no slot in the grid is left
                // null.
                for (var k = l.Count; k < cCount; k++)
                {
                    cells[k, i] = new TableCellEntry(k, i, string.Empty);
                }
            }
            return new PageData
            {
                cells = cells,
                colsCount = cCount,
                rowsCount = lCount,
            };
        }

        public static bool TryParseUrl(string url, out string documentId, out string pageId)
        {
            documentId = null;
            pageId = null;
            if (string.IsNullOrEmpty(url))
                return false;
            // Any non-empty URL gets gid "0" here, and keeps it even when false is returned.
            // Example: a URL ending in /d/KEY/edit#gid=42 gives document KEY and page 42.
            pageId = "0";
            var strs = url.Split('/');
            for (var i = 0; i < strs.Length; i++)
            {
                var s = strs[i];
                if (i > 0 && strs[i - 1] == "d")
                    documentId = s;
                else if (s.StartsWith("edit#gid="))
                    pageId = s.Replace("edit#gid=", string.Empty);
            }
            return !string.IsNullOrEmpty(documentId);
        }
    }
}

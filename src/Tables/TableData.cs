/*
 * A rectangular block of cells whose first row names the columns and whose first column names the
 * rows. ParseHeader normalizes the header text into topHeaders and leftHeaders, which map to
 * indexes. The string indexers, HasCol and HasRow all look up through that same normalization.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Tables
{
    public class TableData : ITable
    {
        /// <summary>
        /// The set of characters handed to RemoveSymbols; it includes the underscore.
        /// </summary>
        const string WhiteSpace = "_ \t\n\r";

        public readonly PageData pageData;
        public readonly TableCellEntry[,] cells;
        public readonly Dictionary<string, int> topHeaders = new Dictionary<string, int>();
        public readonly Dictionary<string, int> leftHeaders = new Dictionary<string, int>();

        public TableData(PageData pageData, TableCellEntry[,] cells, int cols, int rows)
        {
            this.pageData = pageData;
            this.cells = cells;
            this.colsCount = cols;
            this.rowsCount = rows;
            if (rows <= 0 || cols <= 0)
                return;
            for (int i = 0; i < cols; i++)
            {
                var c = cells[i, 0];
                if (c != null && !string.IsNullOrEmpty(c.stringValue))
                    topHeaders.AddOrSet(ParseHeader(c.stringValue), i);
            }
            for (int j = 0; j < rows; j++)
            {
                // The top-left cell goes into both maps, as the header of column 0 and of row 0.
                var c = cells[0, j];
                if (c != null && !string.IsNullOrEmpty(c.stringValue))
                    leftHeaders.AddOrSet(ParseHeader(c.stringValue), j);
            }
        }

        public int colsCount { get; private set; }

        public int rowsCount { get; private set; }

        public TableCellEntry this[int col, int row]
        {
            get { return cells[col, row]; }
        }

        public TableCellEntry this[string colHeader, int row]
        {
            // HasCol and HasRow test the same keys; the -1 passed to GetValue is not a valid index
            // into cells.
            get { return cells[topHeaders.GetValue(ParseHeader(colHeader), -1), row]; }
        }

        public TableCellEntry this[int col, string rowHeader]
        {
            get { return cells[col, leftHeaders.GetValue(ParseHeader(rowHeader), -1)]; }
        }

        public TableCellEntry this[string colHeader, string rowHeader]
        {
            get { return cells[topHeaders.GetValue(ParseHeader(colHeader), -1), leftHeaders.GetValue(ParseHeader(rowHeader), -1)]; }
        }

        public bool HasCol(string colName)
        {
            return topHeaders.ContainsKey(ParseHeader(colName));
        }

        public bool HasRow(string rowName)
        {
            return leftHeaders.ContainsKey(ParseHeader(rowName));
        }

        public PrintUtils.PrintQuery PrintTable()
        {
            // Rows are joined with newlines, each listing its cells' text in column order; a null
            // cell gives null rather than throwing.
            return PrintUtils.PrintAll(ArrayUtils.Range(rowsCount),
                                       r => PrintUtils.PrintAll(ArrayUtils.Range(colsCount),
                                                                c => this[c, r]?.stringValue),
                                       "\n");
        }

        public string ParseHeader(string name)
        {
            // Applied both when the maps are built and at each lookup, so both sides match; for
            // example, "hp" and "Hp" both become "HP".
            return name.RemoveSymbols(WhiteSpace).ToUpper();
        }
    }
}

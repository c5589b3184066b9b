/*
 * Search and iteration helpers that work on any ITable through its counts and [col, row] indexer;
 * the Find family is built on GetEnumerator.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Tables
{
    public static class TableUtils
    {
        public static bool TryFindCoord(this ITable cells, int startCol, int startRow, out int col, out int row, Func<TableCellEntry, bool> predicate)
        {
            TableCellEntry find;
            if (TryFind(cells, startCol, startRow, out find, predicate))
            {
                // Coordinates come from the cell's own fields, so a cell found in a TableData cut
                // from a PageData reports its page position, not its place in the block.
                col = find.column;
                row = find.row;
                return true;
            }
            col = row = -1;
            return false;
        }

        public static TableCellEntry Find(this ITable cells, int startCol, int startRow, Func<TableCellEntry, bool> predicate)
        {
            return cells.GetEnumerator(startCol, startRow).FirstOrDefault(predicate);
        }

        public static bool TryFind(this ITable cells, int startCol, int startRow, out TableCellEntry cell, Func<TableCellEntry, bool> predicate)
        {
            cell = Find(cells, startCol, startRow, predicate);
            return cell != null;
        }

        public static IEnumerable<TableCellEntry> GetEnumerator(this ITable cells)
        {
            return GetEnumerator(cells, 0, 0);
        }

        public static IEnumerable<TableCellEntry> GetEnumerator(this ITable cells, int startCol, int startRow)
        {
            // Visits cells in column-major order, and startRow applies to every column: on a table
            // of 3 columns and 4 rows, startCol 1 and startRow 2 visit (1,2), (1,3), (2,2), (2,3).
            var cols = cells.colsCount;
            var rows = cells.rowsCount;
            for (int i = startCol; i < cols; i++)
                for (int j = startRow; j < rows; j++)
                    yield return cells[i, j];
        }

        public static IEnumerable<RowEntry> GetRows(this TableData tableData)
        {
            // Starts at 1 to skip the header row; each RowEntry keeps the table row index, so
            // row[header] reads the right cell.
            for (int i = 1; i < tableData.rowsCount; i++)
            {
                yield return new RowEntry(tableData, i);
            }
        }
    }
}

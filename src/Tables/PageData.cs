/*
 * A whole sheet as a grid of cells indexed [column, row], which GetTables splits lazily into
 * rectangular TableData blocks of non-empty cells.
 */
using System.Collections.Generic;

namespace Vellatix.Tables
{
    public class PageData : ITable
    {
        public string name;
        public TableCellEntry[,] cells;

        public int colsCount { get; set; }
        public int rowsCount { get; set; }

        public TableCellEntry this[int col, int row]
        {
            get { return cells[col, row]; }
        }

        public IEnumerable<TableData> GetTables()
        {
            return GetTables(false);
        }

        public IEnumerable<TableData> GetTables(bool enableInvalidStart)
        {
            return GetTables(0, 0, enableInvalidStart);
        }

        public IEnumerable<TableData> GetTables(int startCol, int startRow, bool enableInvalidStart)
        {
            for (int row = startRow; row < rowsCount; row++)
            {
                int currentRow = row;
                // Unless invalid starts are allowed, only rows whose startCol cell has text can
                // begin a table.
                if (!enableInvalidStart && !IsValid(cells[startCol, row]))
                    continue;
                int currentCol = startCol;
                while (currentCol < colsCount && !IsValid(cells[currentCol, currentRow]))
                    ++currentCol;
                int currentWidth = 0;
                // Width comes from the first row alone: it is the run of non-empty cells from the
                // first filled column.
                for (int i = currentCol; i < colsCount && IsValid(cells[i, currentRow]); i++)
                    ++currentWidth;
                int currentHeight = 0;
                // Height counts rows downward while the first column stays filled; with
                // enableInvalidStart it takes every remaining row. This advances row, and the
                // loop's own increment then skips the row that ended the block. Example: rows 0 to
                // 2 filled, row 3 empty and rows 4 and 5 filled give a table at row 0 of height 3
                // and one at row 4 of height 2.
                while (row < rowsCount && (enableInvalidStart || IsValid(cells[currentCol, row])))
                {
                    row++;
                    ++currentHeight;
                }
                var tableCells = new TableCellEntry[currentWidth, currentHeight];
                for (int w = 0; w < currentWidth; w++)
                {
                    for (int ht = 0; ht < currentHeight; ht++)
                    {
                        tableCells[w, ht] = cells[w + currentCol, ht + currentRow];
                    }
                }
                yield return new TableData(this, tableCells, currentWidth, currentHeight);
            }
        }

        bool IsValid(TableCellEntry cell)
        {
            return cell != null && !string.IsNullOrEmpty(cell.stringValue);
        }

    }
}

/*
 * One data row of a TableData, reading cells by column index or by column header through the
 * table's normalized top headers.
 */
namespace Vellatix.Tables
{
    public class RowEntry
    {
        public readonly TableData tableData;
        public readonly int rowIndex;

        public RowEntry(TableData tableData, int rowIndex)
        {
            this.tableData = tableData;
            this.rowIndex = rowIndex;
        }

        public int cols { get { return tableData.colsCount; } }

        public TableCellEntry this[string header]
        {
            get { return tableData[header, rowIndex]; }
        }

        public TableCellEntry this[int col]
        {
            get { return tableData[col, rowIndex]; }
        }

        public bool HasCol(string col)
        {
            // The name is normalized with the same ParseHeader used to build topHeaders, so "hp"
            // finds a column headed "HP".
            return tableData.topHeaders.ContainsKey(tableData.ParseHeader(col));
        }
    }
}

namespace Vellatix.Tables
{
    /// <summary>
    /// Grid of cells indexed [column, row].
    /// </summary>
    public interface ITable
    {
        int colsCount { get; }
        int rowsCount { get; }

        TableCellEntry this[int col, int row] { get; }
    }
}

/*
 * Immutable cell that parses its text once at construction into string, number and boolean views,
 * keeping the column and row it was created with.
 */
using System;
using System.Globalization;

namespace Vellatix.Tables
{
    public class TableCellEntry
    {
        public readonly int column;
        public readonly int row;
        string _value;
        bool _isNumericValue;
        double _numericValue;
        bool _booleanValue;

        public TableCellEntry(int column, int row, string value)
        {
            _value = value;
            this.column = column;
            this.row = row;
            // Parsed with the invariant culture, so the table's dot decimals read the same whatever
            // the device locale.
            _isNumericValue = double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _numericValue);
            // A number's boolean is whether it is above zero: "2" is true, and "0" and "-1" are
            // false. Other text goes to bool.TryParse, so only "true" in any letter case reads as
            // true; "1,000" counts as the number 1000.
            if (_isNumericValue)
                _booleanValue = _numericValue > 0;
            else
                bool.TryParse(value, out _booleanValue);
        }

        public bool isValid { get { return !string.IsNullOrEmpty(_value); } }

        public string stringValue { get { return _value; } }

        public bool isNumericValue { get { return _isNumericValue; } }

        public double doubleValue { get { return _numericValue; } }

        public float singleValue { get { return (float)_numericValue; } }

        public int int32Value { get { return (int)int64Value; } }

        /// <summary>
        /// Rounds with Math.Round's default to-even rule, so 2.5 gives 2 and 3.5 gives 4; text that
        /// is not a number reads as 0.
        /// </summary>
        public long int64Value { get { return (long)Math.Round(doubleValue); } }

        public bool booleanValue { get { return _booleanValue; } }
    }
}

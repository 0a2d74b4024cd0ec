// Stand-in for the old Math.NET (Iridium) MathNet.Numerics.LinearAlgebra.Matrix class, with only
// the members SortedPointsList calls: the two constructors, the indexer and the two Multiply forms.
using System;

namespace MathNet.Numerics.LinearAlgebra
{
    /// <summary>
    /// Dense real matrix stored as an array of rows.
    /// </summary>
    public class Matrix
    {
        private readonly double[][] _rows;

        /// <summary>
        /// A rows by columns matrix of zeros.
        /// </summary>
        public Matrix(int rows, int columns)
        {
            _rows = new double[rows][];
            for (int i = 0; i < rows; i++)
            {
                _rows[i] = new double[columns];
            }
        }

        /// <summary>
        /// A matrix with a copy of the given rows, which must all have the same length.
        /// </summary>
        public Matrix(double[][] rows)
        {
            int columns = rows.Length > 0 ? rows[0].Length : 0;
            _rows = new double[rows.Length][];
            for (int i = 0; i < rows.Length; i++)
            {
                if (rows[i].Length != columns)
                    throw new ArgumentException("All rows must have the same length.", "rows");
                _rows[i] = (double[])rows[i].Clone();
            }
        }

        public int RowCount
        {
            get { return _rows.Length; }
        }

        public int ColumnCount
        {
            get { return _rows.Length > 0 ? _rows[0].Length : 0; }
        }

        public double this[int row, int column]
        {
            get { return _rows[row][column]; }
            set { _rows[row][column] = value; }
        }

        /// <summary>
        /// Scales every element by s, in place.
        /// </summary>
        public void Multiply(double s)
        {
            foreach (double[] row in _rows)
            {
                for (int j = 0; j < row.Length; j++)
                {
                    row[j] *= s;
                }
            }
        }

        /// <summary>
        /// Returns the product this * b as a new matrix.
        /// </summary>
        public Matrix Multiply(Matrix b)
        {
            if (ColumnCount != b.RowCount)
                throw new ArgumentException("Matrix dimensions must agree.", "b");
            Matrix product = new Matrix(RowCount, b.ColumnCount);
            for (int i = 0; i < RowCount; i++)
            {
                for (int j = 0; j < b.ColumnCount; j++)
                {
                    double sum = 0;
                    for (int k = 0; k < ColumnCount; k++)
                    {
                        sum += _rows[i][k] * b._rows[k][j];
                    }
                    product._rows[i][j] = sum;
                }
            }
            return product;
        }
    }
}

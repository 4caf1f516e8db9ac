//Now the several subsets with different geometry will be generated.

namespace VarSudoMobile
{
    /// <summary>
    /// Each subclass maps a cell index, counted row by row across a grid of rowsCols × rowsCols
    /// cells, to the members of one group that contains the cell. subsetIndex runs from 0 to
    /// rowsCols−1 and picks the member.
    /// </summary>
    abstract class SudokuSubset
    {
        protected string subKind;
        protected int subRows;
        protected int subCols;
        /// <summary>
        /// Grid side and group size; for example, subRows 2 and subCols 3 give 6.
        /// </summary>
        protected int rowsCols;

        public abstract int getSubsetValues(int subsetIndex, int sudoFieldIndex);
        public SudokuSubset(int parRows, int parCols)
        {
            subRows = parRows;
            subCols = parCols;
            rowsCols = subRows * subCols;
        }
    } 

    class SudoSubsetRow : SudokuSubset
    {
        public SudoSubsetRow(int parRows, int parCols)
            : base(parRows, parCols)
        {
            subKind = "SubsetRow"; 
        }
        
        public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
        {
            // Start of the cell's row plus the offset. In a 6-wide grid, cell 14 lies in row 2, so
            // the members are 12 to 17.
            return (sudoFieldIndex / rowsCols) * rowsCols + subsetIndex; 
        }
    }
    class SudoSubsetColomn : SudokuSubset
    {
        public SudoSubsetColomn(int parRows, int parCols)
            : base(parRows, parCols)
        {
            subKind = "SubsetColomn";
        }
        
        public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
        {
            // The cell's column plus k whole rows. In a 6-wide grid, cell 14 gives 2, 8, ..., 32.
            return sudoFieldIndex % rowsCols + rowsCols * subsetIndex;
        }
    }
    class SudoSubsetSquare : SudokuSubset
    {
        public SudoSubsetSquare(int parRows, int parCols)
            : base(parRows, parCols)
        {
            subKind = "SubsetSquare";
        }
        
        public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
        {
            // Moves back to the box's left edge and up to its top row, then steps k/subCols rows
            // down and k%subCols columns right. With 2×3 boxes, cell 14 (row 2, col 2) and k 4
            // give 14−2=12, then +6, then +1, which is 19 (row 3, col 1).
            return sudoFieldIndex - (sudoFieldIndex % subCols) -  //first calculate row position
                      ((sudoFieldIndex / rowsCols % subRows) - subsetIndex / subCols) * rowsCols + //position of necessary row
                              subsetIndex % subCols;
        }
    }
        class SudoSubsetColor : SudokuSubset
        {
            public SudoSubsetColor(int parRows, int parCols)
                : base(parRows, parCols)
            {
                subKind = "SubsetColor";
            }

        public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
         {
            // Collects the cells at the same position inside every box. The first two terms give
            // that position in the top-left box, and the last two move to box k. With 2×3 boxes,
            // cell 14 and k 3 give 0+2+12+3 = 17, which is row 2, col 5.
            return (sudoFieldIndex / rowsCols % subRows) * rowsCols +
                        sudoFieldIndex % subCols +
                       subsetIndex * subCols / rowsCols* subRows * rowsCols +
                       subsetIndex * subCols % rowsCols;
         }
    }
    class SudoSubsetDiag1 : SudokuSubset
    {
        public SudoSubsetDiag1(int parRows, int parCols)
            : base(parRows, parCols)
        { 
            subKind = "SubsetDiag1";
        }

        public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
        {
            // Main-diagonal cells are multiples of rowsCols+1. Other cells get rowsCols*rowsCols,
            // one past the last cell, which SudoField allocates as an extra entry.
            if (sudoFieldIndex % (rowsCols  + 1) != 0)
                return rowsCols * rowsCols; //not in this subset
            else return subsetIndex * (rowsCols + 1);
        }
    }
    class SudoSubsetDiag2 : SudokuSubset
    {
        public SudoSubsetDiag2(int parRows, int parCols)
            : base(parRows, parCols)
        { 
            subKind = "SubsetDiag2";
        }

        public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
        {
            // The two corners, 0 and the last cell, are also multiples of rowsCols−1, so they are
            // excluded. In a 6-wide grid the members are 5, 10, ..., 30.
            if ((sudoFieldIndex != 0) &&    //upper left corner not
                (sudoFieldIndex != rowsCols*rowsCols -1) &&  //lower right corner not  
                  sudoFieldIndex % (rowsCols -1) == 0)  
                	return (subsetIndex + 1) * (rowsCols - 1);
            else
                return rowsCols * rowsCols;  //not the right subset
        }
    }
    class SudoSubsetGeometry : SudokuSubset
    {
        /// <summary>
        /// Cell indices listed region by region, rowsCols per region.
        /// </summary>
        private int[] sudoGeometry;
        /// <summary>
        /// For each cell, its position in sudoGeometry, or rowsCols*rowsCols when the cell is in no
        /// region.
        /// </summary>
        private int[] inversSudoGeometry;
        public SudoSubsetGeometry(int parRows, int parCols, int[] suTopology, int[] inversSuTopology)
            : base(parRows, parCols)
        {
            subKind = "SubsetDiag2";
            sudoGeometry = suTopology;
            inversSudoGeometry = inversSuTopology;
        }

        public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
        {//first magic number is the number of an unknown geo-polys and hence the returned invers index is the magic number, too
            // Rounds the position down to its region's start and takes member k. Position 14 in a
            // 6-wide grid reads entries 12 to 17.
            if (inversSudoGeometry[sudoFieldIndex] != rowsCols * rowsCols)// poly is a geo-poly
                return sudoGeometry[inversSudoGeometry[sudoFieldIndex] / rowsCols * rowsCols + subsetIndex];
            else
                return rowsCols * rowsCols; //not the right subset
        }
    }
}

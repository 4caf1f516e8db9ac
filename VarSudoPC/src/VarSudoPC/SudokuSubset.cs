using System;

namespace VarSudoPC
{
        //
        // abstract class for Sudoku Subsets
        //

	abstract class SudokuSubset
	{
		protected string subKind;
		protected int subRows;
		protected int subCols;
		protected int rowsCols;
		
		public SudokuSubset(int parRows, int parCols)
		{
			subRows = parRows;
			subCols = parCols;
			rowsCols = subRows * subCols;
		}

                //
                // abstract method getSubsetValues,
                // returns scalar value as search index for an array element/list element,
                // can handle a sudoku Subset Type and an index.
		
		public abstract int getSubsetValues(int subsetIndex, int sudoFieldIndex);
	}

        //
        // sudoku subsets definition
        //

        //
        // all numbers in a row, define the coordinates within a row
        // with the help of one of them and an index
        //
	
	class SudoSubsetRow : SudokuSubset
	{
		public SudoSubsetRow(int parRows, int parCols) : base(parRows, parCols)
		{
			subKind = "SubsetRow";
		}
		
		public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
		{
			// Cells are numbered row by row, so dropping the column part gives the row start; e.g.
			// with rowsCols 9, cell 40 and index 3 give 36 + 3 = 39.
			return ((sudoFieldIndex / rowsCols) * rowsCols) + subsetIndex;
		}
	}

        //
        // all numbers in a col, define the coordinates within a col
        // with the help of one of them and an index
        //

        class SudoSubsetColomn : SudokuSubset
        {
                public SudoSubsetColomn(int parRows, int parCols) : base(parRows, parCols)
                {
                        subKind = "SubsetColomn";
                }
                
                public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
                {
                        // Keeps the column of the given cell and steps down by whole rows; e.g.
                        // with rowsCols 9, cell 40 and index 2 give 4 + 18 = 22.
                        return (sudoFieldIndex % rowsCols) + ((subsetIndex ) * rowsCols);
                }
        }

        //
        // all numbers of a square, define the coordinates within a square
        // with the help of one of them and an index
        //

        class SudoSubsetSquare : SudokuSubset
        {
                public SudoSubsetSquare(int parRows, int parCols) : base(parRows, parCols)
                {
                        subKind = "SubsetSquare";
                }
                
                public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
                {
                        // Moves back to the box's top-left cell, then adds subsetIndex / subCols
                        // rows and subsetIndex % subCols columns; e.g. 3x3 boxes, cell 40, index 4
                        // gives 40 - 1 - 9 + 1 = 31.
                        return sudoFieldIndex - sudoFieldIndex % subCols - 
                                ((sudoFieldIndex / rowsCols % subRows) - (subsetIndex / subCols)) * rowsCols + subsetIndex % subCols;
                }
        }

        //
        // all numbers of the same color
        //

        class SudoSubsetColor : SudokuSubset
        {
                public SudoSubsetColor(int parRows, int parCols) : base(parRows, parCols)
                {
                        subKind = "SubsetColor";
                }
                
                public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
                {
                        // Keeps the cell's row and column offset inside its box and steps from box
                        // to box, so every box position shared with the given cell is returned
                        // once.
                        return sudoFieldIndex / rowsCols % subRows * rowsCols + sudoFieldIndex % subCols 
                                + subsetIndex * subCols / rowsCols * subRows * rowsCols + subsetIndex * subCols % rowsCols;
                }
        }

        //
        // all numbers of the diagonal 1
        //
        
        class SudoSubsetDiag1 : SudokuSubset
        {
                public SudoSubsetDiag1(int parRows, int parCols) : base(parRows, parCols)
                {
                        subKind = "SubsetDiag1";
                }
                
                public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
                {
                        // Only cells whose index is a multiple of rowsCols + 1 lie on the main
                        // diagonal; any other cell gets rowsCols * rowsCols, the index of the
                        // spare last slot of the field array.
                        return sudoFieldIndex % (rowsCols + 1) == 0 ? subsetIndex * (rowsCols + 1) : rowsCols * rowsCols;
                }
        }

        //
        // all numbers of the reverse diagonal
        //
        
        class SudoSubsetDiag2 : SudokuSubset
        {
                public SudoSubsetDiag2(int parRows, int parCols) : base(parRows, parCols)
                {
                        subKind = "SubsetDiag2";
                }
                
                public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
                {
                        // The anti-diagonal holds multiples of rowsCols - 1, except 0 and the last
                        // cell, which are such multiples but not on it; e.g. rowsCols 9 gives 8,
                        // 16, ..., 72.
                        return (sudoFieldIndex != 0 && sudoFieldIndex != rowsCols * rowsCols - 1 && sudoFieldIndex % (rowsCols - 1) == 0) ? 
                                ((subsetIndex + 1) * (rowsCols - 1)): rowsCols * rowsCols;
                }
        }

        //
        // all numbers that belong to a geometric form
        //
        
        class SudoSubsetGeometry : SudokuSubset
        {
                private int[] sudoGeometry;
                private int[] inversSudoGeometry;
                
                public SudoSubsetGeometry(int parRows, int parCols, int[] suTopology, int[] inversSuTopology) : base(parRows, parCols)
                {
                        subKind = "SubsetDiag2";
                        sudoGeometry = suTopology;
                        inversSudoGeometry = inversSuTopology;
                }
                
                public override int getSubsetValues(int subsetIndex, int sudoFieldIndex)
                {
                        // A cell mapped to rowsCols * rowsCols belongs to no shape and is sent to
                        // the spare slot; otherwise its inverse position, rounded down to a
                        // multiple of rowsCols, picks the shape's block in sudoGeometry.
                        return inversSudoGeometry[sudoFieldIndex] == rowsCols * rowsCols ? 
                                rowsCols * rowsCols : sudoGeometry[inversSudoGeometry[sudoFieldIndex] / rowsCols * rowsCols + subsetIndex];
                }
        }
}

/*
 * Builds a solver whose rule set comes from flags: each of the first seven entries of
 * sudoSubsetArray that equals 1 adds one subset kind to sudoSubset, always in the order row,
 * column, square, color, diag1, diag2, geometry. Only the geometry subset receives the topology
 * arrays.
 */
namespace VarSudoMobile
{
	internal class SudokuCalc : SudokuCalculator
	{
		// Constructor calles when new is used.
		public SudokuCalc(
			int parRows,
			int parCols,
			int[] sudoSubsetArray,
			int sudoSubsetArrayLen,
			int[] parTopology,
			int[] inversParTopology)
			:
		 base(parRows, parCols)
		{
			// sudoSubsetArrayLen must be at least the number of flags set to 1, since each chosen
			// subset takes the next slot; any extra slots stay null.
			sudoSubset = new SudokuSubset[sudoSubsetArrayLen];
			
			// t counts filled slots, so chosen subsets are packed at the front; e.g. flags
			// 1,1,0,0,1,0,0 fill slots 0..2 with row, column and diag1.
			int t=0;
			if (sudoSubsetArray[0] == 1) // row chosen
			{
				sudoSubset[t++] = new SudoSubsetRow(parRows, parCols);
			}
			if (sudoSubsetArray[1] == 1) // col chosen
			{
				sudoSubset[t++] = new SudoSubsetColomn(parRows, parCols);
			}
			if (sudoSubsetArray[2] == 1) // square chosen
			{
				sudoSubset[t++] = new SudoSubsetSquare(parRows, parCols);
			}
			if (sudoSubsetArray[3] == 1) // color chosen
			{
				sudoSubset[t++] = new SudoSubsetColor(parRows, parCols);
			}
			if (sudoSubsetArray[4] == 1) // diag1 chosen
			{
				sudoSubset[t++] = new SudoSubsetDiag1(parRows, parCols);
			}
			if (sudoSubsetArray[5] == 1) // diag2 chosen
			{
				sudoSubset[t++] = new SudoSubsetDiag2(parRows, parCols);
			}
			if (sudoSubsetArray[6] == 1) // geometry chosen
			{
				sudoSubset[t++] = 
					new SudoSubsetGeometry(parRows, parCols, parTopology, inversParTopology);
			}
		}
	}
}

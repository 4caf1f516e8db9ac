/*
 * Builds the rule set for one puzzle: the constructor turns a seven-entry on/off array into a
 * packed array of subset objects, one for each enabled rule, in the fixed order row, column,
 * square, color, diag1, diag2, geometry.
 */
namespace VarSudoPC
{
    class SudokuCalc : SudokuCalculator
    {
        public SudokuCalc(int parRows, int parCols, int[] sudoSubsetArray, int sudoSubsetArrayLen, int[] parTopology, int[] inversParTopology):
            base(parRows, parCols)
        {

            // example for 6 x 6  2x3 = 32 - 1:
            //                          row    column square    color      diag1    diag2    topology
            // example sudokuSubset { 000001, 000110, 010010, 0000000000, 0000000000, 0000000000, 011100 }, // 31 only even start position
            // example sudokuSubset { 011110, 000000, 000000, 1111111111, 0000000000, 0000000000, 011100 }  // 30  only even start position

            sudoSubset = new SudokuSubset[sudoSubsetArrayLen];
            // Next free slot. It is incremented after each enabled rule, so enabled rules sit
            // together from index 0. sudoSubsetArrayLen must be at least the number of entries
            // equal to 1, or a write throws, and unused trailing slots stay null. Only the value 1
            // enables a rule; any other value skips it.
            int sudokuSubsetEntry = 0;
            if (sudoSubsetArray[0] == 1)  // rows
            {
                sudoSubset[sudokuSubsetEntry++] = new SudoSubsetRow(parRows, parCols);
            }
            if (sudoSubsetArray[1] == 1)   // columns
            {
                sudoSubset[sudokuSubsetEntry++] = new SudoSubsetColomn(parRows, parCols);
            }
            if (sudoSubsetArray[2] == 1)   // square
            {
                sudoSubset[sudokuSubsetEntry++] = new SudoSubsetSquare(parRows, parCols);
            }
            if (sudoSubsetArray[3] == 1)   // color
            {
                sudoSubset[sudokuSubsetEntry++] = new SudoSubsetColor(parRows, parCols);
            }
            if (sudoSubsetArray[4] == 1)   // diag1
            {
                sudoSubset[sudokuSubsetEntry++] = new SudoSubsetDiag1(parRows, parCols);
            }
            if (sudoSubsetArray[5] == 1)  // diag2
            {
                sudoSubset[sudokuSubsetEntry++] = new SudoSubsetDiag2(parRows, parCols);
            }
            if (sudoSubsetArray[6] == 1)  // geometry/topology
            {
                // The two topology arrays are passed on only here and are not read for any other
                // rule.
                sudoSubset[sudokuSubsetEntry++] = new SudoSubsetGeometry(parRows, parCols, parTopology, inversParTopology);
            }
        }
    }
}

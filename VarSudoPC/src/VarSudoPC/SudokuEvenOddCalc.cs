/*
 * Sets up a solver for grids where some cells carry a class code that excludes certain digits. The
 * constructor registers an ordered array of algorithm delegates and parses a string into a
 * per-cell code. checkConfiguration rejects grids with two equal solved cells in a subset, or with
 * a solved digit that its cell's code excludes. eliminateToPossibleValues prunes candidates by the
 * same code rule and by solved peers. It reports the outcome through its return value and
 * field.algorithmNumber.
 */
using System;
using System.Windows.Forms;

namespace VarSudoPC {
  /// <summary>Varsudo calculator class for Even/Odd topology.</summary>
  internal class SudokuEvenOddCalc : SudokuCalc {
    private int[]               evenOddTopology;
    /// <summary>
    /// Applies to every cell: once any code is 3, all cells are tested modulo 3 instead of 2.
    /// </summary>
    private int                 maxValue = 2;

    public SudokuEvenOddCalc(int parRows, int parCols, int[] sudoSubsetArray, int sudoSubsetArrayLen, string parEvenOddTopology,
                             int[] parTopology, int[] inversParTopology) 
      : base(parRows, parCols, sudoSubsetArray, sudoSubsetArrayLen, parTopology, inversParTopology) {

      // Steps are indexed by field.algorithmNumber, and the two methods below advance to the next
      // step by returning algorithmNumber + 1, so the order here is the order of use.
      this.algorithm = new SudokuCalculator.Algorithm[] { 
        new SudokuCalculator.Algorithm(this.checkConfiguration),
        new SudokuCalculator.Algorithm(this.eliminateToPossibleValues),
        new SudokuCalculator.Algorithm(this.findUniqueValues),
        new SudokuCalculator.Algorithm(this.eliminateNTupel),
        new SudokuCalculator.Algorithm(this.removeNotPossibleValues),
        new SudokuCalculator.Algorithm(this.backTracking),
        new SudokuCalculator.Algorithm(this.tryAllPossibilities) };

      evenOddTopology = new int[sudoSize];
      // Characters past the end of the string, or other than '1' to '3', give code 0, which leaves
      // the cell unrestricted.
      for (int i = 0; i < sudoSize; i++) {
        if (i >= parEvenOddTopology.Length) {
          evenOddTopology[i] = 0;
        } else if (parEvenOddTopology[i] == '1') {
          evenOddTopology[i] = 1;
        } else if (parEvenOddTopology[i] == '2') {
          evenOddTopology[i] = 2;
        } else if (parEvenOddTopology[i] == '3') {
          evenOddTopology[i] = 3;
          maxValue = 3;
        } else {
          evenOddTopology[i] = 0;
        }
      }
    }
    /// <param name="field">Sudo Field stucture with sudo problem</param>
    /// <returns><para>-1: configuration is invalid </para>
    /// <para>algorithmNumber + 1: next algorithm </para></returns>
    private int checkConfiguration(SudoField field)
    {
      for (int fieldIndex = 0; fieldIndex < sudoSize; fieldIndex++) {
        // Only solved cells are checked, since only they have a single candidate to compare.
        if (field.getFieldLen(fieldIndex) == 1) {
                        // Check für zwei Zellen mit gleichem unique - Kandidat
                        for (int subsetNumber = 0; subsetNumber < this.sudoSubset.Length; subsetNumber++) {
            for (int subsetIndex = 0; subsetIndex < rowsCols; subsetIndex++) {
              int subsetFieldIndex = this.sudoSubset[subsetNumber].getSubsetValues(subsetIndex, fieldIndex);
              if (subsetFieldIndex != fieldIndex && field.getFieldLen(subsetFieldIndex) == 1) {
                if (field.getFieldDigit(fieldIndex, 0) == field.getFieldDigit(subsetFieldIndex, 0)) {
                  return -1;
                }
              }
            }
          }
                  // A digit is excluded when its index in sudoDigits has the same remainder as the
                  // code; with maxValue 2 and code 2, 2 % 2 = 0, so digits at indices 0, 2, 4 are
                  // rejected.
                  if(evenOddTopology[fieldIndex] > 0 && VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(field.getFieldDigit(fieldIndex, 0)) % maxValue == evenOddTopology[fieldIndex] % maxValue) {
                      return -1;
                  }
        }
      }
      // The assignment both stores and returns the next step index.
      return field.algorithmNumber = field.algorithmNumber + 1;
    }

    /// <param name="field">Sudo Field stucture with sudo problem, all possible values should be up to date</param>
    /// <returns><para>-1 not solved </para>
    /// <para>0 ok</para>
    /// <para>algorithmNumber + 1 if nothing was solved, otherwise algorithmNumber</para></returns>
    private int eliminateToPossibleValues(SudoField field) {
      // Compared with the count after the pass to detect progress.
      int prevSolved = field.getStats(1);
      for (int fieldIndex = 0; fieldIndex < this.sudoSize; fieldIndex++) {
        int possibleValues = field.getFieldLen(fieldIndex);
        if (possibleValues > 1) {
               if (evenOddTopology[fieldIndex] > 0) {
                   for (int i = 0; i < possibleValues; i++) {
                       if (VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(field.getFieldDigit(fieldIndex,i)) % maxValue == evenOddTopology[fieldIndex] % maxValue) {
                           // i-- and --possibleValues re-examine the same position and shrink the
                           // bound, relying on later candidates moving down after a removal.
                           field.removeUnique(fieldIndex, fieldIndex, i--);
                           if (--possibleValues == 0) return -1;
                       }
                      
                   }
               }
               // Runs after the code pruning, removing the digit of every solved peer in each
               // subset.
               for (int subsetNumber = 0; subsetNumber < this.sudoSubset.Length; subsetNumber++) {
            for (int subsetIndex = 0; subsetIndex < this.rowsCols; subsetIndex++) {
              int subsetFieldIndex = this.sudoSubset[subsetNumber].getSubsetValues(subsetIndex, fieldIndex);
              if (field.getFieldLen(subsetFieldIndex) == 1 && subsetFieldIndex != fieldIndex) {
                field.removeUnique(fieldIndex, subsetFieldIndex, 0);
                if (field.getFieldLen(fieldIndex) == 0) return -1;
              }
            }
          }
        }
      }
      int curSolved = field.getStats(1);
      if (curSolved == sudoSize) {
        return 0;
      } else {
        // With no new solved cells the next step is chosen; otherwise the current number is
        // returned so this step can run again.
        if (prevSolved == curSolved) return field.algorithmNumber = field.algorithmNumber + 1;
        else return field.algorithmNumber;
      }
    }
  }
}

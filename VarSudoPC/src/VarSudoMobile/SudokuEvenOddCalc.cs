/*
 * Solves a Sudoku variant in which some cells may only hold digits of one class. The constructor
 * turns a per-cell marker string into an integer class for each cell. It also installs the ordered
 * list of solving steps. checkConfiguration rejects a grid in which solved peers share a digit or
 * a solved cell's digit falls in its forbidden class. eliminateToPossibleValues removes
 * forbidden-class candidates and the digits of solved peers from unsolved cells, and returns -1 on
 * a contradiction.
 */
using System;

namespace VarSudoMobile
{
    class SudokuEvenOddCalc : SudokuCalc
    {
        /// <summary>
        /// Class of each cell: 0 means no constraint. Otherwise a digit is forbidden when its
        /// position in sudoDigits has the same remainder modulo maxValue as this value.
        /// </summary>
        private int[] evenOddTopology;
        /// <summary>
        /// Modulus for the class test. It rises from 2 to 3 as soon as any marker is '3', and then
        /// applies to every cell.
        /// </summary>
        private int maxValue = 2;

        public SudokuEvenOddCalc(int parRows, int parCols, int[] sudoSubsetArray, int sudoSubsetArrayLen, string parEvenOddTopology, int[] parTopology, int[] inversParTopology)
            : base(parRows, parCols, sudoSubsetArray, sudoSubsetArrayLen, parTopology, inversParTopology)
        {
            // Steps are chosen by field.algorithmNumber, which a step advances when it returns
            // ++field.algorithmNumber. checkConfiguration comes before eliminateToPossibleValues,
            // which relies on it for solved cells.
            algorithm = new SudokuCalculator.Algorithm[] {
                new SudokuCalculator.Algorithm(checkConfiguration),
                new SudokuCalculator.Algorithm(eliminateToPossibleValues),
                new SudokuCalculator.Algorithm(findUniqueValues),
                new SudokuCalculator.Algorithm(eliminateNTupel),
                new SudokuCalculator.Algorithm(removeNotPossibleValues),
                new SudokuCalculator.Algorithm(backTracking),
                new SudokuCalculator.Algorithm(tryAllPossibilities)
            };
            evenOddTopology = new int[sudoSize];
            // Prepare EvenOddTopology
            for (int i = 0; i < sudoSize; ++i)
            {
                // A marker string shorter than sudoSize leaves the remaining cells at 0. Any
                // character other than '1' to '3' also gives 0.
                if (i < parEvenOddTopology.Length)
                {
                    if (parEvenOddTopology[i] == '1')
                    {
                        evenOddTopology[i] = 1;
                    }
                    else if (parEvenOddTopology[i] == '2')
                    {
                        evenOddTopology[i] = 2;
                    }
                    else if (parEvenOddTopology[i] == '3')
                    {
                        evenOddTopology[i] = 3;
                        maxValue = 3;
                    }
                    else
                    {
                        evenOddTopology[i] = 0;
                    }
                }
                else
                {
		            evenOddTopology[i] = 0;
                }
            }
        }

        private int checkConfiguration(SudoField field)
        {
            for (int i = 0; i < sudoSize; ++i)
            {
                if (field.getFieldLen(i) == 1)
                {
                    // A solved cell conflicts when any other solved cell in one of its subsets
                    // holds the same digit.
                    for (int subsetCount = 0; subsetCount < sudoSubset.Length; ++subsetCount)
                    {
                        for (int j = 0; j < rowsCols; ++j)
                        {
                            int next = sudoSubset[subsetCount].getSubsetValues(j, i);
                            if (next != i && field.getFieldLen(next) == 1 && field.getFieldDigit(i, 0) == field.getFieldDigit(next, 0))
                            {
                                return -1;
                            }
                        }
                    }
                    // Check EvenOddTopology
                    if (evenOddTopology[i] > 0 && 
                        VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(field.getFieldDigit(i, 0)) % maxValue == evenOddTopology[i] % maxValue)
                    {
                        // Example with maxValue 2: marker 1 rejects sudoDigits positions 1, 3 and
                        // 5, and marker 2 (2 % 2 = 0) rejects positions 0, 2 and 4. With maxValue
                        // 3, marker 3 rejects positions 0, 3 and 6.
                        return -1;
                    }
                }
            }
            // Reached only when no solved cell conflicts, and moves on to the next step.
            return ++field.algorithmNumber;
        }

        private int eliminateToPossibleValues(SudoField field)
        {
            // Statistics taken before any removal, compared at the end to detect progress.
            int stats = field.getStats(1);
            int i, j, k, subsetCount, pos, next;
            for (i = 0; i < sudoSize; ++i)
            {
                j = field.getFieldLen(i);
                if (j > 1)
                {
                    if (evenOddTopology[i] > 0)
                    {
                        for (k = 0; k < j; ++k)
                        {
                            if (VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(field.getFieldDigit(i, k)) % maxValue == evenOddTopology[i] % maxValue)
                            {
                                field.removeUnique(i, i, k);
                                // After a removal the cell has one fewer candidate, so both
                                // counters step back and the same index is checked again.
                                --j;
                                --k;
                                if (j == 0)
                                {
                                    return -1;
                                }
                            }
                        }
                    }
                    for (subsetCount = 0; subsetCount < sudoSubset.Length; ++subsetCount)
				    {
                        for (pos = 0; pos < rowsCols; ++pos)
					    {
                            next = sudoSubset[subsetCount].getSubsetValues(pos, i);
						    if (field.getFieldLen(next) == 1 && next != i)
						    {
							    field.removeUnique(i, next, 0);
							    if (field.getFieldLen(i) == 0)
							    {
								    return -1;
							    }
						    }
					    }
				    }
			    }
                // else (j == 1)      already handled because checkconfiguration is done before
        	}
            int newStats = field.getStats(1);
            // When the statistic equals sudoSize, the step returns 0.
            if (newStats == sudoSize)
            {
                return 0;
            }
            // No change means this step has nothing more to remove, so the next step is selected.
            // Otherwise algorithmNumber stays the same and this step runs again.
            if (stats == newStats)
            {
                return ++field.algorithmNumber;
            }
            return field.algorithmNumber;
        }
    }
}

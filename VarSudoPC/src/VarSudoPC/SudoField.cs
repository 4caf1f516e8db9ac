/*
 * Holds one Sudoku grid as an array of candidate strings, one StringBuilder per cell plus an extra
 * cell at index rowsCols*rowsCols. It also keeps stats, a histogram of how many cells hold each
 * number of candidates. The set and remove methods shrink the candidate strings and shift the
 * histogram in the same step, so stats[1] tracks the solved cells that the solver routines read.
 * copyField and compareField move or compare whole grids between instances. iniBackTrackIndex must
 * run before foreTracking and backTracking, because they share the index arrays to walk through
 * the unsolved cells one candidate at a time.
 */
using System;
using System.Text;
using static VarSudoPC.VarSudoConfig;

namespace VarSudoPC
{
        //
        // class for fields of the Sudoku
        //
	
	public class SudoField
	{
		/// <summary>
		/// Candidate digits per cell: a cell of length 1 is solved, and an empty one has no digit
		/// left. The extra last cell starts with the full digit set, and the diagonal and geometry
		/// subsets return its index for cells outside them.
		/// </summary>
		private StringBuilder[] field;
		/// <summary>
		/// stats[k] counts the cells holding exactly k candidates, for k from 0 to rowsCols. The
		/// extra cell is not counted, so a fresh grid has stats[rowsCols] equal to the cell count.
		/// </summary>
		public int[] stats;
		/// <summary>
		/// Index into the calculator's algorithm table of the next strategy to run for this grid.
		/// </summary>
		public int algorithmNumber;
		/// <summary>
		/// startSudokuSolver stops dispatching once algorithmNumber reaches this value.
		/// </summary>
		public int algorithmLimit;
		/// <summary>
		/// Counts the distinct solutions found by the exhaustive searches.
		/// </summary>
		public int solutionExists;
		
		//
		// for the backtracking algorithm
		//
		
		private int fieldIndexSize;
		/// <summary>
		/// Grid indices of the cells that were unsolved when iniBackTrackIndex ran, in ascending
		/// order.
		/// </summary>
		private int[] fieldIndex;
		private int[] digitInFieldIndex;
		/// <summary>
		/// Per entry, the entry to return to once its candidates run out. The first entry fixed by
		/// foreTracking gets -1, which ends the search.
		/// </summary>
		private int[] prevIndexNumber;
		/// <summary>
		/// Per entry, the candidate string saved before a digit was fixed; it is restored on every
		/// backtracking step.
		/// </summary>
		private string[] valueFieldForIndexNumber;
		
		//
		// the constructor initiates the Sudoku Problem
		//
		
		public SudoField(int rowsCols)
		{
			int sudoSize = rowsCols * rowsCols;
			field = new StringBuilder[sudoSize + 1];
			
			for (int cnt = 0; cnt <= sudoSize; cnt++)
			{
				// Every cell starts with the first rowsCols characters of sudoDigits, so every
				// digit is possible.
				field[cnt] = new StringBuilder(SudokuScreen.sudoDigits.Remove(rowsCols, SudokuScreen.sudoDigits.Length - rowsCols));
			}
			
			stats = new int[rowsCols + 1];
			
			for (int cnt = 0; cnt < rowsCols; cnt++)
			{
				stats[cnt] = 0;
			}

			solutionExists = 0;
			stats[rowsCols] = sudoSize;
			algorithmNumber = 0;
			algorithmLimit = 6;
		}

                //
                // Algorithm: Unique Values
                //
		
		public void removeUnique(int n, int subset, int l)
		{
			// Removes from cell n the first occurrence of the character at position l of cell
			// subset, and moves one cell down a count in stats. Nothing changes when the character
			// is absent. Passing n as subset removes a cell's own candidate.
			int lengthFieldN = field[n].Length;
			
			for (int cnt = 0; cnt < lengthFieldN; cnt++)
			{
				if (field[n][cnt] == field[subset][l])
				{
					field[n].Remove(cnt, 1);
					stats[lengthFieldN]--;
					stats[lengthFieldN - 1]++;
					return;
				}
			}
		}

                //
                // get statistical field values
                //

		public int getStats(int index)
		{
			return stats[index];
		}

                //
                // Algorithm: Unique Values
                //
		
		public bool findCharInVal(int subset, int n, int l)
		{
			int lenVal = field[subset].Length;
			
			for (int cnt = 0; cnt < lenVal; cnt++)
			{
				if (field[subset][cnt] == field[n][l])
				{
					return true;
				}
			}
			
			return false;
		}

                //
                // set value, keep stats up to date
                //
		
		public void setField(int index, string text)
		{
			// Empty text resets the cell to the full digit set. Text with any character outside
			// the first rowsCols digits leaves the cell and stats unchanged.
			int lengthIndex = field[index].Length;
			int lengthText = text.Length;
			// rowsCols is recovered from stats, which has one slot for each count from 0 to
			// rowsCols.
			int rowsCols = stats.Length - 1;
			
			if (lengthText == 0)
			{
				text = SudokuScreen.sudoDigits.Remove(rowsCols, SudokuScreen.sudoDigits.Length - rowsCols);
				lengthText = rowsCols;
			}
			else
			{
				for (int cnt = 0; cnt < lengthText; cnt++)
				{
					if (SudokuScreen.sudoDigits.Remove(rowsCols, SudokuScreen.sudoDigits.Length - rowsCols).IndexOf(text[cnt]) == -1)
					{
						lengthText = 0;
						break;
					}
				}
			}
			
			if (lengthText != 0)
			{
				field[index].Remove(0, lengthIndex);
				field[index].Append(text);
				stats[lengthText]++;
				stats[lengthIndex]--;
			}
		}

                //
                // special set value, used by the backtrack function
                //
		
		public void setFieldFromOtherField(int index, SudoField f1)
		{
			// An empty source cell is skipped, leaving this cell as it was.
			int lengthIndex = field[index].Length;
			int lengthText = f1.field[index].Length;
			int rowsCols = stats.Length - 1;
			
			if (lengthText != 0)
			{
				field[index].Remove(0, lengthIndex);
				field[index].Append(f1.field[index]);
				stats[lengthText]++;
				stats[lengthIndex]--;
			}
		}

                //
                // Algorithm: Eliminate N Tupel
                //
		
		public int removeTupelFromField(int constField, int shrinkField)
		{
			// Removes from shrinkField each candidate of constField, re-reading the shrinking
			// length on each pass. Example: constField "17" and shrinkField "1579" leave "59",
			// stats move one cell from count 4 to count 2, and the method returns 1. When nothing
			// is removed it returns 0 and leaves stats alone.
			int lenConstField = field[constField].Length;
			int lenShrinkField = field[shrinkField].Length;
			int lenNachher;
			
			for (int cntConstField = 0; cntConstField < lenConstField; cntConstField++)
			{
				for (int cntShrinkField = 0; cntShrinkField < (lenNachher = field[shrinkField].Length); cntShrinkField++)
				{
					if (field[shrinkField][cntShrinkField] == field[constField][cntConstField])
					{
						field[shrinkField].Remove(cntShrinkField, 1);
						break;
					}
				}
			}
			
			lenNachher = field[shrinkField].Length;
			
			if (lenShrinkField == lenNachher)
				return 0;
			
			stats[lenShrinkField]--;
			stats[lenNachher]++;
			return 1;
		}

                //
                // determine, if two StringBuilders are equal
                //
		
		public static bool compareField(SudoField f1, SudoField f2)
		{
			//compare the numbers for every field, not the stats
			int lengthF1 = f1.field.Length - 1;

			// Only the first character of each cell is compared, so the result means grid equality
			// only for fully solved grids. The extra last cell is skipped.
			for (int cnt = 0; cnt < lengthF1; cnt++)
			{
				if (f1.field[cnt][0] != f2.field[cnt][0])
					return false;
			}
			return true;
		}

                //
                // make a copy of a StringBuilder
                //
		
		public static void copyField(SudoField f1, SudoField f2)
		{
			// Copies f2 into f1, destination first: stats slot by slot, then every cell except the
			// extra one into fresh StringBuilders, so f1 shares no builder with f2.
			int lengthF1 = f1.stats.Length;
			
			for (int cnt = 0; cnt < lengthF1; cnt++)
			{
				f1.stats[cnt] = f2.stats[cnt];
			}
			
			lengthF1 = f1.field.Length - 1;
			
		 	for (int cnt1 = 0; cnt1 < lengthF1; cnt1++)
			{
				f1.field[cnt1] = new StringBuilder();
				
				for (int cnt2 = 0; cnt2 < f2.field[cnt1].Length; cnt2++)
				{
                                        f1.field[cnt1].Append(f2.field[cnt1][cnt2]);
				}
			}
			
			// A copied grid resumes at strategy 1, which skips the configuration check at index 0.
			f1.algorithmNumber = 1;
		}

                //
                // Algorithm: Eliminate N Tupel
                //
		
		public bool testTupel(int n, int subset)
		{
			// Counts the candidates of cell n that also occur in cell subset. The result is true
			// when that count equals subset's length, so every candidate of subset lies in n.
			// Example: n "137" with subset "17" gives 2 matches for length 2, so true; subset "19"
			// gives 1 match, so false.
			StringBuilder valN =  field[n];
			StringBuilder valSubset =  field[subset];
			int lengthN = valN.Length;
			int lengthSubset = valSubset.Length;
			int cntEqual = 0;

			for (int cntN = 0; cntN < lengthN; cntN++)
			{
				for (int cntSubset = 0; cntSubset < lengthSubset; cntSubset++)
				{
					if (valN[cntN] == valSubset [cntSubset] )
					{
						cntEqual++;
						break;
					}
				}
			}
			return cntEqual == lengthSubset;
		}

                //
                // get value of the internal StringBuilder array "field"
                //

		public string getField(int index)
		{
			return field[index].ToString();
		}

                //
                // get available number of the internal StringBuilder array "field"
                //

		public int getFieldLen(int index)
		{
			return field[index].Length;
		}

                //
                // get available digit of the internal StringBuilder array "field"
                //

		public char getFieldDigit(int fieldIndex, int numberIndex)
		{
			return field[fieldIndex][numberIndex];
		}

                //
                // set digit to the internal StringBuilder array "field",
                // but keep stats up to date !
                //
		
		public void setFieldDigit(int fieldIndex, char digit)
		{
			// Moves one cell from the count for its old length to stats[1].
			string stringDigit = digit.ToString();
			int lengthField = field[fieldIndex].Length;

			field[fieldIndex].Remove(0, lengthField);
                        field[fieldIndex].Append(stringDigit);
			stats[1]++;
			stats[lengthField]--;
		}

                //
                // initiate the backtracking index table
                //

                public void iniBackTrackIndex()
                {        
                        int cnt0 = 0;
                        int lenthField = field.Length - 1;
                        
                        // The number of unsolved cells is read from the histogram, and it sizes
                        // the arrays that the loop below fills with cells longer than 1.
                        fieldIndexSize = lenthField - getStats(1);
                        fieldIndex = new int[fieldIndexSize];
                        digitInFieldIndex = new int[fieldIndexSize];
                        valueFieldForIndexNumber = new string[fieldIndexSize];
                        prevIndexNumber = new int[fieldIndexSize];
                        
                        for (int cnt = 0; cnt < lenthField; cnt++)
                        {
                                int lenField = field[cnt].Length;
                                
                                if (lenField > 1)
                                {
                                        fieldIndex[cnt0] = cnt;
                                        digitInFieldIndex[cnt0] = 0;
                                        valueFieldForIndexNumber[cnt0] = field[cnt].ToString();
                                        prevIndexNumber[cnt0] = 0;
                                        cnt0++;
                                }                                
                        }
                }

                //
                // the backtracking engine
                // 
                
		public int backTracking(int indexNumber, SudoField field)
		{
                        // First restores the cell at indexNumber to its saved candidates, then
                        // advances its pointer. Example: saved "358" with pointer 0 fixes '5', and
                        // pointer 2 fixes '8'. Pointer 3 equals the length, so control moves to
                        // prevIndexNumber and the loop repeats there. Returns the entry it settles
                        // on, or -1 once the first entry is exhausted.
                        while (indexNumber >= 0)
                        {
                                int indexField = fieldIndex[indexNumber];

                                setField(indexField, valueFieldForIndexNumber[indexNumber]);
                                
                                int fieldLen = getFieldLen(indexField);

                                if (++digitInFieldIndex[indexNumber] >= fieldLen)
                                {
                                        indexNumber = prevIndexNumber[indexNumber];
                                }
                                else
                                {
                                        char setDigit = getFieldDigit(indexField, digitInFieldIndex[indexNumber]);
                                        setFieldDigit(indexField, setDigit);

                                        // Every later entry is reset from the grid passed in, so
                                        // deductions from the abandoned branch do not carry over.
                                        for (int cntField = indexNumber + 1; cntField < fieldIndexSize; cntField++)
                                        {
                                                indexField = fieldIndex[cntField];
                                                setFieldFromOtherField(indexField, field);
                                        }

                                        break;
                                }
                        }
                        
			return indexNumber;
		}

                //
                // find next field with more than one possible value
                //
		
		public int foreTracking(int indexNumber)
		{
                        // Skips entries whose cells are already solved, records the return point,
                        // saves the candidates and fixes the first one. Called with -1, it picks
                        // the first unsolved entry and gives it -1 as its return point.
                        int storeIndex = indexNumber;
                        int indexField;

                        do
                        {
				indexField = fieldIndex[++indexNumber];
                        } while (getFieldLen(indexField) == 1);

			prevIndexNumber[indexNumber] = storeIndex;
			digitInFieldIndex[indexNumber] = 0;
			valueFieldForIndexNumber[indexNumber] = getField(indexField);
			
			char setDigit = getFieldDigit(indexField, 0);
			setFieldDigit(indexField, setDigit);

			return indexNumber;
		}
	}
}

/*
 * Solves a grid through a table of strategies indexed by each grid's algorithmNumber: a
 * consistency check, pruning by solved peers, single-place digits, naked tuples, trial
 * elimination, backtracking and full enumeration. startSudokuSolver runs the entry for the current
 * number. Each strategy returns -1 for a contradiction, 0 when solved, -2 for several solutions,
 * or the next number to run. That number resets to 1 after progress and goes up by one when a
 * strategy is stuck, so calling until the result is not positive finishes a grid. The trial
 * strategies copy the grid into tryAndErrorField and solve it with a lower limit. The first
 * solution found is kept in possibleSolution so that later ones can be compared with it.
 * sudoSubset must be filled before any strategy runs.
 */
using System.Text;

namespace VarSudoPC
{
        //
        // abstract class for Sudoku Calculator
        //

	abstract class SudokuCalculator
	{
                //
                // internal class variables
                //
                
		private string solution;
		/// <summary>
		/// Scratch grid for trial solving. Its algorithmLimit of 4 keeps nested runs to strategies
		/// 0 to 3, so the trial strategies do not call themselves.
		/// </summary>
		private SudoField tryAndErrorField;
		/// <summary>
		/// First solution found by a search. It is used to tell later solutions apart and is copied
		/// back when it stays the only one.
		/// </summary>
		private SudoField possibleSolution;
		/// <summary>
		/// The position in this array is the algorithmNumber that selects a strategy, so reordering
		/// it changes every step number that the strategies return.
		/// </summary>
		protected Algorithm[] algorithm;
		protected int subRows;
		protected int subCols;
		protected int rowsCols;
		protected int sudoSize;
		/// <summary>
		/// Each subset maps a position from 0 to rowsCols-1 and a cell to a cell index in the same
		/// group. Lookups may return the extra last cell, whose length of rowsCols keeps it out of
		/// the checks that need solved cells.
		/// </summary>
		protected SudokuSubset[] sudoSubset;
		public SudoField sudoField;
		
                //
                // the constructor initializes the algorithm table with references that points to the appropriate methods
                //

		protected SudokuCalculator(int parRows, int parCols)
		{
			subRows = parRows;
			subCols = parCols;
			rowsCols = subRows * subCols;
			sudoSize = rowsCols * rowsCols;
			sudoField = new SudoField(rowsCols);
			tryAndErrorField = new SudoField(rowsCols);
			possibleSolution = new SudoField(rowsCols);
			sudoField.stats[rowsCols] = sudoSize;
			tryAndErrorField.stats[1] = sudoSize;
			tryAndErrorField.algorithmLimit = 4;
			
			// With sudoField's limit of 6, tryAllPossibilities at index 6 runs only when a grid's
			// algorithmLimit is raised.
			algorithm = new Algorithm[]
			{
				this.checkConfiguration,
				this.eliminateToPossibleValues,
				this.findUniqueValues,
				this.eliminateNTupel,
				this.removeNotPossibleValues,
				this.backTracking,
				this.tryAllPossibilities
			};
		}
		
                //
                // Algorithm: check current field configuration result
                // declared protected because of internal use only
                //
                
		protected int checkConfiguration(SudoField field)
		{
			// Returns -1 when two solved cells that share any subset hold the same digit, and
			// otherwise the next number. Called with algorithmNumber 0, a grid with no conflict
			// returns 1, which tryAllPossibilities relies on.
			for (int cntIndex = 0; cntIndex < sudoSize; cntIndex++)
			{
				if (field.getFieldLen(cntIndex) == 1)
				{
					for (int cntSubset = 0; cntSubset < sudoSubset.Length; cntSubset++)
					{
						for(int cntSS = 0; cntSS < rowsCols; cntSS++)
						{
							int SubsetIndex = sudoSubset[cntSubset].getSubsetValues(cntSS, cntIndex);
							
							if (SubsetIndex != cntIndex && field.getFieldLen(SubsetIndex) == 1 
                                                        && field.getFieldDigit(cntIndex, 0) == field.getFieldDigit(SubsetIndex, 0))
							{
								return -1;
							}
						}
					}
				}
			}
			return ++field.algorithmNumber;
		}

                //
                // Algorithm: define possible values
                //

		public int eliminateToPossibleValues(SudoField field)
		{
			// Removes the digits of solved peers from every unsolved cell, and returns -1 as soon
			// as a cell is emptied. Progress is judged only by stats[1]. If new cells were solved,
			// the same number is returned so the step runs again. If not, the number goes up even
			// when candidates shrank. A result of 0 means every cell is solved.
			int actualGStats = field.getStats(1);
			
			for (int cntIndex = 0; cntIndex < sudoSize; cntIndex++)
			{
				if (field.getFieldLen(cntIndex) > 1)
				{
					for (int cntSubset = 0; cntSubset < sudoSubset.Length; cntSubset++)
					{
						for(int cntSS = 0; cntSS < rowsCols; cntSS++)
						{
							int SubsetIndex = sudoSubset[cntSubset].getSubsetValues(cntSS, cntIndex);
							
							if (field.getFieldLen(SubsetIndex) == 1 && SubsetIndex != cntIndex)
							{
								field.removeUnique(cntIndex, SubsetIndex, 0);
								if (field.getFieldLen(cntIndex) == 0)
									return -1;
							}
						}
					}
				}
			}
			
			int newGStats = field.getStats(1);
			
			if (newGStats == sudoSize)
			{
				return 0;
			}
			else if (actualGStats == newGStats)
			{
				return ++field.algorithmNumber;
			}
			return field.algorithmNumber;
		}

                //
                // create function return value which shows the possible values at certain index spot
                //
		
		public string createPossibleValues(SudoField field, int n)
		{
			//all SudokuSubsets and the actual field regarded
			
			if (field.getFieldLen(n) > 1)
			{
				// Applies the same peer pruning to cell n alone, changing the grid, and returns
				// the remaining candidates. It returns an empty string once none remain, and a
				// solved cell comes back unchanged.
				for (int cntSubset = 0; cntSubset < sudoSubset.Length; cntSubset++)
				{
					for(int cntSS = 0; cntSS < rowsCols; cntSS++)
					{
						int SubsetIndex = sudoSubset[cntSubset].getSubsetValues(cntSS, n);
							
						if (field.getFieldLen(SubsetIndex) == 1 && SubsetIndex != n)
						{
							field.removeUnique(n, SubsetIndex, 0);
							if (field.getFieldLen(n) == 0)
								return "";
						}
					}
				}
			}
			return field.getField(n);
		}

                //
                // Algorithm: Unique Values
                //

		protected int findUniqueValues(SudoField field)
		{
			// For each candidate of an unsolved cell, counts the unsolved cells in each subset
			// that hold it, stopping at 2. The cell itself is among them, so a count of 1 means no
			// other cell in that subset can take the digit. The first such digit is fixed, and the
			// step resets to 1 so pruning runs again.
			for (int cntField = 0; cntField < sudoSize; cntField++)
			{
				int lenField = field.getFieldLen(cntField);
				
				if (lenField > 1)
				{
					for (int cntiField = 0; cntiField < lenField; cntiField++)
					{
						for (int cntSubset = 0; cntSubset < sudoSubset.Length; cntSubset++)
						{
							int cntNotEqal = 0;
							
							for(int cntSS = 0; cntSS < rowsCols && cntNotEqal < 2; cntSS++)
							{
								int SubsetIndex = sudoSubset[cntSubset].getSubsetValues(cntSS, cntField);
	
								if (field.getFieldLen(SubsetIndex) > 1)
								{
									if (field.findCharInVal(SubsetIndex, cntField, cntiField))
										cntNotEqal++;            
								}
							}
							
							if (cntNotEqal == 1)
							{
								char setDigit = field.getFieldDigit(cntField, cntiField);
								field.setFieldDigit(cntField, setDigit);
								return field.algorithmNumber = 1;
							}
						}
					}
				}
			}
			return ++field.algorithmNumber;
		}

                //
                // Algorithm: Eliminate N Tupel
                //
		
		protected int eliminateNTupel(SudoField field)
		{
			// A cell with k candidates, k from 2 to rowsCols-2, splits each subset into unsolved
			// cells whose candidates all lie within it, itself included, and the other unsolved
			// cells. Example: in a row holding "17", "17", "179" and "1579", the first cell finds
			// 2 matching cells for k=2. So 1 and 7 are removed from the other two, leaving "9" and
			// "59". More than k matching cells is a contradiction.
			int eliminatedValues = 0;
			
			for (int cntField = 0; cntField < sudoSize; cntField++)
			{
				int lenField = field.getFieldLen(cntField);
				
				if (lenField > 1 && lenField <= rowsCols - 2)
				{
					for (int cntSubset = 0; cntSubset < sudoSubset.Length; cntSubset++)
					{
						int lenSubsetVals = 0;
						int cntEqualTupel = 0;
                                                int[] subsetIndexVals = new int[rowsCols];
						
						for (int cntSS = 0; cntSS < rowsCols; cntSS++)
						{
							int SubsetIndex = sudoSubset[cntSubset].getSubsetValues(cntSS, cntField);
							int lenSubset = field.getFieldLen(SubsetIndex);
							
							if (lenSubset > 1 && lenSubset <= lenField && (SubsetIndex == cntField || field.testTupel(cntField, SubsetIndex)))
							{
								cntEqualTupel++;
							}
							else if (lenSubset > 1)
							{
								subsetIndexVals[lenSubsetVals] = SubsetIndex;
								lenSubsetVals++;
							}
						}
						
						if (cntEqualTupel > lenField)
						{
							// Before -1 is returned, the histogram is shifted as if this cell had
							// lost all its candidates.
							field.stats[0]++;
							field.stats[lenField]--; 
							return -1;
						}
						else if (cntEqualTupel == lenField)
						{
							for (int cnt2 = 0; cnt2 < lenSubsetVals; cnt2++)
							{
								eliminatedValues +=field.removeTupelFromField(cntField, subsetIndexVals[cnt2]);
							}
						}
					}
				}
			}
			
			if (eliminatedValues != 0)
			{
				return field.algorithmNumber = 1;
			}
			return ++field.algorithmNumber;
		}

                //
                // find out values that are not possible, using a try and error method
                //
		
		protected int removeNotPossibleValues(SudoField field)
		{
			// Tests each candidate by copying the grid, fixing that candidate in tryAndErrorField
			// and running strategies 0 to 3 until the result is not positive. Only -1 proves the
			// candidate impossible; 0 or -2 keeps it.
			bool removed = false;
			int result;
				
			for (int cntIndex = 0; cntIndex < sudoSize; cntIndex++)
			{
				int lenIndex = field.getFieldLen(cntIndex);
				
				if (lenIndex > 1)
				{
					for (int cntField = 0; cntField < lenIndex; cntField++)
					{
						SudoField.copyField(tryAndErrorField, field);
						tryAndErrorField.setFieldDigit(cntIndex, field.getFieldDigit(cntIndex, cntField));
						
						while ((result = startSudokuSolver(tryAndErrorField)) > 0)
                                                {};
                                                               
						if (result == -1)
						{
							field.removeUnique(cntIndex, cntIndex, cntField);
							lenIndex = lenIndex - 1;
							// Removing a candidate shifts the later ones left, so the same
							// position is tested again with its new character.
							cntField--;
							removed = true;
							
							if (lenIndex == 0)
								return -1;
						}
						tryAndErrorField.algorithmNumber = 1;
					}
				}
			}
			
			if (removed)
			{
				return field.algorithmNumber = 1;
			}
			return ++field.algorithmNumber;
		}

                //
                // determine all solutions using try and error
                //

                protected int tryAllPossibilities(SudoField field)
                {
			// Enumerates every combination of candidates for the unsolved cells like a counter
			// whose digits have different bases, each base being a cell's candidate count. Each
			// combination is checked for conflicts. Example: candidates "12" and "345" give (1,3),
			// (2,3), (1,4), (2,4), (1,5) and (2,5), six checks, before the carry runs past the
			// last cell.
			int continueLoop = 1;
			char setDigit;
			int numberOfUnkows = sudoSize - field.getStats(1);
			int[]fieldIndex  = new int[numberOfUnkows];
			int[]digitInFieldIndex = new int[numberOfUnkows];
			int indexOfFieldIndex = 0;
                        
                        //
                        // initialize try and error field
                        //
                        
			for (int cntDigit = 0; cntDigit < sudoSize; cntDigit++)
			{
				setDigit = field.getFieldDigit(cntDigit, 0);

				if (field.getFieldLen(cntDigit) > 1)
				{
					fieldIndex[indexOfFieldIndex] = cntDigit;
					digitInFieldIndex[indexOfFieldIndex] = 0;
					indexOfFieldIndex++;
				}

				tryAndErrorField.setFieldDigit(cntDigit, setDigit);
			}

                        //
                        // counting in system with different bases
                        //
                        
			int addValue = 0;
			while  (continueLoop == 1)
			{
				for (indexOfFieldIndex = 0; indexOfFieldIndex < numberOfUnkows; indexOfFieldIndex++)
				{
					int digitInField = digitInFieldIndex[indexOfFieldIndex] + addValue;
					int fieldNumber = fieldIndex[indexOfFieldIndex];
					
					if (digitInField == field.getFieldLen(fieldNumber))
					{
						addValue = 1;
						digitInFieldIndex[indexOfFieldIndex] = 0;
						setDigit = field.getFieldDigit(fieldNumber, 0);
						tryAndErrorField.setFieldDigit(fieldNumber, setDigit);
					}
					else
					{
						addValue = 0;
						digitInFieldIndex[indexOfFieldIndex] = digitInField;
						setDigit = field.getFieldDigit(fieldNumber, digitInField);
						tryAndErrorField.setFieldDigit(fieldNumber, setDigit);
						break;
					}
				}
                                
                                //
                                // if all possibilities are depleted, check for solutions
                                //

				if (indexOfFieldIndex == numberOfUnkows)
				{
					if (field.solutionExists == 1)
					{
						SudoField.copyField(field, possibleSolution);
						return 0;
					}
					return -1;
				}

				// Resetting to 0 makes checkConfiguration return 1 exactly when the combination
				// has no conflict.
				tryAndErrorField.algorithmNumber = 0;
				if (checkConfiguration(tryAndErrorField) == 1)
				{
					if (field.solutionExists == 0)
					{
						SudoField.copyField(possibleSolution, tryAndErrorField);
						field.solutionExists++;
					}
					else if (field.solutionExists > 0)
					{
						if (SudoField.compareField(possibleSolution, tryAndErrorField))
						{
							/* not a new solution, continue try and error */}
						else
						{
							field.solutionExists++;
						}
					}
				}
                                
                                //
                                // more than one solution, save try and error field and exit procedure
                                //
				
				if (field.solutionExists > 1)
				{
					SudoField.copyField(field, tryAndErrorField);
					return -2;
				}
                                
				continueLoop = 1;
				addValue = 1;
			}
			return -1;
                }

                //
                // Algorithm: Back Tracking
                //
                
                protected int backTracking(SudoField field)
                {
			// Depth-first search over the unsolved cells of tryAndErrorField. foreTracking fixes
			// the first candidate of the next cell, then strategies 0 to 3 run. A result of -2
			// means the grid is stuck without a conflict, so the next cell is fixed. A result of 0
			// records a solution and -1 marks a conflict; both move on to the next candidate
			// through SudoField.backTracking, which returns -1 once everything is exhausted.
			int continueLoop = 1;
			int indexNumber = -1;
			bool isSolutionSearch = false;

			// indexNumber is -1 here, so the scratch grid is always set up from field and its
			// index built.
			if (indexNumber == -1)
			{
				SudoField.copyField(tryAndErrorField, field);
				tryAndErrorField.iniBackTrackIndex();
			}
				
			while (continueLoop == 1)
			{
				if (isSolutionSearch)
				{
					if ((indexNumber = tryAndErrorField.backTracking(indexNumber, field)) == -1)
					{
						if (field.solutionExists == 1)
						{
							SudoField.copyField(field, possibleSolution);
							return 0;
						}
						return -1;
					}
				}
				else
				{
					indexNumber = tryAndErrorField.foreTracking(indexNumber);
				}
				
				// continueLoop takes the strategy result here and is set back to 1 at the end of
				// each pass, so the outer loop ends only through a return.
				while ((continueLoop = startSudokuSolver(tryAndErrorField)) > 0)
				{}
				
				isSolutionSearch = true;
				
				if (continueLoop == 0)
				{
					if (field.solutionExists == 0)
					{
						SudoField.copyField(possibleSolution, tryAndErrorField);
						field.solutionExists++;
					}
					else if (field.solutionExists > 0)
					{
						if (SudoField.compareField(possibleSolution, tryAndErrorField))
						{
                                                        /* not a new solution, continue try and error */}
						else
						{
							field.solutionExists++;
						}
					}
					
					if (field.solutionExists > 1)
					{
						SudoField.copyField(field, tryAndErrorField);
						return -2;
					}
				}
				else if (continueLoop == -2)
					isSolutionSearch = false;
                                                        
				tryAndErrorField.algorithmNumber = 0;
				continueLoop = 1;
			}
			
			return -1;
                }

                //
                // Method, that controls all available algorithms
                //

		public int startSudokuSolver(SudoField field)
		{
			// Once a grid's algorithmNumber reaches its algorithmLimit, no strategy runs and -2
			// reports that nothing more can be done.
			if (field.algorithmNumber < field.algorithmLimit)
			{
				return algorithm[field.algorithmNumber](field);
			}
			
			return -2;
		}

                //
                // returns the solution as one string, built only once
                //
                		
		public string showSolution()
		{
			// The string is cached on the first call, so later changes to sudoField do not show.
			// On a solved grid it has one character per cell.
			if (solution == null)
			{
				StringBuilder solStr = new StringBuilder("");

				for (int i = 0; i < sudoSize; i++)
				{
					solStr.Append(sudoField.getField(i));
				}
				
				solution = solStr.ToString();
			}
			return solution;
		}

                //
                // useful for debugging
                //
		
		public string showSolution1()
		{
			// Builds possibleSolution's cells afresh on every call, without caching.
			StringBuilder solStr = new StringBuilder("");
			
			for (int cnt = 0; cnt < sudoSize; cnt++)
			{
				solStr.Append(possibleSolution.getField(cnt));
			}
			return solStr.ToString();
		}

                //
                // useful for debugging
                //

		public string showSolution2()
		{
			// Builds tryAndErrorField's cells afresh on every call, without caching.
			StringBuilder solStr = new StringBuilder("");
			
			for (int cnt = 0; cnt < sudoSize; cnt++)
			{
				solStr.Append(tryAndErrorField.getField(cnt));
			}
			return solStr.ToString();
		}

                //
                // delegate algoithm
                //
                
                protected delegate int Algorithm(SudoField field);
	}
}

using System.Collections.Generic;
using System.Text;

namespace VarSudoMobile
{
    /// <summary>
    /// Runs a chain of solving steps on a SudoField; each step returns the next algorithm number
    /// (positive), 0 when solved, -1 when there is a contradiction and -2 when steps run out or
    /// there are several solutions.
    /// </summary>
    abstract class SudokuCalculator
    {
        //return value: 0: ready, 1: sudoku field was changed, -1: abort, -2: reaches and of loop
        protected delegate int Algorithm(SudoField field);
        private string solution;
        private SudoField tryAndErrorField;
        private SudoField possibleSolution;

        protected Algorithm[] algorithm;

        //for the sudoku panel
        //for the sudoku calculator
        // dimensions rows & cols of the sudoku subfields
        protected int subRows;
        protected int subCols;

        //dimension of the sudoku fields - it depends on the dimension of the subfields
        protected int rowsCols; // is the number of rows or columns or colors
        protected int sudoSize;

        //different kinds of subsets or blocks
        protected SudokuSubset[] sudoSubset;
        //the fields for the solutions
        public SudoField sudoField;

        protected SudokuCalculator(int parRows, int parCols) //rowsAndCols
        {
            subRows = parRows;
            subCols = parCols;
            rowsCols = subRows * subCols;
            sudoSize = rowsCols * rowsCols;
            //take one pair of insatnces for the solution only  
            sudoField = new SudoField(rowsCols);
            tryAndErrorField = new SudoField(rowsCols);
            possibleSolution = new SudoField(rowsCols);
            // The two extra fields are reset by copyField before use, so only the main field needs
            // correct starting counts.
            sudoField.stats[rowsCols] = sudoSize;
            tryAndErrorField.stats[1] = sudoSize;
            // The limit 4 keeps the trial field away from the probing and backtracking steps,
            // which would recurse into themselves.
            tryAndErrorField.algorithmLimit = 4;
            //7 algorithms contained in an array as methods
            algorithm = new Algorithm[7] {checkConfiguration, eliminateToPossibleValues,
            findUniqueValues, eliminateNTupel, removeNotPossibleValues,
            backTracking, tryAllPossibilities };//7 algorithms
        }

        //This method tests whether the input is illegal in Sudoku
        protected int checkConfiguration(SudoField field)
        {
            for (int i = 0; i < sudoSize; i++)
            {
                if (field.getFieldLen(i) == 1)
                {
                    for (int j = 0; j < sudoSubset.Length; j++)
                    {
                        for (int k = 0; k < rowsCols; k++)
                        {
                            int n;
                            // The group of cell i includes i itself, so that case is skipped; the
                            // extra out-of-grid cell keeps all digits and is never length 1.
                            if ((n = sudoSubset[j].getSubsetValues(k, i)) == i)
                                continue; //the own instance ist skipped
                            if (field.getFieldLen(n) == 1
                                && field.getFieldDigit(i, 0) == field.getFieldDigit(n, 0))
                            {
                                return -1;

                            }
                        }
                    }
                }
            }
            // Moves on to the next step only when no two solved cells in a group hold the same
            // digit.
            return ++field.algorithmNumber;
        }
        //This algorithm as well as the following are variations of "elimination of possibilities"
        //There often is a possibility that already occur in the same group, nothing else can be put there.
        //Therefore deletable options from the calculation, are starlighted.
        public int eliminateToPossibleValues(SudoField field)
        {
            // Compares the solved count before and after; this step is repeated until it removes
            // no more candidates.
            int sn1 = field.getStats(1);
            //For all cells
            for (int i = 0; i < sudoSize; i++)
            {
                //that have option
                if (field.getFieldLen(i) > 1)
                {
                    //With all kinds of blocks
                    for (int j = 0; j < sudoSubset.Length; j++)
                    {
                        //To basic block size
                        for (int k = 0; k < rowsCols; k++)
                        {
                            int n;
                            //If the cell member of block solved
                            if (field.getFieldLen(n = sudoSubset[j].getSubsetValues(k, i)) == 1
                                && n != i)  //Immediately and itself differ
                            {
                                // Removes the solved neighbour's digit; a cell left with no
                                // candidates means a contradiction.
                                field.removeUnique(i, n, 0);
                                //Deadlock
                                if (field.getFieldLen(i) == 0)
                                    return -1;
                            }
                        }
                    }
                }
            }
            int sn2 = field.getStats(1);

            //Solution found
            if (sn2 == sudoSize)
            {
                // Every cell solved means the grid is finished.
                return 0;
            }
            if (sn1 == sn2)
                return ++field.algorithmNumber;//next algorithm
            //the algorithm is not finished yet because it has deleted a candidate
            return field.algorithmNumber; 
        }

        /// <summary>
        /// The same elimination for one cell, returning "" when the cell runs out of candidates.
        /// </summary>
        public string createPossibleValues(SudoField field, int n) //n is the field index
        {
            if (field.getFieldLen(n) > 1)
            {
                //With all kinds of blocks
                for (int j = 0; j < sudoSubset.Length; j++)
                {
                    //To basic block size
                    for (int k = 0; k < rowsCols; k++)
                    {
                        int l;
                        if (field.getFieldLen(l = sudoSubset[j].getSubsetValues(k, n)) == 1
                            && l != n)
                        {
                            //remove solved number from possibilities
                            field.removeUnique(n, l, 0);
                            //no solution found
                            if (field.getFieldLen(n) == 0)
                                return "";
                        }
                    }
                }
            }
            return field.getField(n);
        }

        //When in a group there is only one place for a number
        //then solve this place with the number.
        protected int findUniqueValues(SudoField field)
        {
            //For all cells
            for (int i = 0; i < sudoSize; i++)
            {
                //can be read from a string
                int len = field.getFieldLen(i); 
                //Contains a choice
                if (len > 1) 
                {
                    //For all numbers of cells
                    for (int k = 0; k < len; k++)
                    {
                        //With all kinds of blocks
                        for (int j = 0; j < sudoSubset.Length; j++)
                        {
                            //Counter for the choice of the digit in the block
                            int n = 0;
                            //Until one occurrence is found
                            for (int l = 0; l < rowsCols && n < 2; l++)
                            {
                                //Check if choice is more than once in group
                                if (field.getFieldLen(sudoSubset[j].getSubsetValues(l, i)) > 1
                                    && field.findCharInVal(sudoSubset[j].getSubsetValues(l, i), i, k))
                                    n++;
                            }
                            //There is exactly one occurrence found
                            if (n == 1)
                            {
                                //Fill solved character in the cell 
                                char c = field.getFieldDigit(i, k);
                                field.setFieldDigit(i, c);
                                // Any change restarts the chain at step 1.
                                return field.algorithmNumber = 1;//algorithm has changed the grid
                            }
                        }
                    }
                }
            }
            return ++field.algorithmNumber;
        }

        protected int eliminateNTupel(SudoField field)
        {
            int retVal = 0;
            for (int i = 0; i < sudoSize; i++)
            {
                //This method is based on deleting N-hidden couples(n = 2 upto rowsCols - 2). 
                int len1 = field.getFieldLen(i);
                // Only candidate sets from 2 to rowsCols-2 are tried, since larger ones cannot
                // free any cell.
                int limit = rowsCols - 2;
                if (len1 > 1 && len1 <= limit)
                {
                    for (int j = 0; j < sudoSubset.Length; j++)
                    {
                        int v = 0;//number of opportunities in the block > 1
                        int l = 0;//number of possibilities related to situation < = n
                        //used in the cell a remaining N - couples (n <= limit)
                        int[] arrInd = new int[rowsCols];
                        for (int m = 0; m < rowsCols; m++)
                        {
                            int n = sudoSubset[j].getSubsetValues(m, i);
                            int n1 =field.getFieldLen(n);
                            //the second cell is a couple and candidate
                            if (n1 > 1 && n1 <= len1)
                            { //Test how many instances with same options in a cell. => there must also correspond man cells of possibility (NTupel).
                                // Cells whose candidates lie inside cell i's set are counted; i is
                                // counted too.
                                if (n == i || field.testTupel(i, n))                         
                                {//n is the own instance or field n is an equal tupel
                                    l++;
                                    continue;
                                }
                            }
                            //a candidate with many candidates for cells
                            if (n1 > 1)
                            {
                                arrInd[v] = n;
                                v++;
                            }
                        }
                        //too many number of cells with the same choice
                        if (l > len1)
                        {
                            field.stats[0]++;
                            field.stats[len1]--;
                            //because too many identical entries are deadlock
                            return -1;
                        }
                        //a multiple number of cell and numbers have been found
                        if (l == len1)
                        {
                            //wealthy cells with the number are deleted
                            for (l = 0; l < v; l++)
                            {
                                retVal += field.removeTupelFromField(i, arrInd[l]);

                            }
                        }
                    }
                }
            }
            if (retVal != 0)
                return field.algorithmNumber = 1;
            return ++field.algorithmNumber;
        }

        //Now a variant of Brute Force - general state: exclude all possibilities.
        //Now however the possibilities for cells are tested with the 'possible' algorithms.
        protected int removeNotPossibleValues(SudoField field)
        {
            bool answer = false;
            int retValue = 0;
            //Now the eliminate algorithms are tested , this might take longer, 
            //but maybe they are finished soon.
            //All desired possible characters are tested
            for (int i = 0; i < sudoSize; i++)
            {
                int len = field.getFieldLen(i);
                if (len > 1)
                {
                    for (int j = 0; j < len; j++)
                    { //Copying the current status
                        // Each candidate is tried alone on a copy; if the limited chain reaches a
                        // contradiction, the candidate cannot be right and is removed from the
                        // real field.
                        SudoField.copyField(tryAndErrorField, field);
                        //setting the indicator of the sudoku field
                        tryAndErrorField.setFieldDigit(i, field.getFieldDigit(i, j));
                        //Algorithms are used to save execution times          
                        while ((retValue = startSudokuSolver(tryAndErrorField)) > 0) { }
                        //Testing the negative case
                        if (retValue == -1)
                        {//Delete the wrong possibilities
                            field.removeUnique(i, i, j);
                            len--;//At least one digit is removed
                            // The removal shifts the next candidate to position j, so j is stepped
                            // back to check it next.
                            --j; //because the inner loop is counted down
                            answer = true;
                            if (len == 0)
                                return -1; //Dead lock
                        }
                        //Advantage: to save processing time is not the backtracking algorithm used
                        //because he not wants the normal algorithm
                        tryAndErrorField.algorithmNumber = 1;
                    }
                }
            } if (answer)
                return field.algorithmNumber = 1; //Normal algorithms may work
            return ++field.algorithmNumber; //If there are solutions then computing maybe stops
        }

        //This method is the basis of backtracking - settings the unclear entries to all characters.
        protected int tryAllPossibilities(SudoField field)
        {
            int continueLoop = 1;  //Flag for algorithm solution
            char instanceDigit;
            int ambigousCellDigits = sudoSize - field.getStats(1);//Count of cells,can be more than one number
            // Counts like a mixed-radix counter over the unsolved cells: the first cell steps
            // fastest and carries into the next when its candidates run out.
            int[] fieldIndex = new int[ambigousCellDigits];//will store the field index 
            int[] indexInField = new int[ambigousCellDigits]; //stores the instance index in the corresponding field
            //table for background algorithm
            int fieldSize;
            int j = 0;
            //fill the both fields with values for the cells with an option,
            //These fields are used as three-dimensional hierarchical state stack.
            //This field is used to initialize the sudoku fields, with alternatives for choosing.
            for (fieldSize = 0; fieldSize < sudoSize; fieldSize++)
            {
                instanceDigit = field.getFieldDigit(fieldSize, 0); //standard initialization with first digit
                if (field.getFieldLen(fieldSize) > 1)
                {
                    //field - cell - index
                    fieldIndex[j] = fieldSize;
                    //index for all possible digits - choice in the cell
                    indexInField[j] = 0;
                    j++;
                }
                //set the cell to first possibility
                tryAndErrorField.setFieldDigit(fieldSize, instanceDigit);
            }
            int increment = 0; //counter for incrementing the next field in the field-index -> backtrack
            while (continueLoop == 1)
            {//it is the init level, first instance
                for (j = 0; j < ambigousCellDigits; j++)
                {
                    //indexInField for the inner indexInField of multiple options for a field
                    int tmpIndexInField = indexInField[j] + increment; //can be valid index
                    //indexPosition of the cell with an opportunity
                    int indexPosition = fieldIndex[j];
                    //level is reached means: there are no characters left in this field
                    if (tmpIndexInField == field.getFieldLen(indexPosition))
                    {//the first in the sudoku field choice
                        //set the parameters like going down in the tree - indicate the neighboring node is reached
                        increment = 1;
                        indexInField[j] = 0; //set the starting indicator
                        instanceDigit = field.getFieldDigit(indexPosition, 0);
                        //remember the field name and indexInField number
                        tryAndErrorField.setFieldDigit(indexPosition, instanceDigit);
                    }
                    else
                    {
                        increment = 0; //Reset the counter
                        indexInField[j] = tmpIndexInField; //Store the index for the next step
                        instanceDigit = field.getFieldDigit(indexPosition, tmpIndexInField);
                        //set the next step in the flow
                        tryAndErrorField.setFieldDigit(indexPosition, instanceDigit);
                        break;//leave the for j loop,continue with next field
                    }
                }
                //all possibilities are gone through -> leave
                if (j == ambigousCellDigits)
                {
                    // The whole counter has been run through; one stored solution means it is
                    // unique and is copied into the field.
                    if (field.solutionExists == 1)
                    {
                        SudoField.copyField(field, possibleSolution);
                        return 0; //exactly one solution
                    }
                      
                    return -1;//no solution at all
                }
                //test is still necessary for false solution indicators!!
                tryAndErrorField.algorithmNumber = 0;
                if (checkConfiguration(tryAndErrorField) == 1)
                {
                    if (field.solutionExists == 0)
                    {//first instance which is possible
                        SudoField.copyField(possibleSolution, tryAndErrorField);
                        field.solutionExists++;
                    }
                    else if (!SudoField.compareField(possibleSolution, tryAndErrorField))
                        field.solutionExists++;
                    else 
                    { } //equal to the stored solution
                }
                if (field.solutionExists >= 2)
                {
                    SudoField.copyField(field, tryAndErrorField);
                    // Two different full grids mean several solutions; the second is copied into
                    // the field.
                    return -2; //More than one possible solution exists
                }
                //start a new loop with initialized indexInField
                continueLoop = 1;
                increment = 1; //to go on with the next indexInField
            }
            return -1; 
        } 
        //Algorithm backTracking
        //It may be necessary to determine solutions as stated above, if backTracking is not enough for all solutions
        protected int backTracking(SudoField field)
        {
            int determineAlgorithmNumber = 1;
            int indexNumber = -1;
            bool backTrackMode = false;
            if (indexNumber == -1)
            {//prepare a complete false sudoku to solve with backtracking
                // Backtracking works on a copy; the original field holds the restore values for
                // deeper cells.
                SudoField.copyField(tryAndErrorField, field);
                tryAndErrorField.iniBackTrackIndex();
            }
            //Stack: Going forward, test, back, forward v.a. until the Sudoku is finished
            while (determineAlgorithmNumber == 1)
            {//Repeat until all solutions are found
                if (backTrackMode)
                {//Descend
                    indexNumber = tryAndErrorField.backTracking(indexNumber, field);
                    //Indicates the determination of the lowest node upside down level
                    if (indexNumber == -1)
                    {
                        if (field.solutionExists == 1)
                        {
                            SudoField.copyField(field, possibleSolution);
                            return 0; //Unique solution exists
                        }
                        //Multi solutions are not tested
                        return -1; 
                    }
                }
                else //backTrackMode == false, enter a new state
                    indexNumber = tryAndErrorField.foreTracking(indexNumber);
                //Standard algorithms are used to fill the fields
                while ((determineAlgorithmNumber = startSudokuSolver(tryAndErrorField)) > 0) { }
                backTrackMode = true;//backTrackMode started

                //Solutions are found in tryAndErrorField
                if (determineAlgorithmNumber == 0)
                {
                    if (field.solutionExists == 0)//first undetermined instance found
                    {
                        //store solution and set indicator for unique solutions
                        SudoField.copyField(possibleSolution, tryAndErrorField);
                        field.solutionExists++;
                    }
                    else //There is an unique solution,testing for another one
                        if (!SudoField.compareField(possibleSolution, tryAndErrorField))
                        field.solutionExists++;
                    else { } //Solution is equal to existing unique solution 

                    if (field.solutionExists >= 2)
                    {
                        SudoField.copyField(field, tryAndErrorField);//to avoid failure in number of determined digits!
                        return -2; // At least two solutions are determined
                    }
                }
                //go on with descending of the tree
                else if (determineAlgorithmNumber == -2)
                    backTrackMode = false;
                // Cleared so the next solver run starts with the configuration check.
                tryAndErrorField.algorithmNumber = 0; //Will be set to the actual algorihmnNumber = 1
                determineAlgorithmNumber = 1;//Is to go on with the next level after descending
            }
            return -1; //no determined solution
        }
        //This method solves the sudoku with the current algorithm
        public int startSudokuSolver(SudoField field)
        {
            // Numbers at or above the limit mean no step is left to run.
            if (field.algorithmNumber < field.algorithmLimit)
                return algorithm[field.algorithmNumber](field); //start an algorithm
            return -2; 
        }
        public string showSolution()
        {
            // The text is built once and cached, so later changes to the field do not show here.
            if (solution == null)
            {
                StringBuilder sb = new StringBuilder("");
                for (int i = 0; i < sudoSize; i++)
                {
                    sb.Append(sudoField.getField(i));
                }
                solution = sb.ToString();
            }
            return solution;
        }

        public string showSolution1()
        {
            StringBuilder sb = new StringBuilder("");
            for (int i = 0; i < sudoSize; i++)
            {
                sb.Append(possibleSolution.getField(i));
            }
            return sb.ToString();
        }
        
        public string showSolution2()
        {
            StringBuilder sb = new StringBuilder("");
            for (int i = 0; i < sudoSize; i++)
            {
                sb.Append(tryAndErrorField.getField(i));
            }
            return sb.ToString();
        }
    }
}

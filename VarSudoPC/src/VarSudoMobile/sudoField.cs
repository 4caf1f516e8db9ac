using System;
using System.Collections.Generic;
using System.Text;

namespace VarSudoMobile
{
    /// <summary>
    /// Candidate strings for each cell plus a count of cells per candidate length; every change of
    /// a cell's length must move one count in stats, or the solved test (stats[1] == cell count)
    /// fails.
    /// </summary>
    public class SudoField
    {
        private StringBuilder[] field;
        public int[] stats; //int[] stats, also for 15x15
        public int algorithmNumber; //for the repeat loop for the algorithm choice
        public int algorithmLimit;
        public int solutionExists; //for test multiple solutions > 1 bad, 1 unique
        //for backTracking
        private int fieldIndexSize;
        private int[] fieldIndex; 
        private int[] digitInFieldIndex;
        private int[] prevIndexNumber; 
        private string[] valueFieldForIndexNumber;

        public SudoField(int rowsCols) 
        {
            int lenField = rowsCols * rowsCols;
            // One extra cell beyond the grid; the group classes return rowsCols*rowsCols for cells
            // outside a diagonal or shape, and this cell keeps all digits so it never counts as
            // solved.
            field = new StringBuilder[lenField + 1];
            for (int i = 0; i <= lenField; i++)
                field[i] = new StringBuilder(VarSudoConfig.SudokuScreen.sudoDigits.Remove(rowsCols, VarSudoConfig.SudokuScreen.sudoDigits.Length - rowsCols)); //all numbers possible
            // stats[k] counts cells with k candidates; stats[rowsCols] starts at the cell count
            // because every cell holds all digits.
            stats = new int[rowsCols + 1]; //+1 for count
            for (int i = 0; i < rowsCols; i++)
                stats[i] = 0;
            solutionExists = 0;
            stats[rowsCols] = lenField; //at the beginning are all undetermined
            algorithmNumber = 0;
            algorithmLimit = 6;
        }

        //this methode is called in the repeat loop when there are new informations in the sudoku field
        public void removeUnique(int n, int subset, int l)
        {
            // Removes the first candidate digit of cell subset at position l from cell n and moves
            // one cell from count lenn to lenn-1; nothing changes if the digit is missing.
            int lenn = field[n].Length;
            for (int i = 0; i < lenn; i++)
            {
                if (field[n][i] == field[subset][l])
                {
                    field[n].Remove(i, 1);
                    stats[lenn]--;
                    stats[lenn - 1]++;
                    return;
                }
            }
        }
        public int getStats(int index)
        {
            return stats[index];
        }

        //is character c in the valueString at index? number n - is always the same for a complete unique solution
        public bool findCharInVal(int subset, int n, int l)
        {
            // Looks for the l-th candidate of cell n among the candidates of cell subset.
            int lens = field[subset].Length;
            for (int i = 0; i < lens; i++)
            {
                if (field[subset][i] == field[n][l])
                    return true;
            }
            return false;
        }
        //set the field at index to the given text - statistics are included
        public void setField(int index, string text)
        {
            int lenField = field[index].Length; //old field
            int lenText = text.Length; //number of characters
            int lenStats = stats.Length - 1; //statistic index from 0 to lenStats

            // An empty text refills the cell with all legal digits, so the length counts stay
            // valid.
            if (lenText == 0) //all possibilities in this field are eliminated - now all possibilities are possible again
            {//this is important because bilateral checking is not always possible
                text = VarSudoConfig.SudokuScreen.sudoDigits.Remove(lenStats, VarSudoConfig.SudokuScreen.sudoDigits.Length - lenStats);
                lenText = lenStats; //this is for appending the new numbers to the field
            }
            else
            {//for all new digits
                for (int i = 0; i < lenText; i++)
                {//test for legal n-ary digits only
                    // Text with any digit outside the first rowsCols legal digits is ignored as a
                    // whole, leaving the cell and the counts unchanged.
                    if (VarSudoConfig.SudokuScreen.sudoDigits.Remove(lenStats, VarSudoConfig.SudokuScreen.sudoDigits.Length - lenStats).IndexOf(text[i]) == -1)
                    {//an illegal character is appended to field
                        lenText = 0; // not appended to the field
                        break;
                    }
                }
            }
            if (lenText != 0)
            {//new possible numbers are appended to the field
                field[index].Remove(0, lenField);
                field[index].Append(text);
                stats[lenText]++; //the counters are set
                stats[lenField]--;
            }
        }
        //copy the sudoku field from the named field of the given field
        public void setFieldFromOtherField(int index, SudoField f1)
        {
            int lenField = field[index].Length;
            int lenOtherField = f1.field[index].Length;

            // An empty source cell is not copied, so a cell here never becomes empty through this
            // call.
            if (lenOtherField != 0) //text ist appended to the field
            {
                field[index].Remove(0, lenField);
                field[index].Append(f1.field[index]);
                stats[lenOtherField]++;
                stats[lenField]--;
            }
        }

        //eliminate from the field shrinkField all digits Which are present in the field constField 
        public int removeTupelFromField(int constField, int shrinkField)
        {
            // Removes each digit of constField from shrinkField once; returns 1 only when
            // something was removed, so the caller can tell progress from no progress.
            int lenConst = field[constField].Length;
            int lenShrink = field[shrinkField].Length;
            int tmpLenShrink;
            for (int i = 0; i < lenConst; i++)
            {
                int j = 0;
                while (j < (tmpLenShrink = field[shrinkField].Length))
                {
                    if (field[shrinkField][j] == field[constField][i])
                    {
                        field[shrinkField].Remove(j, 1);
                        break;
                    }
                    j++;
                }
            }
            tmpLenShrink = field[shrinkField].Length;
            if (lenShrink == tmpLenShrink) //is done to avoid failure of returned value (endless loop)
            {
                return 0;
            }
            //the counters are set
           stats[lenShrink]--;
            stats[tmpLenShrink]++;
            return 1; //return value is important - prevents "endless" loop in startSudokuSolver
        }

        //test if the unique fields are equal
        public static bool compareField(SudoField f1, SudoField f2)
        {
            // Compares only the first character of each grid cell, so it is meant for fully solved
            // fields; the extra last cell is skipped.
            int lenField = f1.field.Length - 1;
            for (int i = 0; i < lenField; i++)
            {
                if (f1.field[i][0] != f2.field[i][0])
                    return false;
            }

            return true;
        }
        
        //this copies a reached result into a new field, preventing the stats are damaged
        public static void copyField(SudoField f1, SudoField f2)
        {
            //copy the stats (index from 0 to lenStats)
            int lenStats = f1.stats.Length;
            // The length counts are copied with the cells, so the target's stats stay consistent
            // with its new contents.
            for (int i = 0; i < lenStats; i++)
            {
                f1.stats[i] = f2.stats[i];
            }
            //copy the sudo fields
            int lenField = f1.field.Length - 1; //is the number of whole cells
            for (int i = 0; i < lenField; i++)
            {
                // New builders are made so the two fields never share a cell's text.
                f1.field[i] = new StringBuilder();
                for (int j = 0; j < f2.field[i].Length; j++)
                    f1.field[i].Append(f2.field[i][j]);
            }
            // Restarts the copy at the elimination algorithm, skipping the configuration check at
            // index 0.
            f1.algorithmNumber = 1;//begins with the basic algorithmNumber
        }

        //find all n-instances-tupels in a given subset
        public bool testTupel(int n, int subset)
        {
            // True when every candidate of cell subset is also a candidate of cell n, that is,
            // subset's candidates are a subset of n's.
            StringBuilder sbNsubset = field[n]; //sb = String Builder
            StringBuilder sbSubset = field[subset];
            int lenNsubset = sbNsubset.Length;
            int lenSubset = sbSubset.Length;
            int num = 0;
            for (int i = 0; i < lenNsubset; i++)
            {
                for (int j = 0; j < lenSubset; j++)
                {
                    if (sbNsubset[i] == sbSubset[j])
                    {
                        num++;
                        break;
                    }
                }
            }
            return num == lenSubset;
        }
        public string getField(int index)
        {
            return field[index].ToString();
        }
        public int getFieldLen(int index)
        {
            return field[index].Length;
        }
        public char getFieldDigit(int fieldIndex, int numberIndex)
        {
            return field[fieldIndex][numberIndex];
        }
        public void setFieldDigit(int fieldIndex, char digit)
        {
            string s = digit.ToString();
            int lenField = field[fieldIndex].Length;
            field[fieldIndex].Remove(0, lenField);
            field[fieldIndex].Append(s);
            // Always counts the cell as solved, even if it had one candidate before.
            stats[1]++;
            stats[lenField]--;
        }

        //******************************************************
        //this is the backtracking alternative
        public void iniBackTrackIndex()
        {
            // Records every unsolved cell in grid order with its candidates, so the backtracking
            // steps can restore and try them.
            int i = 0;
            int lenField = field.Length - 1;
            // The number of unsolved cells; the loop below fills exactly this many slots.
            fieldIndexSize = lenField - getStats(1);
            fieldIndex = new int[fieldIndexSize]; //will store the field index 
            digitInFieldIndex = new int[fieldIndexSize];
            valueFieldForIndexNumber = new string[fieldIndexSize];
            prevIndexNumber = new int[fieldIndexSize];//refer to prevIndex
            //fill fields
            for (int j = 0; j < lenField; j++)
            {
                int n = field[j].Length;
                if (n > 1)
                {
                    //1. field index
                    fieldIndex[i] = j;
                    //2. digit choice index
                    digitInFieldIndex[i] = 0;
                    //3. value
                    valueFieldForIndexNumber[i] = field[j].ToString();
                    //4. prev. index
                    prevIndexNumber[i] = 0;
                    i++;
                }
            }
        }
        //descend one step - restore all values        
        public int backTracking(int indexNumber, SudoField field)
        {
            // Goes back to the cell at indexNumber, restores its saved candidates and tries the
            // next one; if none are left it moves to the cell it was reached from, until -1 means
            // the whole tree is done.
            while (indexNumber >= 0)
            {
                int n = fieldIndex[indexNumber];
                setField(n, valueFieldForIndexNumber[indexNumber]);
                //step forth...
                int len = getFieldLen(n);
                int m;
                if ((m = ++digitInFieldIndex[indexNumber]) >= len)//no numbers left
                {
                    // The first forward step saves -1 as its previous index, so leaving that level
                    // ends the loop.
                    indexNumber = prevIndexNumber[indexNumber];//going on on the top of the stack
                }
                else
                {
                    char sudoDigit = getFieldDigit(n, m);
                    setFieldDigit(n, sudoDigit);//only one value is left as well
                    //copy the rest
                    for (int k = indexNumber + 1; k < fieldIndexSize; k++)
                    {
                        n = fieldIndex[k];
                        setFieldFromOtherField(n, field);
                    }
                    break;//done
                }
            }
            return indexNumber;
        }
        //next step forth!
        public int foreTracking(int indexNumber)
        {
            int n, len;
            int indexPrev = indexNumber; //restore the index
            // Skips cells the solver has already fixed and stops on the next cell with a choice;
            // an index past the last unsolved cell would fall outside the arrays.
            do
            {
                indexNumber++;
                n = fieldIndex[indexNumber]; 
                len = getFieldLen(n);
            }
            while (len == 1);//next index is a dertermined sudo value
            //was an indetermined value, now set the backtrack procedures
            prevIndexNumber[indexNumber] = indexPrev;
            digitInFieldIndex[indexNumber] = 0;
            valueFieldForIndexNumber[indexNumber] = getField(n);
            char sudoDigit = getFieldDigit(n, 0);//first value will be choosen
            setFieldDigit(n, sudoDigit);
            return indexNumber;
        }
    }
}

namespace VarSudoMobile
{
    using System.Text;

    /// <summary>Berechnung von Solution einer sudokuaufgabe!</summary>
    internal abstract class SudokuCalculator
    {
        /// <summary>
        /// delegate für die verschiedenen algorithmen
        /// </summary>
        protected delegate int Algorithm(SudoField field);

        /// <summary>
        /// solution für dieses sudokuCalculator to show
        /// </summary>
        private string solution;

        /// <summary>
        /// all algorithms to use
        /// </summary>
        protected Algorithm[] algorithm;

        /// <summary>
        /// try and error sudoFild
        /// </summary>
        private SudoField tryAndErrorField;

        /// <summary>
        /// mögliche lösung
        /// </summary>
        private SudoField possibleSolution;

        /// <summary>
        /// rows per field
        /// </summary>
        protected int subRows;

        /// <summary>
        /// columns per field
        /// </summary>
        protected int subCols;

        /// <summary>
        /// all rows or columns per sudokufield
        /// </summary>
        protected int rowsCols;

        /// <summary>
        /// complete size of sudoku
        /// </summary>
        protected int sudoSize;

        /// <summary>
        /// arry for the sudokuSubsets initialisiert by sudoku
        /// </summary>
        protected SudokuSubset[] sudoSubset;

        /// <summary>
        /// sudoku aufgabe
        /// </summary>
        public SudoField sudoField;

        /// <summary>
        /// Initializes a new instance of the <see cref="SudokuCalculator"/> class. constructor!
        /// </summary>
        /// <param name="parRows">variable rows per field initialisieren!</param>
        /// <param name="parCols">variable columns per field initialisieren!</param>
        protected SudokuCalculator(int parRows, int parCols)
        {
            // Block dimensions; a side is subRows*subCols cells, e.g. 3 and 3 give a 9x9 grid with
            // 81 cells, 2 and 4 give 8x8 with 64.
            this.subRows = parRows;
            this.subCols = parCols;

            this.rowsCols = this.subRows * this.subCols;
            this.sudoSize = this.rowsCols * this.rowsCols;

            // sudofelder initialisieren mit der typischen sudogröße
            this.sudoField = new SudoField(this.rowsCols);
            this.tryAndErrorField = new SudoField(this.rowsCols);
            this.possibleSolution = new SudoField(this.rowsCols);
            // stats[k] counts cells holding k candidates, so a fresh grid starts with every cell
            // at full length; the try field starts counted as all decided, since it is overwritten
            // by copyField or setFieldDigit before use.
            this.sudoField.stats[this.rowsCols] = this.sudoSize;
            this.tryAndErrorField.stats[1] = this.sudoSize;
            // The solver runs algorithm[algorithmNumber] only while the index stays below
            // algorithmLimit, so on this field only indices 0 to 3 run; removeNotPossibleValues
            // and the two search methods are never reached, which keeps the nested probing from
            // recursing.
            this.tryAndErrorField.algorithmLimit = 4; /* backTracking bis fork = 5, nichtMögliche lösungen ausschliessen bis fork = 4, 
                                                         unique nur bis 3 und number_of_solutions to compute */

            // all algorithms to use ...!  jeder algorithms kann den folgenden algorithm invoken!
            this.algorithm = new Algorithm[] 
            { 
                this.checkConfiguration, 
                this.eliminateToPossibleValues, 
                this.findUniqueValues, 
                this.eliminateNTupel, 
                this.removeNotPossibleValues, 
                this.backTracking, 
                this.tryAllPossibilities };
        }

        /// <summary>
        /// check die initial sudokurules not yet satisfied!
        /// </summary>
        /// <param name="field">sudokufield for checking</param>
        /// <returns>result wie aufwendig und if check was pass</returns>
        protected int checkConfiguration(SudoField field)
        {
            // Reports a clash between two decided cells sharing any subset; a result of 1 means no
            // clash when algorithmNumber was 0 on entry, which tryAllPossibilities relies on.
            for (int cnt = 0; cnt < this.sudoSize; cnt++)
            {
                if (field.getFieldLen(cnt) == 1)
                {
                    for (int subset = 0; subset < this.sudoSubset.Length; subset++)
                    {
                        for (int row = 0; row < this.rowsCols; row++)
                        {
                            // getSubsetValues gives the cell index found at position row of the
                            // subset that holds cnt, so the cell meets itself once per subset;
                            // that hit is skipped.
                            int val = this.sudoSubset[subset].getSubsetValues(row, cnt);
                            if (val != cnt)
                            {
                                if (field.getFieldLen(val) == 1)
                                {
                                    if (field.getFieldDigit(cnt, 0) == field.getFieldDigit(val, 0))
                                    {
                                        // -1 tells the caller the grid is contradictory and stops
                                        // the solver loop.
                                        return -1; // sudoku result not possible
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ++field.algorithmNumber; // next algorithm to use!
        }

        /// <summary>
        /// Alle durch den sudokusolver eliminierten values löschen!
        /// </summary>
        /// <param name="field">einzelne sudokufield for reducing</param>
        /// <returns>result wie aufwendig und if check was pass</returns>
        public int eliminateToPossibleValues(SudoField field)
        {
            // stats[1] is the number of decided cells; comparing it before and after the pass
            // shows whether the pass made progress.
            int oldEntries = field.getStats(1);
            for (int cnt = 0; cnt < this.sudoSize; cnt++)
            {
                if (field.getFieldLen(cnt) > 1)
                {
                    for (int subset = 0; subset < this.sudoSubset.Length; subset++)
                    {
                        for (int row = 0; row < this.rowsCols; row++)
                        {
                            int val = this.sudoSubset[subset].getSubsetValues(row, cnt);
                            // Only decided neighbours remove candidates; removeUnique with index 0
                            // takes the neighbour's single digit out of this cell.
                            if (field.getFieldLen(val) == 1 && val != cnt)
                            {
                                field.removeUnique(cnt, val, 0); // removeIndex = 0!
                                if (field.getFieldLen(cnt) == 0)
                                {
                                    // A cell left with no candidates means the grid cannot be
                                    // solved on this path.
                                    return -1;
                                }
                            }
                        }
                    }
                }
            }

            int newEntries = field.getStats(1);
            // Every cell is decided, so 0 ends the solver loop as solved.
            if (newEntries == this.sudoSize)
            {
                return 0; // its done sudoku solved!
            }
            else if (oldEntries == newEntries)
            {
                // No new cell became decided, so move on to the next rule.
                return ++field.algorithmNumber; // next algorithm to use!
            }

            // Something was decided, and that may allow more removals, so this rule runs again.
            return field.algorithmNumber;      // next try this algorithm one more time!
        }

        /// <summary>
        /// nach der eliminierung der endgültigen werte
        /// </summary>
        /// <param name="field"> sudoField, for eliminating final values</param>
        /// <param name="n"> number of cell</param>
        /// <returns>return possible values</returns>
        public string createPossibleValues(SudoField field, int n)
        {
            // Same pruning as eliminateToPossibleValues, for one cell only; it edits the field and
            // returns the leftover candidate string, or empty on contradiction.
            if (field.getFieldLen(n) > 1)
            {
                for (int subset = 0; subset < this.sudoSubset.Length; subset++)
                {
                    for (int row = 0; row < this.rowsCols; row++)
                    {
                        int val = this.sudoSubset[subset].getSubsetValues(row, n);
                        if (field.getFieldLen(val) == 1 && val != n)
                        {
                            field.removeUnique(n, val, 0); // removeIndex = 0!
                            if (field.getFieldLen(n) == 0)
                            {
                                return string.Empty;
                            }
                        }
                    }
                }
            }

            return field.getField(n);
        }

        /// <summary>
        /// find a value that can placed in one element of a row, column or subField
        /// </summary>
        /// <param name="field">sudokufield for finding!</param>
        /// <returns>result wie aufwendig!</returns>
        protected int findUniqueValues(SudoField field)
        {
            for (int cnt = 0; cnt < this.sudoSize; cnt++)
            {
                int fieldLen = field.getFieldLen(cnt);
                // A hidden single: a candidate of this cell that no other undecided cell in some
                // subset can take.
                if (fieldLen > 1)
                {
                    for (int sym = 0; sym < fieldLen; sym++)
                    {
                        for (int subset = 0; subset < this.sudoSubset.Length; subset++)
                        {
                            int isEqual = 0;
                            // Stops counting at 2, because only an exact count of 1 matters; the
                            // cell itself is in its own subset, so 1 means it alone holds the
                            // digit.
                            for (int row = 0; row < this.rowsCols && isEqual < 2; row++)
                            {
                                int val = this.sudoSubset[subset].getSubsetValues(row, cnt);
                                if (field.getFieldLen(val) > 1 && field.findCharInVal(val, cnt, sym))
                                {
                                    isEqual++;
                                }
                            }

                            if (isEqual == 1)
                            {
                                char c = field.getFieldDigit(cnt, sym);
                                field.setFieldDigit(cnt, c); // finalize value
                                // One cell was fixed; restarting at rule 1 lets elimination spread
                                // it before any dearer rule runs.
                                return field.algorithmNumber = 1;
                            }
                        }
                    }
                }
            }

            return ++field.algorithmNumber; // next algorithm to use!
        }

        /// <summary>
        /// eliminate n-array values
        /// remove all symbols of this array (2,3 or n values in one field)wenn 3 cell kombination existieren, die die gleichen
        /// zivorhandenen symbole 2..3..n values haben, und the other cells haben die gleichen, dann kann man alle symbole
        /// from the some beiseite lassen.
        /// </summary>
        /// <returns>result der aufwendigkeit des algorithms</returns>
        protected int eliminateNTupel(SudoField field)
        {
            int entriesRemoved = 0;
            int numTupel = 0;
            for (int cnt = 0; cnt < this.sudoSize; cnt++)
            {
                int nTupel = field.getFieldLen(cnt);
                // Tuples of length rowsCols-1 are skipped, which keeps some other open cell free
                // in the subset.
                int limit = this.rowsCols - 2;
                // Naked n-tuple: n cells in a subset whose candidates all fit within this cell's n
                // candidates take those digits; the others lose them.
                if (nTupel > 1 && nTupel <= limit)
                {
                    for (int subset = 0; subset < this.sudoSubset.Length; subset++)
                    {
                        int i = 0;
                        numTupel = 0;     /* have all triple element one time? */
                        int[] index = new int[this.rowsCols];
                        for (int row = 0; row < this.rowsCols; row++)
                        {
                            int val = this.sudoSubset[subset].getSubsetValues(row, cnt);
                            int valLen = field.getFieldLen(val);
                            if (valLen > 1 && valLen <= nTupel)
                            {
                                // testTupel is taken here to say whether val's candidates fit the
                                // tuple of cnt; these cells are counted as members.
                                if (val == cnt || field.testTupel(cnt, val))
                                {
                                    numTupel++; 
                                }
                                else
                                {
                                    // Open cells outside the tuple are collected as removal
                                    // targets, whatever their length.
                                    index[i++] = val; // index der zu löschenden elemente
                                }
                            }
                            else
                            {
                                if (valLen > 1)
                                {
                                    index[i++] = val; // index der zu löschenden elemente
                                }
                            }
                        }

                        // More than n cells confined to n digits is a contradiction; the stats are
                        // shifted before -1 is returned.
                        if (numTupel > nTupel)        
                        {
                            // running more values as values in a subset, 
                            // its to early for this alogrithm.
                            field.stats[0]++;
                            field.stats[nTupel]--;
                            return -1;
                        }
                        else if (numTupel == nTupel)  
                        {
                            // all found the right number to delete
                            for (numTupel = 0; numTupel < i; numTupel++) 
                            {
                                // Counts real removals so the method can tell whether it changed
                                // the grid.
                                entriesRemoved += field.removeTupelFromField(cnt, index[numTupel]);
                            }
                        }       
                    }
                }
            }

            if (entriesRemoved != 0)
            {
                // A change sends the solver back to rule 1 so the simpler rules use it.
                return field.algorithmNumber = 1; // there was something changed at the field!
            }
            else
            {
                return ++field.algorithmNumber;  // next algorithm to use!
            }
        }

        /// <summary>
        /// Bei dieser Form wird wie folgt vorgegangen:
        ///  Die Kandidatenliste einer Zelle wird systematisch reduziert, indem eine (andere) Zelle aktivert wirf, einen zur aktiven zelle gehoerenden
        ///  kandidatenwert loescht und damit eine hypothese pruft. ergiebt sich ein widerspruch, wird der haufragliche kandidat gelöscht.
        /// </summary>
        /// <param name="field">sudokufield to prove!</param>
        /// <returns>result wie viele mögliche lösungen gefunden wurden!</returns>
        protected int removeNotPossibleValues(SudoField field)
        {
            bool needUpdate = false;
            int result = 0;
            
            for (int cnt = 0; cnt < this.sudoSize; cnt++)
            {
                int fieldLen = field.getFieldLen(cnt);
                if (fieldLen > 1)
                {
                    for (int sym = 0; sym < fieldLen; sym++)
                    {
                        // Each test starts from a fresh copy so one guess never leaks into the
                        // next.
                        SudoField.copyField(this.tryAndErrorField, field);       // copy sudoField to tryAndErrorField!
                        this.tryAndErrorField.setFieldDigit(cnt, field.getFieldDigit(cnt, sym)); // einen wert setzen

                        /* try all other remain solution */
                        do
                        {
                            // Runs the limited rules, indices below 4, until solved (0), stuck
                            // (-2) or contradiction (-1).
                            result = this.startSudokuSolver(this.tryAndErrorField);
                        }
                        while (result > 0);

                        if (result == -1)  // falscher pfad zur lösung, nicht weiter gehts - möglchkeit löschen!
                        {
                            // Only a contradiction removes the candidate; the list shifts down, so
                            // sym and fieldLen step back to check the next one at the same index.
                            field.removeUnique(cnt, cnt, sym); // nicht möglichen eintrag löschen!
                            fieldLen--;
                            sym--;
                            needUpdate = true;
                            if (fieldLen == 0)
                            {
                                // Every candidate of the cell led to a contradiction, so the grid
                                // has no solution.
                                return -1; // not possible because no entries found
                            }
                        }

                        /* try the next algorithm */
                        this.tryAndErrorField.algorithmNumber = 1;
                    }
                }
            }

            if (needUpdate)
            {
                return field.algorithmNumber = 1; // there was something done at the sudoField
            }
            else
            {
                return ++field.algorithmNumber; // next algorithm to use!
            }
        }

        /// <summary>
        /// algorithm to count solutions!
        /// </summary>
        /// <param name="field">sudokufield to compute</param>
        /// <returns>result wie aufwendig der algorithm war</returns>
        protected int tryAllPossibilities(SudoField field)
        {
            // Brute force over all candidate combinations, stepping like a mixed-radix odometer
            // where digit k ranges over the candidates of the k-th open cell.
            int result = 1;
            int status = 0;
            // Open cells are sudoSize minus decided cells, e.g. 81-60 gives 21 odometer digits.
            int numEmpty = this.sudoSize - field.getStats(1);
            int[] index = new int[numEmpty];
            int[] count = new int[numEmpty];
            char c;
            int k = 0;

            for (int cnt = 0; cnt < this.sudoSize; cnt++) // alle mögichen symbole an der Position setzen
            {
                c = field.getFieldDigit(cnt, 0);
                if (field.getFieldLen(cnt) > 1)
                {
                    index[k] = cnt;
                    count[k] = 0;
                    k++;
                }

                // Decided cells are copied once; open cells begin at their first candidate.
                this.tryAndErrorField.setFieldDigit(cnt, c);
            }

            while (result == 1)                    // sudoku rows
            {
                /* create field */
                for (k = 0; k < numEmpty; k++)     // alle Caches besuchen und bei möglichen symbolen die Position vernderun
                {
                    // status is the carry: 1 moves this digit on, and a wrap to the candidate
                    // count resets it and carries into the next one.
                    int g = count[k] + status;
                    int cacheIndex = index[k];
                    if (g == (field.getFieldLen(cacheIndex)))
                    {
                        /* no more possibilities */
                        status = 1;
                        count[k] = 0;              // auf anfang!
                        c = field.getFieldDigit(cacheIndex, 0);
                        this.tryAndErrorField.setFieldDigit(cacheIndex, c);
                    }
                    else
                    {
                        status = 0;
                        count[k] = g;
                        c = field.getFieldDigit(cacheIndex, g);
                        this.tryAndErrorField.setFieldDigit(cacheIndex, c);
                        break;
                    }
                }

                // A carry out of the last digit means every combination has been tried.
                if (k == numEmpty)
                {
                    /* no more symbols to fill in */
                    if (field.solutionExists == 1)  // if no (second!) solution is there
                    {
                        // Exactly one solution has been seen across the whole search, which is
                        // copied into the caller's field.
                        SudoField.copyField(field, this.possibleSolution);
                        return 0; // done!
                    }
                    else
                    {
                        return -1; // sudoku gelöst oder fehler (nicht möglich) wäre gut aber geht so auch!
                    }
                }

                /* check if valid! - setted index */
                this.tryAndErrorField.algorithmNumber = 0;
                if (this.checkConfiguration(this.tryAndErrorField) == 1)
                {
                    // solutionExists lives on the caller's field, so counting runs on across calls
                    // and the methods that share it.
                    if (field.solutionExists == 0)
                    {
                        /* first solution */
                        SudoField.copyField(this.possibleSolution, this.tryAndErrorField);
                        field.solutionExists++;
                    }
                    else if (!SudoField.compareField(this.possibleSolution, this.tryAndErrorField))
                    {
                        /* its an other solution */
                        field.solutionExists++;
                    }
                }

                /* should we stop here? */
                if (field.solutionExists >= 2)
                {
                    /* more solutions */
                    SudoField.copyField(field, this.tryAndErrorField);
                    // A second differing solution is placed in field and the search stops, since
                    // uniqueness is already settled.
                    return -2; // number of solutions is over 2
                }

                result = 1;     // actual second call because one try is done
                // The first pass checks the starting combination; after that each pass steps the
                // odometer by one.
                status = 1;     // go on
            }

            return -1;         // no result - nothing to do!
        }

        /// <summary>
        /// backTracking algorithm to find one solution
        /// </summary>
        /// <param name="field">sudokufield to compute</param>
        /// <returns>result wie aufwendig der algorithm war</returns>
        protected int backTracking(SudoField field)
        {
            // Depth-first search on tryAndErrorField, using foreTracking to fix a guess and
            // backTracking to step back; the solver rules run after each step.
            int result = 1;
            int index = -1;
            bool status = false;

            // index is always -1 here, so every call starts with a fresh copy.
            if (index == -1)    // neue analyse!
            {
                SudoField.copyField(this.tryAndErrorField, field);
                this.tryAndErrorField.iniBackTrackIndex();
            }

            while (result == 1)                    // sudoku rows
            {
                /* create field */
                if (status)
                {
                    // Steps back to the last guess with an untried candidate, judged against the
                    // original field; -1 means none are left.
                    index = this.tryAndErrorField.backTracking(index, field);
                    if (index == -1)                 // no more Possibilities
                    {
                        if (field.solutionExists == 1)  // if no (second!) solution is there
                        {
                            // Search is exhausted with one solution, which is copied into the
                            // caller's field.
                            SudoField.copyField(field, this.possibleSolution);
                            return 0; // done!
                        }
                        else
                        {
                            return -1; // sudoku schon gelöst zb, hmmm fehler besser rein oder eine fertige lösung zu wissen ist besser
                        }
                    }
                }
                else
                {
                    // Makes the next guess on an open cell and returns its position.
                    index = this.tryAndErrorField.foreTracking(index);
                }

                /* try the next algorithm from beginn */
                do
                {
                    result = this.startSudokuSolver(this.tryAndErrorField);
                }
                while (result > 0); // try all other algorithms fro begin!

                // By default the next pass steps back unless the rules only stalled.
                status = true;   // this query is over -go rueckwaerts

                if (result == 0) // das sudokufield is richtig nun mal testen ob es mehrere lösungen gibt ...
                {
                    if (field.solutionExists == 0)
                    {
                        /* first solution */
                        SudoField.copyField(this.possibleSolution, this.tryAndErrorField);
                        field.solutionExists++;
                    }
                    else if (!SudoField.compareField(this.possibleSolution, this.tryAndErrorField))
                    {
                        /* its an other solution */
                        field.solutionExists++;
                    }

                    /* should we stop here? */
                    if (field.solutionExists >= 2)
                    {
                        /* yes - first try bring only one solution! */
                        SudoField.copyField(field, this.tryAndErrorField);
                        return -2; // number of solutions is over 2
                    }
                }
                else if (result == -2)
                {
                    // The rules ran out without deciding, so the next pass guesses deeper rather
                    // than stepping back.
                    status = false;   // es geht wieder vorwärts!!!
                }

                // Resetting to 0 makes the next solver run begin with checkConfiguration, so a
                // contradicting guess is caught first.
                this.tryAndErrorField.algorithmNumber = 0; // think a bizarre solution ... its a little trick!
                result = 1;      // mal ne zweit-lösung berechnen!!
            }

            return -1;         // no result - nothing to do!
        }

        /// <summary>
        /// solve the sudoku entry aufgabe (maschine solver)
        /// </summary>
        /// <param name="field">sudokufield to solve</param>
        /// <returns>algorithm returns which is the next algorithm to use!</returns>
        public int startSudokuSolver(SudoField field)
        {
            // Returning -2 at the limit lets callers tell "stuck" apart from solved (0) and
            // contradiction (-1).
            if (field.algorithmNumber < field.algorithmLimit)
            {
                return this.algorithm[field.algorithmNumber](field);
            }
            else
            {
                return -2; // no more algorithms to use
            }
        }

        /// <summary>
        /// show solution of unsolved sudoku
        /// </summary>
        /// <returns>string solution</returns>
        public string showSolution()
        {
            // Cached on first call; later edits to sudoField do not show unless the cache is
            // cleared.
            if (this.solution == null)
            {
                StringBuilder sb = new StringBuilder(string.Empty);
                for (int cnt = 0; cnt < this.sudoSize; cnt++)
                {
                    sb.Append(this.sudoField.getField(cnt));
                }

                this.solution = sb.ToString();
            }

            return this.solution;
        }

        /// <summary>
        /// show solution of unsolved sudoku
        /// </summary>
        /// <returns>string solution</returns>
        public string showSolution1()
        {
            // The first solution stored by a search; otherwise the grid as built.
            StringBuilder sb = new StringBuilder(string.Empty);
            for (int cnt = 0; cnt < this.sudoSize; cnt++)
            {
                sb.Append(this.possibleSolution.getField(cnt));
            }

            return sb.ToString();
        }

        /// <summary>
        /// second solution created with trial and error
        /// </summary>
        /// <returns>string solution</returns>
        public string showSolution2()
        {
            StringBuilder sb = new StringBuilder(string.Empty);
            for (int cnt = 0; cnt < this.sudoSize; cnt++)
            {
                // After -2 this holds the second solution; otherwise whatever state the last
                // search left behind.
                sb.Append(this.tryAndErrorField.getField(cnt));
            }

            return sb.ToString();
        }
    }
}

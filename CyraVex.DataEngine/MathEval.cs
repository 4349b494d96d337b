using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using CyraVex.Types.Compare;
using CyraVex.Types.Time;

namespace CyraVex.DataEngine
{
    /// <summary>
    /// Obsługa (gdzieś wyjęte z Math.cs.
    /// </summary>
    public abstract class MathEval
    {
        /// <summary>
        /// Delagat przechwytujący debugowanie.
        /// </summary>
        /// <param name="line">Informacja aktualnej linii w debugu.</param>
        /// <param name="row">Informacja o aktualnym wierszu w debugu.</param>
        /// <param name="measure">Informacja o mierze debugu.</param>
        /// <param name="variableName">Informacja o nazwie zmiennej.</param>
        /// <param name="value">Informacja o wartości zmiennej.</param>
        public delegate void DebugDataSpaceDelegate(int line, int row, MeasureSpace measure, string variableName, object value);

        /// <summary>
        /// Referencja do przestrzeni danych
        /// </summary>
        protected DataSpace ts;

        // Zmienna dla debugowania, maska numeru linii
        /// <summary>
        /// Maska numeru linii
        /// </summary>
        public int Mask = (int)0x7ffff800;

        // Zmienne rozwinięte wszelkie jakie da się predefiniowane w kompilatorze clouda
        /// <summary>
        /// Data wybrana w wizualizacji
        /// </summary>
        protected DatePoint SelectedDate;
        /// <summary>
        /// NULL
        /// </summary>
        protected doubleType NULL;
        /// <summary>
        /// Liczba PI
        /// </summary>
        protected doubleType PI;
        /// <summary>
        /// Liczba E
        /// </summary>
        protected doubleType E;

        // Te zmienne są potrzebne do śledzenia postępu obliczeń, abywykonać test szybkości,
        // Pyta wykonuje w pamięci obliczenie (wcześniej zostawione z kompilacji
        /// <summary>
        /// Stopper
        /// </summary>
        private Stopwatch czas = new Stopwatch();
        /// <summary>
        /// Tablica inex kolejności przeliczania formuł
        /// </summary>
        private int[] calculationOrder = null;
        /// <summary>
        /// Kolejność wywołania debugera
        /// </summary>
        private int sequencer;
        /// <summary>
        /// Lista debugowania
        /// </summary>
        private List<DebugMath> debugList = null;
        /// <summary>
        /// Pamięć podręczna indeksów kolumn
        /// </summary>
        private Dictionary<string, int> quickColumnSearch;

        // Stan wyszukiwania dla InitFind i FindNext
        private int findType;
        /// <summary>
        /// Search state shared by InitFind and FindNext; each InitFind overwrites it, so only one
        /// search can be in progress at a time.
        /// </summary>
        private int findPosition;
        private int[] findIndexer;
        private string valueStr;
        private doubleType valueDbl;
        private decimalType valueDec;
        private string[] tabStr;
        private doubleType[] tabDbl;
        private decimalType[] tabDec;
        private int[] tabInt;

        // To jest właściwe wykonanie kompilacji
        /// <summary>
        /// Wykonanie kalkulacji wszystkich miar dostępnych w DataSpace
        /// </summary>
        /// <returns>Zwraca ile rekordów nie przeliczono i zwraca ten wynik.</returns>
        public abstract int CalculateAll();

        /// <summary>
        /// Inicjalizacja debugera, wywoływane przy starcie obliczania
        /// </summary>
        /// <param name="counter">Ilość pozycji do nie przeliczenia</param>
        protected void InitDebug(int counter)
        {
            // The list is kept between runs and reused; Stop overwrites existing entries by
            // position and only appends when a run records more columns than any earlier run.
            if (debugList == null)
            {
                // The capacity of counter + 4 is only a hint, since Stop appends whenever
                // sequencer reaches the current count.
                debugList = new List<DebugMath>(counter + 4);
            }
            czas.Reset();
            czas.Start();
            // Resetting the sequencer makes the next run write its timings over the previous run's
            // entries, starting at index 0.
            sequencer = 0;
        }

        /// <summary>
        /// Metoda pobierająca kolejność wyliczania formuł, używane przez debugger.
        /// </summary>
        public int[] CalculationOrder
        {
            get { return calculationOrder; }
            internal set { calculationOrder = value; }
        }

        /// <summary>
        /// Wywołanie debugera po wyliczeniu formuły dla kolumny
        /// </summary>
        /// <param name="columnIndex">Indeks kolumny na której było wykonane obliczenie</param>
        protected void Stop(int columnIndex)
        {
            czas.Stop();
            // InitDebug must be called before the first Stop, because it creates debugList.
            if (sequencer >= debugList.Count)
            {
                // A new entry is added only when this position has never been used; a reused entry
                // keeps the column index from the earlier run, so the same calculation order is
                // assumed between runs.
                debugList.Add(new DebugMath(columnIndex));
            }
            // The cast truncates to whole milliseconds, so any step shorter than 1 ms is recorded
            // as 0.
            debugList[sequencer].ElapsedMiliseconds = (int)czas.ElapsedMilliseconds;
            // The watch restarts at once, so each entry measures the time since the previous Stop
            // or since InitDebug.
            czas.Reset();
            czas.Start();
            sequencer++;
        }

        /// <summary>
        /// Metoda zwracająca informację debugową, używane przez cloud'a.
        /// </summary>
        internal List<DebugMath> DebugResults
        {
            get { return debugList; }
        }

        /// <summary>
        /// Metoda znajdująca index kolumny o podanych nazwach colName.
        /// </summary>
        /// <param name="colName"></param>
        /// <returns></returns>
        private int GetColumnIndex(string measureName, string columnName)
        {
            if (quickColumnSearch == null)
            {
                quickColumnSearch = new Dictionary<string, int>();
            }
            int result;
            // The '#' joins the two names into one cache key. A measure name that contains '#'
            // could therefore produce the same key as a different pair.
            string colName = measureName + '#' + columnName;
            if (quickColumnSearch.TryGetValue(colName, out result))
            {
                return result;
            }
            // A miss is not cached, so a column loaded later can still be found.
            result = -1;
            for (int i = 0; i < ts.LoadedColumns; i++)
            {
                if (ts.Columns[i].CoreText == columnName && ts.Columns[i].Space.Text == measureName)
                {
                    result = i;
                    break;
                }
            }
            // Add cannot throw here, because TryGetValue above has just returned false for this
            // key.
            if (result >= 0) quickColumnSearch.Add(colName, result);
            return result;
        }

        /// <summary>
        /// Metoda zwraca numer wiersza o wartości KeyValue w kolumnie o numerze columnIndex.
        /// </summary>
        /// <param name="columnIndex">Numer kolumny szukania</param>
        /// <param name="keyValue">Wartość do znalezienia, string lub doubleType</param>
        /// <returns></returns>
        private int GetRow(ColumnBase col, object keyValue)
        {
            // The scan covers only loaded rows, which can be fewer than the array length.
            int rows = col.Space.LoadedRows;
            if (col.stringData != null)
            {
                // The key value is cast to the column's storage type. A key of the wrong type
                // throws InvalidCastException instead of returning -1.
                string find = (string)keyValue;
                for (int i = 0; i < rows; i++)
                {
                    if (col.stringData[i] == find) return i;
                }
            }
            else if (col.doubleData != null)
            {
                doubleType find = (doubleType)keyValue;
                for (int i = 0; i < rows; i++)
                {
                    if (col.doubleData[i] == find) return i;
                }
            }
            else if (col.decimalData != null)
            {
                decimalType find = (decimalType)keyValue;
                for (int i = 0; i < rows; i++)
                {
                    // Decimal cells are compared by their Value fields rather than with the
                    // struct's own equality.
                    if (col.decimalData[i].Value == find.Value) return i;
                }
            }
            // A column that has no string, double or decimal storage is treated as not found.
            return -1;
        }

        /// <summary>
        /// Metoda pobiera z kolumny columnIndex wartość number w rowNumber.
        /// </summary>
        /// <param name="columnIndex">Numer kolumny</param>
        /// <param name="rowNumber">Numer wiersza</param>
        /// <returns></returns>
        private doubleType GetNumber(ColumnBase column, int rowNumber)
        {
            // Decimal cells are converted to doubleType, so very precise decimals may lose digits.
            if (column.doubleData != null) return column.doubleData[rowNumber];
            else if (column.decimalData != null) return (doubleType)column.decimalData[rowNumber];
            else return NULL;
        }

        /// <summary>
        /// Metoda pobiera z kolumny columnIndex wartość string w rowNumber.
        /// </summary>
        /// <param name="columnIndex">Numer kolumny</param>
        /// <param name="rowNumber">Numer wiersza</param>
        /// <returns></returns>
        private string GetString(ColumnBase column, int rowNumber)
        {
            if (column.stringData != null) return column.stringData[rowNumber];
            else return string.Empty;
        }

        /// <summary>
        /// Metoda umożliwiająca pobranie wartości z innej kolumny przez podanie jej indeksu, wartości nadkolumny który nazywa się jak obecna wartość kolumny i oraz nazwy tej kolumny
        /// </summary>
        /// <param name="colId">Obecny numer kolumny</param>
        /// <param name="measureName">Nazwa miary do której należy pobierana wartość</param>
        /// <param name="keyColumnName">Nazwa kolumny dla parametru keyValue</param>
        /// <param name="keyValue">Wartość używana do znalezienia właściwego wiersza</param>
        /// <param name="columnName">Nazwa kolumny z której pobierana jest wartość</param>
        /// <returns></returns>
        protected doubleType GetNumber(string measureName, string keyColumnName, object keyValue, string columnName)
        {
            // Szukam indeksu właściwej kolumny
            int keyColumnNameIndex = GetColumnIndex(measureName, keyColumnName);
            // Both lookups are cached per measure and column, so repeated formula calls do not
            // rescan the columns.
            int columnNameIndex = GetColumnIndex(measureName, columnName);
            if (keyColumnNameIndex>=0 && columnNameIndex>=0)
            {
                // Teraz szukam właściwej wartości
                ColumnBase keyCol = ts.Columns[keyColumnNameIndex];
                ColumnBase col = ts.Columns[columnNameIndex];
                // GetRow does a linear scan and returns the first matching row. When the key
                // occurs more than once, the earlier rows win.
                int row = GetRow(keyCol, keyValue);
                if (row >= 0)
                {
                    return GetNumber(col, row);
                }
            }
            // Cokolwiek nie raz bład obliczania, zwracam atrybuł pusty - NULL. 
            return NULL;
        }

        /// <summary>
        /// Metoda umożliwiająca pobranie wartości z innej kolumny przez podanie jej indeksu, wartości nadkolumny który nazywa się jak obecna wartość kolumny i oraz nazwy tej kolumny
        /// </summary>
        /// <param name="colId">Obecny numer kolumny</param>
        /// <param name="measureName">Nazwa miary do której należy pobierana wartość</param>
        /// <param name="keyColumnName">Nazwa kolumny dla parametru keyValue</param>
        /// <param name="keyValue">Wartość używana do znalezienia właściwego wiersza</param>
        /// <param name="columnName">Nazwa kolumny z której pobierana jest wartość</param>
        /// <returns></returns>
        protected string GetString(string measureName, string keyColumnName, object keyValue, string columnName)
        {
            // Szukam indeksu właściwej kolumny
            int keyColumnNameIndex = GetColumnIndex(measureName, keyColumnName);
            int columnNameIndex = GetColumnIndex(measureName, columnName);
            if (keyColumnNameIndex >= 0 && columnNameIndex >= 0)
            {
                // Teraz szukam właściwej wartości
                ColumnBase keyCol = ts.Columns[keyColumnNameIndex];
                ColumnBase col = ts.Columns[columnNameIndex];
                // An unknown column or a missing key gives an empty string rather than null.
                int row = GetRow(keyCol, keyValue);
                if (row >= 0)
                {
                    return GetString(col, row);
                }
            }
            // Cokolwiek nie raz bład obliczania, zwracam atrybuł pusty - NULL. 
            return string.Empty;
        }

        /// <summary>
        /// Metoda zwraca wartość bez przekształceń dla dwu kluczy. Metoda jest używana dla GetValue("Admin", "OST")
        /// </summary>
        /// <param name="mainKey">Pierwszy klucz</param>
        /// <param name="subKey">Drugi klucz</param>
        /// <returns>Wartość z tablicy</returns>
        protected object GetValue(string mainKey, string subKey)
        {
            return ts.GetValue(mainKey, subKey);
        }

        /// <summary>
        /// Metoda zwraca wartość liczby bez przekształceń dla dwu kluczy. Metoda jest używana dla GetNumber("Admin", "OST")
        /// </summary>
        /// <param name="mainKey">Pierwszy klucz</param>
        /// <param name="subKey">Drugi klucz</param>
        /// <returns>Wartość z tablicy</returns>
        protected doubleType GetNumber(string mainKey, string subKey)
        {
            object val = ts.GetValue(mainKey, subKey);
            doubleType result;
            // A missing or text value becomes -1e+307, the same sentinel that the math helpers
            // treat as NULL.
            if (val == null || val is string)
            {
                result.Value = doubleType.NULL_DOUBLE;
            }
            else if (val is doubleType)
            {
                result.Value = ((doubleType)val).Value;
            }
            else
            {
                // Any other boxed type is unboxed as double, so a boxed int or decimal throws
                // InvalidCastException here.
                result.Value = (double)val;
            }
            return result;
        }

        /// <summary>
        /// Metoda zwraca wartość tekstu dla dwu kluczy. Metoda jest używana dla GetString("Admin", "OST")
        /// </summary>
        /// <param name="mainKey">Pierwszy klucz</param>
        /// <param name="subKey">Drugi klucz</param>
        /// <returns>Wartość z tablicy</returns>
        protected string GetString(string mainKey, string subKey)
        {
            object val = ts.GetValue(mainKey, subKey);
            if (val != null) return val.ToString();
            return string.Empty;
        }

        /// <summary>
        /// Metoda ustawia wartość dla dwu kluczy. Metoda jest używana dla SetValue("Admin", "OST", liczba)
        /// </summary>
        /// <param name="subKey">Drugi klucz</param>
        /// <param name="value">Wartość do ustawienia</param>
        protected void SetValue(string mainKey, string subKey, object value)
        {
            ts.SetValue(mainKey, subKey, value);
        }

        /// <summary>
        /// Metoda ustawia wartość tekstu dla dwu kluczy. Metoda jest używana dla SetValue("Admin", "OST", "tekst")
        /// </summary>
        /// <param name="subKey">Drugi klucz</param>
        /// <param name="value">Wartość do ustawienia</param>
        protected void SetString(string mainKey, string subKey, string value)
        {
            ts.SetValue(mainKey, subKey, value);
        }

        /// <summary>
        /// Metoda ustawia wartość liczby dla dwu kluczy. Metoda jest używana dla SetNumber("Admin", "OST", liczba)
        /// </summary>
        /// <param name="subKey">Drugi klucz</param>
        /// <param name="value">Wartość do ustawienia</param>
        protected void SetNumber(string mainKey, string subKey, double value)
        {
            ts.SetValue(mainKey, subKey, value);
        }

        /// <summary>
        /// Metoda zwraca obiekt reprezentujący miarę dostępnych w ts
        /// </summary>
        protected MeasureSpace Measure
        {
            // This always returns the first measure, even when more measures are loaded.
            get { return ts.Measures[0]; }
        }

        /// <summary>
        /// Obsługa matematyczna Round(liczba, dokładność)
        /// </summary>
        /// <param name="value">Liczba</param>
        /// <param name="round">Ilość miejsc po przecinku</param>
        /// <returns></returns>
        public static doubleType Round(doubleType value, int round)
        {
            // -1e+307 is the NULL sentinel and is passed through unchanged. Every helper below
            // follows the same rule.
            if (value.Value == doubleType.NULL_DOUBLE) return value;
            if (round == 0) value.Value = Math.Round(value.Value, 0, MidpointRounding.AwayFromZero);
            else
            {
                double d = value.Value;
                // Example: Round(2.345, 2) scales the value to 234.5, rounds away from zero to
                // 235, and divides back to 2.35. A negative round rounds to tens, hundreds and so
                // on.
                double scale = Math.Pow(10, (double)round);
                d *= scale;
                d = Math.Round(d, 0, MidpointRounding.AwayFromZero);
                // Scaling works in binary floating point, so a value such as 1.005 can be held as
                // 100.49999... after scaling and round down.
                value.Value = d / scale;
            }
            return value;
        }

        /// <summary>
        /// Obsługa matematyczna Round(liczba) - brak precyzji w zaokrąglaniu
        /// </summary>
        /// <param name="value">Liczba</param>
        /// <returns></returns>
        public static doubleType Round(doubleType value)
        {
            return Round(value, 0);
        }

        /// <summary>
        /// Obsługa matematyczna Floor(liczba, dokładność) - gubi liczby powyżej zaokrąglenia
        /// </summary>
        /// <param name="value">Liczba</param>
        /// <param name="round">Zaokrąglenie</param>
        /// <returns></returns>
        public static doubleType Floor(doubleType value, int round)
        {
            if (value.Value == doubleType.NULL_DOUBLE) return value;
            if (round == 0) value.Value = Math.Floor(value.Value);
            else
            {
                double d = value.Value;
                double scale = Math.Pow(10, (double)round);
                d *= scale;
                // Example: Floor(-1.25, 1) gives -12.5, then -13, then -1.3. Flooring always moves
                // toward negative infinity.
                d = Math.Floor(d);
                value.Value = d / scale;
            }
            return value;
        }

        /// <summary>
        /// Obsługa matematyczna Floor(liczba) - obcina po przecinku
        /// </summary>
        /// <param name="value">Liczba</param>
        /// <returns></returns>
        public static doubleType Floor(doubleType value)
        {
            return Floor(value, 0);
        }

        /// <summary>
        /// Obsługa matematyczna Ceiling(liczba, dokładność)
        /// </summary>
        /// <param name="value">Liczba</param>
        /// <param name="round">Ilość miejsc po przecinku</param>
        /// <returns></returns>
        public static doubleType Ceiling(doubleType value, int round)
        {
            if (value.Value == doubleType.NULL_DOUBLE) return value;
            if (round == 0) value.Value = Math.Ceiling(value.Value);
            else
            {
                double d = value.Value;
                double scale = Math.Pow(10, (double)round);
                d *= scale;
                // Example: Ceiling(1.21, 1) gives 12.1, then 13, then 1.3.
                d = Math.Ceiling(d);
                value.Value = d / scale;
            }
            return value;
        }

        /// <summary>
        /// Obsługa matematyczna Ceiling(liczba) - obcina po przecinku
        /// </summary>
        /// <param name="value">Liczba</param>
        /// <returns></returns>
        public static doubleType Ceiling(doubleType value)
        {
            return Ceiling(value, 0);
        }

        /// <summary>
        /// Obsługa matematyczna Abs
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Abs(doubleType a)
        {
            // A NULL input stays NULL instead of becoming +1e+307.
            if (a.Value != doubleType.NULL_DOUBLE && a.Value < 0.0) a.Value = -a.Value;
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Max
        /// </summary>
        /// <param name="a">Liczba 1</param>
        /// <param name="b">Liczba 2</param>
        /// <returns></returns>
        public static doubleType Max(doubleType a, doubleType b)
        {
            // With Max and Min, NULL on one side gives the other argument, so NULL is ignored. It
            // is not propagated.
            if (a.Value == doubleType.NULL_DOUBLE) return b;
            if (b.Value == doubleType.NULL_DOUBLE) return a;
            if (a.Value < b.Value) return b;
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Min
        /// </summary>
        /// <param name="a">Liczba 1</param>
        /// <param name="b">Liczba 2</param>
        /// <returns></returns>
        public static doubleType Min(doubleType a, doubleType b)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return b;
            if (b.Value == doubleType.NULL_DOUBLE) return a;
            if (a.Value < b.Value) return a;
            return b;
        }

        /// <summary>
        /// Obsługa matematyczna Pow
        /// </summary>
        /// <param name="a">Liczba 1</param>
        /// <param name="b">Liczba 2</param>
        /// <returns></returns>
        public static doubleType Pow(doubleType a, doubleType b)
        {
            // The other math helpers propagate NULL: if any argument is NULL, that NULL is the
            // result.
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            if (b.Value == doubleType.NULL_DOUBLE) return b;
            // Results such as NaN or infinity from invalid input, for example Sqrt(-1), are
            // returned as they are and are not mapped to NULL.
            a.Value = Math.Pow(a.Value, b.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Sqrt
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Sqrt(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Sqrt(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Exp
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Exp(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Exp(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Log - logarytm naturalny
        /// </summary>
        /// <param name="a">Liczba 1</param>
        /// <returns></returns>
        public static doubleType Log(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Log(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Log - logarytm o podstwie b
        /// </summary>
        /// <param name="a">Liczba 1</param>
        /// <param name="b">Liczba 2</param>
        /// <returns></returns>
        public static doubleType Log(doubleType a, doubleType b)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            if (b.Value == doubleType.NULL_DOUBLE) return b;
            a.Value = Math.Log(a.Value, b.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Log10 - logarytm o podstwie 10
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Log10(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Log10(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Truncate
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Truncate(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Truncate(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Sign
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Sign(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Sign(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Sin
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Sin(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Sin(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Cos
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Cos(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Cos(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Tan
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Tan(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Tan(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Sin hiperboliczny
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Sinh(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Sinh(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Cos hiperboliczny
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Cosh(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Cosh(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Tan hiperboliczny
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Tanh(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Tanh(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Arcus Sinus
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Asin(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Asin(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Arcus Cosinus
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Acos(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Acos(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Arcus Tangens
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType Atan(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value = Math.Atan(a.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna Arcus Tangens
        /// </summary>
        /// <param name="a">Sinus kąta</param>
        /// <param name="b">Cosinus kąta</param>
        /// <returns></returns>
        public static doubleType Atan(doubleType a, doubleType b)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            if (b.Value == doubleType.NULL_DOUBLE) return b;
            // Math.Atan2(y, x) takes y first, so a is the y coordinate and b is the x coordinate.
            a.Value = Math.Atan2(a.Value, b.Value);
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna zmiany radianów na stopnie
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType RadToDeg(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value *= 180 / (double)Math.PI;
            return a;
        }

        /// <summary>
        /// Obsługa matematyczna zmiany stopni na radiany
        /// </summary>
        /// <param name="a">Liczba</param>
        /// <returns></returns>
        public static doubleType DegToRad(doubleType a)
        {
            if (a.Value == doubleType.NULL_DOUBLE) return a;
            a.Value *= Math.PI / 180;
            return a;
        }

        //----------------------------------------------------------------

        /// <summary>
        /// Metoda konwertuje typ DateTime na number.
        /// </summary>
        /// <param name="dateTime">Data do konwersji.</param>
        /// <returns></returns>
        public static doubleType ConvertToDate(DateTime dateTime)
        {
            // The engine's day numbers are OLE Automation dates shifted by 2 days. Example:
            // 1900-01-01 has OA date 2, which becomes 0 here. ConvertToString adds the 2 back.
            return (doubleType)(dateTime.ToOADate() - 2);
        }


        /// <summary>
        /// Metoda konwertuje string na number używając DateTime.Parse.
        /// </summary>
        /// <param name="strDate">Data do konwersji.</param>
        /// <returns></returns>
        public static doubleType ConvertToDate(string strDate)
        {
            DateTime res;
            // An unparseable date gives the NULL sentinel. Parsing uses the invariant culture, so
            // the local date format is not accepted.
            return (doubleType)(DateTime.TryParse(strDate, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out res) ?
                res.ToOADate() - 2 : doubleType.NULL_DOUBLE);
        }

        /// <summary>
        /// Metoda konwertuje string na number używając DateTime.ParseExact.
        /// </summary>
        /// <param name="strDate">Data do konwersji.</param>
        /// <param name="strFormat">Format daty.</param>
        /// <returns></returns>
        public static doubleType ConvertToDate(string strDate, string strFormat)
        {
            DateTime res;
            return (doubleType)(DateTime.TryParseExact(strDate, strFormat, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out res) ?
                res.ToOADate() - 2 : doubleType.NULL_DOUBLE);
        }

        /// <summary>
        /// Metoda konwertuje tekst liczby na liczbę.
        /// </summary>
        /// <param name="strNumber">Tekst liczby</param>
        /// <returns></returns>
        public static doubleType ConvertToNumber(string strNumber)
        {
            doubleType result;
            // Parsing is invariant: '.' is the decimal point, and thousands separators are not
            // accepted by this overload.
            if (!double.TryParse(strNumber, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result.Value)) result.Value = doubleType.NULL_DOUBLE;
            return result;
        }

        /// <summary>
        /// Metoda konwertuje tekst liczby na liczbę.
        /// </summary>
        /// <param name="strNumber">Tekst liczby</param>
        /// <param name="decimalChar">Znak separatora dziesiętnego</param>
        /// <returns></returns>
        public static doubleType ConvertToNumber(string strNumber, string decimalChar)
        {
            // The invariant format is cloned because the shared InvariantInfo instance is
            // read-only and cannot be changed.
            NumberFormatInfo fi = NumberFormatInfo.InvariantInfo.Clone() as NumberFormatInfo;
            fi.NumberDecimalSeparator = decimalChar.ToString();
            doubleType result;
            if (!double.TryParse(strNumber, NumberStyles.Float, fi, out result.Value)) result.Value = doubleType.NULL_DOUBLE;
            return result;
        }

        /// <summary>
        /// Metoda konwertuje tekst liczby na liczbę.
        /// </summary>
        /// <param name="strNumber">Tekst liczby</param>
        /// <param name="decimalChar">Znak separatora dziesiętnego</param>
        /// <param name="groupingChar">Znak separatora grupowania</param>
        /// <returns></returns>
        public static doubleType ConvertToNumber(string strNumber, string decimalChar, string groupingChar)
        {
            NumberFormatInfo fi = NumberFormatInfo.InvariantInfo.Clone() as NumberFormatInfo;
            fi.NumberDecimalSeparator = decimalChar.ToString();
            fi.NumberGroupSeparator = groupingChar.ToString();
            doubleType result;
            // AllowThousands is added only here, so group separators are accepted only when a
            // grouping character is given.
            if (!double.TryParse(strNumber, NumberStyles.Float | NumberStyles.AllowThousands, fi, out result.Value)) result.Value = doubleType.NULL_DOUBLE;
            return result;
        }

        /// <summary>
        /// Metoda konwertuje liczbę na tekst.
        /// </summary>
        /// <param name="value">Wartość liczbowa do konwersji</param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static string ConvertToString(doubleType value, string format)
        {
            if (value.Value == doubleType.NULL_DOUBLE) return string.Empty;
            NumberFormatInfo fi = NumberFormatInfo.InvariantInfo;
            if (string.IsNullOrEmpty(format)) return value.Value.ToString(fi);
            // Any 'm' or 'M' in the format makes the value be treated as a date. The check runs
            // before number formatting, so a number format must not contain either letter.
            if (format.IndexOf('m') >= 0 || format.IndexOf('M') >= 0)
                return DateTime.FromOADate(value.Value + 2).ToString(format, fi);
            else
                return value.Value.ToString(format, fi);
        }

        /// <summary>
        /// Metoda konwertująca tekst na datę.
        /// </summary>
        /// <param name="strDate">Data jako tekst.</param>
        /// <returns></returns>
        public static doubleType GetDate(string strDate)
        {
            // Ten kod musi załatwić przypadki
            // select now() as Data
            // select now() as 'Data'
            // select now() as "Data"
            int ps = -1;
            // pe starts at the end of the string, so an unclosed quote takes everything after it.
            // Example: 'abc gives abc.
            int pe = strDate.Length;
            for (int p = 0; p < strDate.Length; p++)
            {
                // The closing quote may be of either kind and need not match the opening one.
                if (strDate[p] == '\'' || strDate[p] == '\"')
                {
                    ps = p;
                    break;
                }
            }
            if (ps >= 0)
            {
                for (int p = ps + 1; p < strDate.Length; p++)
                {
                    if (strDate[p] == '\'' || strDate[p] == '\"')
                    {
                        pe = p;
                        break;
                    }
                }
            }
            return ConvertToDate(ps < 0 ? strDate : strDate.Substring(ps + 1, pe - ps - 1));
        }

        /// <summary>
        /// Metoda zwracająca różnicę pomiędzy datami (koniec - początek).
        /// </summary>
        /// <param name="start">Data początku.</param>
        /// <param name="stop">Data końca.</param>
        /// <param name="type">Typ różnicy.</param>
        /// <returns></returns>
        public static double DateDiff(doubleType start, doubleType stop, char type)
        {
            // Zero, negative or NULL dates, and a start later than the stop, all give the NULL
            // sentinel -1e+307.
            if (start.Value <= 0 || stop.Value <= 0 || start.Value > stop.Value) return doubleType.NULL_DOUBLE;
            // The fractional part is cut off, so only whole days are compared.
            DatePoint dpStart = new DatePoint(Granularity.Daily, (int)(double)start);
            DatePoint dpStop = new DatePoint(Granularity.Daily, (int)(double)stop);
            return DatePoint.DateDiff(dpStart, dpStop, type);
        }

        /// <summary>
        /// Metoda umożliwia dopisanie do obiektu TS rowów. Lista nazw rowów zostanie rozszerzona tylko dla miary podanej w pierwszym 'spaceName'
        /// </summary>
        /// <param name="spaceName"></param>
        /// <param name="count">Ilość dopisanych do pamięci wierszy</param>
        /// <param name="clearData">Zasadnicze zastosowanie false. Jeżeli true to pierwotne dane dla wszystkich kolumn danej miary zostają usunięte w pamięci operacyjnej.</param>
        /// <returns>Zwraca nową ilość wierszy w miarze.</returns>
        public int AddRows(string spaceName, int count, bool clearData)
        {
            int q;
            // Szybkie wyszukanie kolumny nad którą się operuje
            for (q = 0; q < ts.LoadedMeasures; q++)
            {
                if (ts.Measures[q].Text == spaceName)
                {
                    // Reset runs before AddRows, so with clearData the new row count starts from
                    // the cleared state.
                    if (clearData) ts.Measures[q].Reset();
                    ts.Measures[q].AddRows(count);
                    return ts.Measures[q].LoadedRows;
                }
            }
            // -1 means that no measure has this name.
            return -1;
        }

        /// <summary>
        /// Metoda umożliwia dopisanie do obiektu TS rowów. Lista nazw rowów zostanie rozszerzona tylko dla miary podanej w pierwszym 'spaceName'
        /// </summary>
        /// <param name="spaceName"></param>
        /// <param name="count">Ilość dopisanych do pamięci wierszy</param>
        /// <param name="clearData">Zasadnicze zastosowanie false. Jeżeli true to pierwotne dane dla wszystkich kolumn danej miary zostają usunięte w pamięci operacyjnej.</param>
        /// <returns>Zwraca nową ilość wierszy w miarze.</returns>
        public int AddRows(ColumnSpace space, int count, bool clearData)
        {
            MeasureSpace sp = space as MeasureSpace;
            if (sp != null && clearData)
            {
                sp.Reset();
            }
            if (sp == null)
            {
                return -1;
            }
            // Any space that is not a MeasureSpace gives -1, and nothing is changed.
            return sp.AddRows(count);
        }

        /// <summary>
        /// Metoda umożliwia wyczyszczenie danej miary od danych oraz struktury.
        /// </summary>
        public void Reset()
        {
            // This clears every cached sort order. InitFind must re-sort each column the next time
            // it is searched.
            fastSearchMeasures.Clear();
            sortedTabs.Clear();
            quickColumnSearch = null;
            findIndexer = null;
            tabStr = null;
            tabDbl = null;
            tabDec = null;
            tabInt = null;
        }

        /// <summary>
        /// Wymazuje wszystko co dotyczy podanej miary
        /// </summary>
        /// <param name="measure"></param>
        public void Reset(MeasureSpace measure)
        {
            // Po wgraniu danych (w Engine) dla nowej miary trzeba wyczyścić informacje na temat tej przestrzeni
            if (fastSearchMeasures.Contains(measure.Name))
            {
                for (int i = 0; i < measure.LoadedColumns; i++)
                {
                    ColumnBase col = measure.Columns[i];
                    int hashCode = 0;
                    // Sort orders are cached under the hash code of the column's data array. That
                    // array must be the one InitFind was given, or this entry is never removed.
                    if (col.integerData != null) hashCode = col.integerData.GetHashCode();
                    else if (col.stringData != null) hashCode = col.stringData.GetHashCode();
                    else if (col.doubleData != null) hashCode = col.doubleData.GetHashCode();
                    else if (col.decimalData != null) hashCode = col.decimalData.GetHashCode();
                    sortedTabs.Remove(hashCode);
                }
            }
            // Clearing the find state makes FindNext fail until InitFind is called again.
            quickColumnSearch = null;
            findIndexer = null;
            tabStr = null;
            tabDbl = null;
            tabDec = null;
            tabInt = null;
        }

        /// <summary>
        /// Metoda szukająca kolejne wartości, po zainicjowaniu powyższych.
        /// </summary>
        /// <returns></returns>
        protected int FindNext()
        {
            // FindNext walks the sorted index from findPosition onward. It returns -1 at the end
            // of the index, and also at the first row that does not match, so the caller stops at
            // the first -1.
            if (findPosition >= findIndexer.Length) return -1;
            // Teraz wyszukujemy właściwą wartość
            int row = findIndexer[findPosition++];
            switch (findType)
            {
                // String
                case 0:
                    // Exact ordinal equality is used here, while InitFind orders and searches with
                    // the project's StringComparer. Both must agree on what counts as equal.
                    return tabStr[row] == valueStr ? row : -1;
                // Number
                case 1:
                    return tabDbl[row] == valueDbl ? row : -1;
                // DecimalString
                case 2:
                    return tabDec[row].Value == valueDec.Value ? row : -1;
                // StringInt32
                default:
                    // Type 3 looks up the caption through the integer code and compares that
                    // caption with the searched text.
                    return tabStr[tabInt[row]] == valueStr ? row : -1;
            }
        }

        /// <summary>
        /// Posortowane indeksy tablic, według kodu skrótu tablicy
        /// </summary>
        private Dictionary<int, int[]> sortedTabs = new Dictionary<int, int[]>();
        /// <summary>
        /// Names of measures that have a cached sort order, so Reset(measure) knows to drop them.
        /// </summary>
        private HashSet<string> fastSearchMeasures = new HashSet<string>();

        /// <summary>
        /// Metoda inicjalizująca metode szukającą.
        /// </summary>
        /// <param name="measure">Rozważana miara.</param>
        /// <param name="str">Szukana wartość przez metodę FindNext</param>
        /// <param name="tab">Tablica, w której szukamy.</param>
        protected void InitFind(MeasureSpace measure, string str, string[] tab)
        {
            InitFind(measure, tab, str);
        }

        /// <summary>
        /// Metoda inicjalizująca metode szukającą.
        /// </summary>
        /// <param name="measure">Rozważana miara.</param>
        /// <param name="str">Szukana wartość przez metodę FindNext</param>
        /// <param name="tab">Tablica, w której szukamy.</param>
        protected void InitFind(MeasureSpace measure, string[] tab, string str)
        {
            int[] tabSort;
            // Jeżeli już sortowaliśmy ten kod to nie ma potrzeby sortować go raz jeszcze.
            if (!sortedTabs.TryGetValue(tab.GetHashCode(), out tabSort))
            {
                // Ten obszar służy do sortowania tablicy
                tabSort = new int[tab.Length];
                // Only loaded rows get indexes. Slots past LoadedRows stay 0 and are never
                // reached, because the binary search stays below LoadedRows.
                for (int i = 0; i < measure.LoadedRows; i++) tabSort[i] = i;
                // Teraz szukam właściwej kolumny
                int csort = -1;
                for (int q = 0; q < measure.LoadedColumns; q++) if (measure.Columns[q].stringData == tab) { csort = q; break; }
                if (csort >= 0)
                {
                    // If the array is not one of this measure's columns, the index stays in row
                    // order, and the binary search below then assumes an order the data may not
                    // have.
                    measure.Sort(new int[] { csort }, 0, 0, measure.LoadedRows - 1, tabSort);
                }
                fastSearchMeasures.Add(measure.Name);
                // The cache key is the array's reference hash, so an array that is replaced or
                // refilled needs Reset to avoid a stale order.
                sortedTabs.Add(tab.GetHashCode(), tabSort);
            }
            findType = 0;
            findIndexer = tabSort;
            valueStr = str;
            tabStr = tab;
            int p = 0;
            int k = measure.LoadedRows - 1;
            int s = (p + k) >> 1;
            // This binary search finds the first position of the value among equal entries. On a
            // match, k shrinks to s until p == k.
            while (p <= k)
            {
                string val = tab[tabSort[s]];
                int compare = CyraVex.Types.Compare.StringComparer.Compare(str, val);
                if (compare < 0)
                {
                    k = s - 1;
                    s = (p + k) >> 1;
                }
                else if (compare > 0)
                {
                    p = s + 1;
                    s = (p + k) >> 1;
                }
                else
                {
                    // Trzeba sprawdzić, czy to jest właściwy punkt
                    k = s;
                    // When the search reaches p == k on equal values, s is the lowest sorted
                    // position that holds the value.
                    if (p == k)
                    {
                        findPosition = s;
                        return;
                    }
                    s = (p + k) >> 1;
                }
            }
            // If the value is not found, findPosition is 0, so FindNext checks the first sorted
            // row, which usually does not match and returns -1.
            findPosition = 0;
        }

        /// <summary>
        /// Metoda inicjalizująca metode szukającą.
        /// </summary>
        /// <param name="measure">Rozważana miara.</param>
        /// <param name="dbl">Szukana wartość przez metodę FindNext</param>
        /// <param name="tab">Tablica, w której szukamy.</param>
        protected void InitFind(MeasureSpace measure, doubleType dbl, doubleType[] tab)
        {
            InitFind(measure, tab, dbl);
        }

        /// <summary>
        /// Metoda inicjalizująca metode szukającą.
        /// </summary>
        /// <param name="measure">Rozważana miara.</param>
        /// <param name="dbl">Szukana wartość przez metodę FindNext</param>
        /// <param name="tab">Tablica, w której szukamy.</param>
        protected void InitFind(MeasureSpace measure, doubleType[] tab, doubleType dbl)
        {
            int[] tabSort;
            // Jeżeli już sortowaliśmy ten kod to nie ma potrzeby sortować go raz jeszcze.
            if (!sortedTabs.TryGetValue(tab.GetHashCode(), out tabSort))
            {
                // Ten obszar służy do sortowania tablicy
                tabSort = new int[tab.Length];
                for (int i = 0; i < measure.LoadedRows; i++) tabSort[i] = i;
                // Teraz szukam właściwej kolumny
                int csort = -1;
                for (int q = 0; q < measure.LoadedColumns; q++) if (measure.Columns[q].doubleData == tab) { csort = q; break; }
                if (csort >= 0)
                {
                    measure.Sort(new int[] { csort }, 0, 0, measure.LoadedRows - 1, tabSort);
                }
                fastSearchMeasures.Add(measure.Name);
                sortedTabs.Add(tab.GetHashCode(), tabSort);
            }
            findType = 1;
            findIndexer = tabSort;
            valueDbl = dbl;
            tabDbl = tab;
            int p = 0;
            int k = measure.LoadedRows - 1;
            int s = (p + k) >> 1;
            while (p <= k)
            {
                // The direction comes from the sign of the difference. A NULL sentinel on either
                // side still sorts by its -1e+307 value.
                doubleType val = dbl - tab[tabSort[s]];
                if (val.Value < 0)
                {
                    k = s - 1;
                    s = (p + k) >> 1;
                }
                else if (val.Value > 0)
                {
                    p = s + 1;
                    s = (p + k) >> 1;
                }
                else
                {
                    // Trzeba sprawdzić, czy to jest właściwy punkt
                    k = s;
                    if (p == k)
                    {
                        findPosition = s;
                        return;
                    }
                    s = (p + k) >> 1;
                }
            }
            findPosition = 0;
        }

        /// <summary>
        /// Metoda inicjalizująca metode szukającą.
        /// </summary>
        /// <param name="measure">Rozważana miara.</param>
        /// <param name="dec">Szukana wartość przez metodę FindNext</param>
        /// <param name="tab">Tablica, w której szukamy.</param>
        protected void InitFind(MeasureSpace measure, decimalType dec, decimalType[] tab)
        {
            InitFind(measure, tab, dec);
        }

        /// <summary>
        /// Metoda inicjalizująca metode szukającą.
        /// </summary>
        /// <param name="measure">Rozważana miara.</param>
        /// <param name="dec">Szukana wartość przez metodę FindNext</param>
        /// <param name="tab">Tablica, w której szukamy.</param>
        protected void InitFind(MeasureSpace measure, decimalType[] tab, decimalType dec)
        {
            int[] tabSort;
            // Jeżeli już sortowaliśmy ten kod to nie ma potrzeby sortować go raz jeszcze.
            if (!sortedTabs.TryGetValue(tab.GetHashCode(), out tabSort))
            {
                // Ten obszar służy do sortowania tablicy
                tabSort = new int[tab.Length];
                for (int i = 0; i < measure.LoadedRows; i++) tabSort[i] = i;
                // Teraz szukam właściwej kolumny
                int csort = -1;
                for (int q = 0; q < measure.LoadedColumns; q++) if (measure.Columns[q].decimalData == tab) { csort = q; break; }
                if (csort >= 0)
                {
                    measure.Sort(new int[] { csort }, 0, 0, measure.LoadedRows - 1, tabSort);
                }
                fastSearchMeasures.Add(measure.Name);
                sortedTabs.Add(tab.GetHashCode(), tabSort);
            }
            findType = 2;
            findIndexer = tabSort;
            valueDec = dec;
            tabDec = tab;
            int p = 0;
            int k = measure.LoadedRows - 1;
            int s = (p + k) >> 1;
            while (p <= k)
            {
                // Uses the same difference-sign comparison as the double variant, with decimalType
                // subtraction.
                decimalType val = dec - tab[tabSort[s]];
                if (val.Value < 0)
                {
                    k = s - 1;
                    s = (p + k) >> 1;
                }
                else if (val.Value > 0)
                {
                    p = s + 1;
                    s = (p + k) >> 1;
                }
                else
                {
                    // Trzeba sprawdzić, czy to jest właściwy punkt
                    k = s;
                    if (p == k)
                    {
                        findPosition = s;
                        return;
                    }
                    s = (p + k) >> 1;
                }
            }
            findPosition = 0;
        }

        /// <summary>
        /// Metoda inicjalizująca metode szukającą.
        /// </summary>
        /// <param name="measure">Rozważana miara.</param>
        /// <param name="str">Słownik str</param>
        /// <param name="tab">Tablica z indeksami interpretowanymi przez słownik.</param>
        protected void InitFind(MeasureSpace measure, string[] captions, int[] tab, string str)
        {
            int[] tabSort;
            // Jeżeli już sortowaliśmy ten kod to nie ma potrzeby sortować go raz jeszcze.
            if (!sortedTabs.TryGetValue(tab.GetHashCode(), out tabSort))
            {
                // Ten obszar służy do sortowania tablicy
                tabSort = new int[tab.Length];
                for (int i = 0; i < measure.LoadedRows; i++) tabSort[i] = i;
                // Teraz szukam właściwej kolumny
                int csort = -1;
                for (int q = 0; q < measure.LoadedColumns; q++) if (measure.Columns[q].integerData == tab) { csort = q; break; }
                if (csort >= 0)
                {
                    measure.Sort(new int[] { csort }, 0, 0, measure.LoadedRows - 1, tabSort);
                }
                fastSearchMeasures.Add(measure.Name);
                sortedTabs.Add(tab.GetHashCode(), tabSort);
            }
            findType = 3;
            findIndexer = tabSort;
            valueStr = str;
            tabStr = captions;
            tabInt = tab;
            int p = 0;
            int k = measure.LoadedRows - 1;
            int s = (p + k) >> 1;
            while (p <= k)
            {
                // The order comes from sorting the integer column. The search assumes that order
                // also matches caption order, which holds only when the codes follow the captions.
                string val = captions[tab[tabSort[s]]];
                int compare = CyraVex.Types.Compare.StringComparer.Compare(str, val);
                if (compare < 0)
                {
                    k = s - 1;
                    s = (p + k) >> 1;
                }
                else if (compare > 0)
                {
                    p = s + 1;
                    s = (p + k) >> 1;
                }
                else
                {
                    // Trzeba sprawdzić, czy to jest właściwy punkt
                    k = s;
                    if (p == k)
                    {
                        findPosition = s;
                        return;
                    }
                    s = (p + k) >> 1;
                }
            }
            findPosition = 0;
        }

        /// <summary>
        /// Metoda debugująca.
        /// </summary>
        /// <param name="line">Brak linii w Cloud'u</param>
        /// <param name="row">Numer wiersza</param>
        /// <param name="measure">Miara</param>
        protected void Debug(int line, int row, MeasureSpace measure)
        {
            // Only the bits selected by Mask are compared with DebugLine. With the default mask,
            // the lowest 11 bits and the top bit are ignored.
            if (DebugEvent != null && (line & Mask) == DebugLine) DebugEvent(line, row, measure, null, null);
        }

        /// <summary>
        /// Metoda debugująca.
        /// </summary>
        /// <param name="line">Informacja o aktualnej linii kodu Cloud.</param>
        /// <param name="variableName">Nazwa zmiennej.</param>
        /// <param name="value">Wartość zmiennej.</param>
        /// <param name="row">Numer wiersza.</param>
        /// <param name="measure">Miara.</param>
        protected void Debug(int line, string variableName, object value, int row, MeasureSpace measure)
        {
            if (DebugEvent != null && (line & Mask) == DebugLine) DebugEvent(line, row, measure, variableName, value);
        }

        /// <summary>
        /// Delegat piszący także dowolną wartość.
        /// </summary>
        public DebugDataSpaceDelegate DebugEvent = null;

        /// <summary>
        /// Informacja o aktualnie wyświetlanej linii.
        /// </summary>
        public int DebugLine = 0;
    }

    /// <summary>
    /// Klasa debugu.
    /// </summary>
    public class DebugMath
    {
        /// <summary>
        /// Czas wykonania.
        /// </summary>
        public int ElapsedMiliseconds { get; set; }
        /// <summary>
        /// Indeks kolumny w ColumnsTab.
        /// </summary>
        public int ColumnIndex { get; set; }

        internal DebugMath(int columnIndex)
        {
            this.ColumnIndex = columnIndex;
        }
    }
};

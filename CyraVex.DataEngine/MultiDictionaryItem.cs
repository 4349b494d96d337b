using System;

namespace CyraVex.DataEngine
{
    /// <summary>
    /// Pozycja do sortowania w słowniku
    /// </summary>
    public class MultiDictionaryItem : IComparable<MultiDictionaryItem>
    {
        /// <summary>
        /// Klucz
        /// </summary>
        public string Key;
        /// <summary>
        /// Wartość
        /// </summary>
        public double Value;
        /// <summary>
        /// Deskryptor
        /// </summary>
        public string Description;

        /// <summary>
        /// Konstruktor obiektu MultiDictionaryItem
        /// </summary>
        /// <param name="key">Klucz</param>
        /// <param name="description">Opis</param>
        public MultiDictionaryItem(string key, string description)
        {
            this.Key = key;
            this.Description = description;
        }

        /// <summary>
        /// Porównywanie tekstów w 
        /// </summary>
        /// <param name="other">Drugi obiekt</param>
        /// <returns></returns>
        public int CompareTo(MultiDictionaryItem other)
        {
            // The same instance compares as equal without changing anything.
            if (this == other) return 0;
            // A non-null Key selects comparison by Description. Description must then be non-null
            // on both items.
            if (Key != null)
            {
                int result = Description.CompareTo(other.Description);
                if (result == 0)
                {
                    // Nie wszystkie implementacje string.Compare przyjmują porównanie o równości napisów
                    // dlatego wine .Net
                    Description = Description + " (" + Key + ")";
                    other.Description = other.Description + " (" + other.Key + ")";
                    result = Description.CompareTo(other.Description);
                }
                return result;
            }
            // Items with a null Key are ordered by Value only.
            double diff = Value - other.Value;
            if (diff > 0) return 1;
            if (diff < 0) return -1;
            return 0;
        }

        /// <summary>
        /// Zamiana na tekst
        /// </summary>
        /// <returns>Opis pozycji</returns>
        public override string ToString()
        {
            return Description.ToString();
        }
    }
}

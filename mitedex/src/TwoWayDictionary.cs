/*
 * Keeps a one-to-one mapping in two mirrored dictionaries, so a key finds its value and a value
 * finds its key directly. Add and Clear always change both together.
 */
using System.Collections.Generic;

namespace mitedex
{
    public class TwoWayDictionary<TKey, TValue>
    {
        public Dictionary<TKey, TValue>.KeyCollection Keys
        {
            get
            {
                return KeyDictionary.Keys;
            }
        }

        public Dictionary<TKey, TValue>.ValueCollection Values
        {
            get
            {
                return KeyDictionary.Values;
            }
        }
        public void Add(TKey Key, TValue Value)
        {
            KeyDictionary.Add(Key, Value);
            // Values must be unique as well as keys, since each value becomes a key of
            // ValueDictionary and a repeated value makes this Add throw.
            ValueDictionary.Add(Value, Key);
        }

        public void Clear()
        {
            KeyDictionary.Clear();
            ValueDictionary.Clear();
        }

        public TValue this[TKey Key]
        {
            get
            {
                return KeyDictionary[Key];
            }
        }

        /// <summary>
        /// If TKey and TValue are the same type, both indexers take the same parameter type, so a
        /// call to them is ambiguous.
        /// </summary>
        public TKey this[TValue Value]
        {
            get
            {
                return ValueDictionary[Value];
            }
        }

        private Dictionary<TKey, TValue> KeyDictionary = new Dictionary<TKey, TValue>();
        private Dictionary<TValue, TKey> ValueDictionary = new Dictionary<TValue, TKey>();
    }
}

/*
 * Holds one table's records in insertion order in a list, with two maps linking each record id to
 * its list index and each index back to its id. Add appends and rejects an id already present.
 * Remove shifts the indices of later records down by one, so the list and both maps stay aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace StaticData
{
    public class StaticDataStorage
    {
        public StaticDataStorage()
        {
            ListData = new List<object>();
            DictId2Idx = new Dictionary<int, int>();
            DictIdx2Id = new Dictionary<int, int>();
        }

        public Type DataType { get; set; }
        private List<object> ListData { get; set; }

        private Dictionary<int, int> DictId2Idx { get; set; }
        private Dictionary<int, int> DictIdx2Id { get; set; }

        public int GetCount()
        {
            return ListData.Count;
        }

        public List<int> GetIds()
        {
            return DictId2Idx.Keys.ToList();
        }

        public IEnumerable<object> GetDataEnumerator()
        {
            foreach (var value in ListData)
            {
                yield return value;
            }
        }

        public IEnumerable<KeyValuePair<int, object>> GetPairEnumerator()
        {
            foreach (var id2idx in DictId2Idx)
            {
                var pair = new KeyValuePair<int, object>(id2idx.Key, ListData[id2idx.Value]);

                yield return pair;
            }
        }

        /// <summary>
        /// Returns false and keeps the existing record when the id is already stored.
        /// </summary>
        public bool Add(int id, object value)
        {
            if (!DictId2Idx.ContainsKey(id))
            {
                ListData.Add(value);
                int index = ListData.Count - 1;
                DictId2Idx.Add(id, index);
                DictIdx2Id.Add(index, id);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the other storage's records in the order of its id map; ids already here keep
        /// their current record.
        /// </summary>
        public void Add(StaticDataStorage other)
        {
            foreach (var pair in other.DictId2Idx)
            {
                object obj = other.GetDataById(pair.Key);
                if (obj != null)
                {
                    Add(pair.Key, obj);
                }
            }
        }

        /// <summary>
        /// Example: ids 10, 20 and 30 sit at indices 0, 1 and 2; Remove(20) moves 30 to index 1 in
        /// both maps, drops id 20 and index key 2, then removes list slot 1. An unknown id changes
        /// nothing.
        /// </summary>
        public void Remove(int id)
        {
            int idx = 0;
            if(true == DictId2Idx.TryGetValue(id, out idx))
            {
                if (idx + 1 < ListData.Count)
                {
                    for (int i = idx + 1; i < ListData.Count; i++)
                    {
                        int curId = 0;
                        if (DictIdx2Id.TryGetValue(i, out curId))
                        {
                            DictId2Idx[curId] = DictId2Idx[curId] - 1;
                            DictIdx2Id[i - 1] = curId;
                        }
                    }
                    DictId2Idx.Remove(id);
                    // Count is still the old size here, so Count - 1 is the last index, whose id
                    // was already copied one slot down.
                    DictIdx2Id.Remove(DictIdx2Id.Count - 1);
                }
                else
                {
                    DictIdx2Id.Remove(idx);
                    DictId2Idx.Remove(id);
                }
                ListData.RemoveAt(idx);
            }
        }

        public object GetDataByIndex(int idx)
        {
            if (idx >= 0 && idx < ListData.Count)
            {
                return ListData[idx];
            }
            return null;
        }

        public object GetDataById(int id)
        {
            int idx = 0;
            if(false == DictId2Idx.TryGetValue(id, out idx))
            {
                return null;
            }
            
            return GetDataByIndex(idx);
        }

        /// <summary>
        /// Both index lookups return 0 when the key is absent, the same value as a real index or id
        /// of 0.
        /// </summary>
        public int GetIdByIndex(int idx)
        {
            int id = 0;
            DictIdx2Id.TryGetValue(idx, out id);
            return id;
        }

        public int GetIndexById(int id)
        {
            int idx = 0;
            DictId2Idx.TryGetValue(id, out idx);
            return idx;
        }

        public int GetDataCount()
        {
            return ListData.Count;
        }
    }
}

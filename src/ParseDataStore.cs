/*
 * Collects device data by DeviceDataKey, with the last value stored for a key winning.
 * GetStoredData builds a new string-keyed copy on every read, using each enum value's name, so
 * changing that copy leaves the store as it was.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParseDataStore
{
    Dictionary<DeviceDataKey, object> _data = new Dictionary<DeviceDataKey, object>();
    public void StoreData<T>(DeviceDataKey key, T val)
    {
        if (!_data.ContainsKey(key))
        {
            _data.Add(key, val);
        }
        else
        {
            _data[key] = val;
        }
    }

    public Dictionary<string, object> GetStoredData
    {
        get
        {
            Dictionary<string, object> tempDict = new Dictionary<string, object>();
            foreach (KeyValuePair<DeviceDataKey, object> kvp in _data)
            {
                tempDict.Add(kvp.Key.ToString(), kvp.Value);
            }
            return tempDict;
        }
    }
}

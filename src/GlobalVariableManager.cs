/*
 * A string-keyed store of objects shared across the game. Set adds or overwrites a value and
 * returns it; Get casts the stored value back, or gives default(T) when the key is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalVariableManager : Singleton<GlobalVariableManager>
{
    Dictionary<string, object> variables = new Dictionary<string,object>();

    public T Set<T>(string key, T value)
    {
        if (variables.ContainsKey(key))
        {
            variables[key] = value;
        }
        else
        {
            variables.Add(key, value);
        }

        return value;
    }

    public T Get<T>(string key)
    {
        if (variables.ContainsKey(key))
        {
            // The cast throws InvalidCastException if the stored value is not a T.
            return (T)variables[key];
        }
        else
        {
            return default(T);
        }
    }
}

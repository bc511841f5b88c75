using System;
using System.Collections.Generic;

namespace ValdaLor
{
    /// <summary>
    /// Used to store all global variables used within the entire game. 
    /// </summary>
    public static class GlobalVariablePool
    {
        static Dictionary<string, object> globalVarPool = new Dictionary<string, object>();

        /// <summary>
        /// Adds a new entry to the pool.
        /// </summary>
        /// <param name="name">Name of the new entry</param>
        /// <param name="value">Value of the new entry</param>
        public static void Add<T>(string name, object value)
        {
            globalVarPool.Add(name, (T)value);
        }

        /// <summary>
        /// Get the value of a global variable by its name. 
        /// </summary>
        /// <param name="name">The name of the variable which you wish to fetch</param>
        /// <returns>The value of the entry</returns>
        public static object GetValue(string name)
        {
            return globalVarPool[name];
        }

        /// <summary>
        /// Sets a new value for a specified entry name. The name MUST EXIST in order to be used. 
        /// </summary>
        /// <param name="name">The name of the entry</param>
        /// <param name="value">The new value of the variable</param>
        public static void SetValue(string name, object value)
        {
            if (globalVarPool.ContainsKey(name))
            {
                globalVarPool[name] = value;
            }
            else throw new System.ArgumentNullException("name", "Value should be added to the global variable pool before using it");
        }

        /// <summary>
        /// Returns a bool value that determines if a global variable entry exists. 
        /// </summary>
        /// <param name="key">The name of the variable to find</param>
        public static bool KeyExists(string key)
        {
            return globalVarPool.ContainsKey(key);
        }
    }
}

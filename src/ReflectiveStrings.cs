/*
 * Puts live values into strings: GetValue replaces each occurrence of every registered key with
 * the result of that key's callback, and Add replaces any callback already stored under the same
 * name.
 */
using System;
using System.Collections.Generic;

public static class ReflectiveStrings {
    public delegate string HasValue();

    static private Dictionary<string, HasValue> strings = new Dictionary<string, HasValue>();

    static public void Add(string name, HasValue target) {
        strings[name] = target;
    }

    /// <summary>
    /// With "{score}" registered to return "42", "Score {score}" becomes "Score 42"; every callback
    /// runs on each call, even when its key is absent.
    /// </summary>
    public static string GetValue(string name) {

        foreach (string key in strings.Keys) {
            name = name.Replace(key, strings[key]());

        }


        return name;
    }
}

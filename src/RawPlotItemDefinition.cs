/*
 * Adds a name, read from the "name" JSON key after the base fields, which tracking entries are
 * looked up by.
 */
using UnityEngine;

[System.Serializable]
public class RawplotItemDefinition : RawplotItem {

    public string name = string.Empty;
    public override void PopulateFromJSON(JSONWrapper json) {
        base.PopulateFromJSON(json);
        json.Get("name", ref name);
   }
}

/*
 * Looks in the settings' "tracking" list for the first entry with the given name, copies it into
 * definition and returns true; when the list can't be read or no entry matches, definition is left
 * as passed and false is returned.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameSettingsDefinitionTrackingExtension {

    public static bool GetRawplotItem(this GameSettingsDefinition settings, ref RawplotItem definition, string name) {
        List<RawplotItemDefinition> list = new List<RawplotItemDefinition>();
        if (!settings.data.Get("tracking", ref list))
            return false;


        foreach (RawplotItemDefinition item in list) {
            if (item.name == name) {
                definition = item;
                return true;
            }
        }

        return false;
    }
}

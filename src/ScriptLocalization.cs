/*
 * Returns every term unchanged, so each lookup yields its own key.
 */
using UnityEngine;
public static class ScriptLocalization {
    public static string Get(string Term)
    {
        return Term;
    }
}

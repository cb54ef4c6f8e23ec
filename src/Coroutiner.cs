/*
 * Runs a coroutine on a fresh Coroutiner GameObject, so code outside any MonoBehaviour can start
 * one. The host object removes itself when the coroutine finishes.
 */
using System.Collections;
using UnityEngine;

public class Coroutiner
{
    public static CoroutinerInstance StartCoroutine(IEnumerator iterationResult)
    {
        GameObject CoroutinerGameObject = new GameObject("Coroutiner");
        CoroutinerInstance CoroutinerInstance = CoroutinerGameObject.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
        CoroutinerInstance.ProcessWork(iterationResult);
        return CoroutinerInstance;
    }
}

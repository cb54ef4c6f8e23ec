/*
 * Hosts one coroutine and destroys its own GameObject once the wrapped iterator has run to
 * completion.
 */
using System.Collections;
using UnityEngine;

public class CoroutinerInstance : MonoBehaviour {
    public Coroutine ProcessWork(IEnumerator iterationResult)
    {
        return StartCoroutine(DestroyWhenComplete(iterationResult));
    } 

    public IEnumerator DestroyWhenComplete(IEnumerator iterationResult)
    {
        yield return StartCoroutine(iterationResult);
        Destroy(this.gameObject);
    }
}

using UnityEngine;
using System.Collections;

/// <summary>
/// MonoBehaviour with the lookups and coroutines the game's components share.
/// </summary>
public class BaseComponent : MonoBehaviour {
    public GameObject GetGameObjectInChildren(string name) {
        return transform.Find(name).gameObject;
    }

    /// <summary>
    /// Runs the routine as a coroutine until it yields a T, which becomes Value.
    /// </summary>
    public Coroutine<T> StartCoroutine<T>(IEnumerator routine) {
        var result = new Coroutine<T>();
        result.coroutine = StartCoroutine(result.Run(routine));
        return result;
    }
}

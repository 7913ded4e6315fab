using UnityEngine;
using System.Collections;

/// <summary>
/// A coroutine with a result: yield coroutine, then read Value.
/// </summary>
public class Coroutine<T> {
    public Coroutine coroutine;
    public T Value;

    internal IEnumerator Run(IEnumerator routine) {
        while (routine.MoveNext()) {
            if (routine.Current is T) {
                Value = (T)routine.Current;
                yield break;
            }
            // Waits are handed on to the engine.
            yield return routine.Current;
        }
    }
}

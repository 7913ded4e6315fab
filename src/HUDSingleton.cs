/*
 * Holds one scene-wide registry that maps a HUD element's name to its left and right copies. Awake
 * stores the static instance and throws if a second one wakes. Register adds a pair;
 * Dictionary.Add throws if the name is already used. GetComponents is a coroutine that waits until
 * the pair appears, then yields the requested component from both copies.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUDSingleton : BaseComponent
{
    // Private
    private static HUDSingleton instance;
    private Dictionary<string, GameObject[]> uiGameObjectDict = new Dictionary<string, GameObject[]>();

    // Public
    public static HUDSingleton Instance
    {
        get
        {
            return instance;
        }
    }
    
    void Awake()
    {
        if (instance != null)
        {
            throw new TypeInitializationException("HUDSingleton", new Exception("A Singleton cannot have more than one instance!"));
        }

        instance = this;
    }

    public void Register(string name, GameObject left, GameObject right)
    {
        GameObject[] objects = new GameObject [] {left, right};

        uiGameObjectDict.Add(name, objects);
    }

    private IEnumerator getUIObjects(string key)
    {
        GameObject[] objects;
        // If the name is not registered yet, the lookup is retried every 0.1 seconds, up to 30
        // times (about 3 seconds), before an error is logged.
        if (!uiGameObjectDict.TryGetValue(key, out objects))
        {
            // Hacky time-out for unreliable Awake/Start call order
            for (int i = 0; i < 30; i++)
            {
                yield return new WaitForSeconds(.1f);

                if (uiGameObjectDict.TryGetValue(key, out objects))
                {
                    yield return objects;
                    yield break;
                }
            }
        }
        else
        {
            yield return objects;
            yield break;
        }

        Debug.Log("ERROR: getUIObjects did not find -> " + key);
    }


    public IEnumerator GetComponents<T>(string key) where T : Component
    {
        var routine = StartCoroutine<GameObject[]>(getUIObjects(key));
        
        yield return routine.coroutine;

        // The last value yielded is a two-element array, with the left copy's component first and
        // the right copy's second.
        yield return new[] {routine.Value[0].GetComponent<T>(), routine.Value[1].GetComponent<T>()};
    }

    
}

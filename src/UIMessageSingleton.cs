using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows messages on both copies of the HUD element "Message".
/// </summary>
public class UIMessageSingleton : BaseComponent
{
    public static UIMessageSingleton Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void Round(int round, float seconds)
    {
        StartCoroutine(show("Round " + round, seconds));
    }

    // Shows the message for the given seconds, then clears it.
    private IEnumerator show(string message, float seconds)
    {
        var routine = StartCoroutine<Text[]>(HUDSingleton.Instance.GetComponents<Text>("Message"));
        yield return routine.coroutine;

        foreach (var text in routine.Value) text.text = message;
        yield return new WaitForSeconds(seconds);
        foreach (var text in routine.Value) text.text = "";
    }
}

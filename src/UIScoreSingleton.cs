/*
 * Keeps the score and, on every set, starts a coroutine that waits for the HUD's Score texts and
 * then writes the new value into each of them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows the score on both copies of the HUD element "Score".
/// </summary>
public class UIScoreSingleton : BaseComponent
{
    private int score;

    /// <summary>
    /// Set in Awake, so it stays null until this component's Awake has run.
    /// </summary>
    public static UIScoreSingleton Instance { get; private set; }

    public int Score
    {
        get { return score; }
        set
        {
            score = value;
            StartCoroutine(show(value));
        }
    }

    void Awake()
    {
        Instance = this;
    }

    private IEnumerator show(int value)
    {
        var routine = StartCoroutine<Text[]>(HUDSingleton.Instance.GetComponents<Text>("Score"));
        yield return routine.coroutine;

        foreach (var text in routine.Value) text.text = value.ToString();
    }
}

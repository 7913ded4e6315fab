/*
 * Holds an enemy's health; it counts as dead at zero or below.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour {
    public float startingHealth = 100;
    public float currentHealth = 100;

    public bool IsDead {
        get { return currentHealth <= 0f; }
    }
}

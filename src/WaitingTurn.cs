/*
 * Animates a waiting message by adding one dot per second up to three, then starting over.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class WaitingTurn : MonoBehaviour
{
    TextMeshProUGUI text;

    // OnEnable is called each time the object is activated
    void OnEnable()
    {
        text = GetComponent<TextMeshProUGUI>();
        // Each activation starts a fresh loop, and deactivating the object stops running
        // coroutines.
        StartCoroutine(waitingAnim());
    }

    IEnumerator waitingAnim()
    {
        
        text.SetText("Waiting For Your Turn");
        yield return new WaitForSeconds(1);

        text.SetText("Waiting For Your Turn .");
        yield return new WaitForSeconds(1);
        
        text.SetText("Waiting For Your Turn . .");
        yield return new WaitForSeconds(1);

        text.SetText("Waiting For Your Turn . . .");
        yield return new WaitForSeconds(1);

        // Restarts as a new coroutine rather than looping, so the cycle repeats every four
        // seconds.
        StartCoroutine(waitingAnim());
    }
}

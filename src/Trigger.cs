/*
 * Sends its command string and sound to a Translator when clicked.
 */
using UnityEngine;

public class Trigger : MonoBehaviour {
    public string type;
    public Translator target;
    public AudioClip a_snd;

    void OnMouseDown() {
        target.ActionStart(type, a_snd);
    }
}

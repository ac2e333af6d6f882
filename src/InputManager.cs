/*
 * Stores itself as the static instance on Awake and does nothing else.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
    private static InputManager instance = null;

    void Awake() {
        instance = this;
    }

    void Start() {

    }
}

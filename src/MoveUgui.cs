/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class MoveUgui : MonoBehaviour {

    void Start() {
    }

    void Update() {

    }
}

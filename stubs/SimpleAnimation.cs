// Stand-in for the SimpleAnimation component: there is no animation system here, so it only keeps the
// state's speed.
using UnityEngine;

public class SimpleAnimation : MonoBehaviour
{
    public class State
    {
        public float speed = 1;
    }

    readonly State state = new State();

    public State GetState(string stateName) { return state; }
    public void Rewind() { }
    public void Stop() { }
    public void Play(string stateName) { }
}

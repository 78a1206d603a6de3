/*
 * Exposes one float as a field, a property and a method.
 */
using UnityEngine;

public class Test2 : MonoBehaviour {
    public float someFloat = 2f;

    public float SomeFloat { get { return someFloat; } }

    public float GetSomeFloat() {
        return someFloat;
    }
}

/*
 * Times 10,000,001 alternating +1/−1 vector steps in four ways. Tests 1 and 3 write through
 * Transform.position and Rigidbody.velocity on every step. Tests 2 and 4 add into a local copy and
 * assign it once.
 */
using UnityEngine;
using System.Diagnostics;
using Debug=UnityEngine.Debug;

public class TransformTest : MonoBehaviour {
    /// <summary>
    /// An odd count gives one more +1 step than −1 steps, so each test leaves position or velocity
    /// moved by Vector3.one.
    /// </summary>
    private const long iterations = 10000001;

    public Transform tf;
    public Rigidbody rb;

    private void DoTest() {
        Stopwatch s = new Stopwatch();
        s.Start();

        for(int i = 0; i < iterations; i++)
            tf.position += (i % 2 == 0) ? Vector3.one : -Vector3.one;

        s.Stop();
        Debug.Log("Test 1: " + s.ElapsedMilliseconds);
        s.Reset();
        Vector3 nPos = tf.position;
        s.Start();

        for(int i = 0; i < iterations; i++)
            nPos += (i % 2 == 0) ? Vector3.one : -Vector3.one;

        // This single write falls inside the timed section, so Test 2 includes it.
        tf.position = nPos;
        s.Stop();
        Debug.Log("Test 2: " + s.ElapsedMilliseconds);
        s.Reset();

        s.Start();

        for(int i = 0; i < iterations; i++)
            rb.velocity += (i % 2 == 0) ? Vector3.one : -Vector3.one;

        s.Stop();
        Debug.Log("Test 3: " + s.ElapsedMilliseconds);
        s.Reset();
        Vector3 nVelo = rb.velocity;
        s.Start();

        for(int i = 0; i < iterations; i++)
            nVelo += (i % 2 == 0) ? Vector3.one : -Vector3.one;

        // As in Test 2, the final assignment is counted in Test 4's time.
        rb.velocity = nVelo;
        s.Stop();
        Debug.Log("Test 4: " + s.ElapsedMilliseconds);
        s.Reset();
    }

    private void OnGUI() {
        if(GUI.Button(new Rect(0, 0, 100, 100), "Test"))
            DoTest();
    }
}

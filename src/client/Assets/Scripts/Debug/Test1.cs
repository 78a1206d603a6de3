/*
 * Micro-benchmark behind two buttons. DoTest1 times 10 million reads of the same value through a
 * public field, a property and a method on a Test2 component. DoTest2 times reading a
 * 10-million-element array and List with an indexed loop, an indexed loop with a cached bound, and
 * foreach. Each timing is logged in milliseconds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using Debug=UnityEngine.Debug;

public class Test1 : MonoBehaviour {
    private const long iterations = 10000000;
    private const int testItemCount = 10000000;

    /// <summary>
    /// Must be assigned before pressing Test, because DoTest1 reads it on every iteration.
    /// </summary>
    public Test2 test2;

    private void DoTest1() {
        float f = 0;
        Stopwatch s = new Stopwatch();
        s.Start();

        for(long i = 0; i < iterations; i++)
            f = test2.someFloat;

        s.Stop();
        Debug.Log("Test1-1: " + s.ElapsedMilliseconds);
        // Reset before Start, so each logged value covers only the loop that follows.
        s.Reset();
        s.Start();

        for(long i = 0; i < iterations; i++)
            f = test2.SomeFloat;

        s.Stop();
        Debug.Log("Test1-2: " + s.ElapsedMilliseconds);
        s.Reset();
        s.Start();

        for(long i = 0; i < iterations; i++)
            f = test2.GetSomeFloat();

        s.Stop();
        Debug.Log("Test1-3: " + s.ElapsedMilliseconds);
        Debug.Log(f);
    }

    private void DoTest2() {
        float f = 0;
        float[] arr = new float[testItemCount];
        // The array and list are filled before the stopwatch starts, so filling is not included in
        // any timing.
        for(int i = 0; i < arr.Length; i++) arr[i] = i;
        List<float> list = new List<float>(testItemCount);
        for(int i = 0; i < testItemCount; i++) list.Add(i);
        Stopwatch s = new Stopwatch();
        s.Start();

        for(int i = 0; i < arr.Length; i++)
            f = arr[i];

        s.Stop();
        Debug.Log("Test2-array-1: " + s.ElapsedMilliseconds);
        s.Reset();
        s.Start();

        for(int i = 0, j = arr.Length; i < j; i++)
            f = arr[i];

        s.Stop();
        Debug.Log("Test2-array-2: " + s.ElapsedMilliseconds);
        s.Reset();
        s.Start();

        foreach(float flt in arr)
            f = flt;

        s.Stop();
        Debug.Log("Test2-array-3: " + s.ElapsedMilliseconds);
        s.Reset();
        s.Start();

        for(int i = 0; i < list.Count; i++)
            f = list[i];

        s.Stop();
        Debug.Log("Test2-list-1: " + s.ElapsedMilliseconds);
        s.Reset();
        s.Start();

        for(int i = 0, j = list.Count; i < j; i++)
            f = list[i];

        s.Stop();
        Debug.Log("Test2-list-2: " + s.ElapsedMilliseconds);
        s.Reset();
        s.Start();

        foreach(float flt in list)
            f = flt;

        s.Stop();
        Debug.Log("Test2-list-3: " + s.ElapsedMilliseconds);
        // After the last loop, f holds the final list element, 9999999.
        Debug.Log(f);
    }

    private void OnGUI() {
        if(GUI.Button(new Rect(0, 0, 100, 100), "Test"))
            DoTest1();

        if(GUI.Button(new Rect(100, 0, 100, 100), "Test2"))
            DoTest2();
    }
}

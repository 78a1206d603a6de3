/*
 * Each frame, casts a grid of forward rays from around this object's position. There are 101 rows
 * spaced 0.05 units apart, spanning 2.5 units above and below, and 3 columns spanning 0.05 units
 * to each side, so 303 rays of up to 5 units are cast per frame.
 */
using UnityEngine;

public class DebugRaycaster : MonoBehaviour {
    private Transform tf;

    private float distance = 5f;
    private float factor = 0.05f;

    private void Start() {
        tf = transform;
    }

    void Update() {
        for (int y=-50;y<=50;y++){
            for (int x=-1;x<=1;x++){
                CastFrom (tf.position - tf.up*y*factor - tf.right*x*factor);
            }
        }
    }

    private void CastFrom(Vector3 position) {
        RaycastHit hit;
        Ray t1Ray = new Ray(position, tf.forward);
        
        if (Physics.Raycast(t1Ray, out hit, distance)) {
        }
    }
}

using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
public class SceneViewCameraFollower : MonoBehaviour {

    public void SetTarget(Transform newTarget) {
#if UNITY_EDITOR
        Transform t = transform;
        t.position = newTarget.position;
        t.eulerAngles = new Vector3(0, newTarget.eulerAngles.y, 0);
        RaycastHit hit;

        if(Physics.Raycast(t.position, Vector3.down, out hit, 2f, 1<<9)) {
            t.position = hit.point;
        }

        SceneView.RepaintAll();
#endif
    }
}

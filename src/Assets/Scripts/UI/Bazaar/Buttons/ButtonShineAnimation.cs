/*
 * Plays a one-off shine sweep on a sprite. It swaps in a temporary copy of the shine material,
 * drives its _Progress value over half a second, then puts back the sprite's earlier material.
 * Shine starts or restarts a run and enables the component. Update animates it and calls Finished
 * one frame after the end, which disables the component and destroys the copy.
 */
using UnityEngine;

public class ButtonShineAnimation : MonoBehaviour
{
    Shader shaderBefore;

    float currentTime;
    float animTime = 0.5f;

    Material mat;
    Material matBefore;

    bool endNextFrame;

    public SpriteRenderer display = null;

    public void Shine()
    {
        if (!gameObject.activeInHierarchy) return;

        // When a run is already going, its copy is discarded and matBefore keeps the material
        // saved at the first start. A restart therefore never records the shine copy as the
        // material to restore.
        if (enabled) Destroy(mat);
        else matBefore = display.sharedMaterial;
        
		mat = new Material(ProjectMaterials.spriteShine);

		display.material = mat;

        mat.SetFloat("_Progress", 1.4f);

        currentTime = 0;
        endNextFrame = false;
        enabled = true;        
    }

    void Update()
    {
        if(!endNextFrame)
        {
            currentTime += Time.deltaTime;
            if(currentTime > animTime)
            {
                // Clamping the time makes the last animated frame write exactly -0.4; Finished
                // then runs on the following frame.
                endNextFrame = true;
                currentTime = animTime;
            }
            // Goes linearly from 1.4 at the start to -0.4 at the end. For example, at 0.25 s it is
            // 1.8 - 0.9 - 0.4 = 0.5.
            mat.SetFloat("_Progress", 1.8f  - (currentTime / animTime) * 1.8f - 0.4f);
        }
        else
        {
            Finished();
        }
    }

    void Finished()
    {
        enabled = false;
		display.material = matBefore;
		Destroy(mat);
    }
}

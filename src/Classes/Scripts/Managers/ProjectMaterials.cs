/*
 * Holds one shared material made from the Sprites/Shine shader when the class is first used.
 */
using UnityEngine;

public static class ProjectMaterials
{
    public static Material spriteShine = new Material(Shader.Find("Sprites/Shine"));
}

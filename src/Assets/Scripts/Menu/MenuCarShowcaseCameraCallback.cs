/*
 * Provides an AnimationFinished method whose body is empty, so calling it has no effect.
 */
using UnityEngine;

public class MenuCarShowcaseCameraCallback : MonoBehaviour
{
	private void AnimationFinished()
	{
	}
}

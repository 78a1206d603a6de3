/*
 * One showcase car model that can be shown, hidden and tinted. SetColor writes to the listed
 * materials themselves, so each renderer using them takes the colour.
 */
using UnityEngine;

public class MenuCar : MonoBehaviour
{
	public CarModel model;
	
	public Material[] materialsWithColor;
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void SetColor(Color color)
	{
		foreach(Material foreMat in materialsWithColor)
		{
			foreMat.color = color;
		}
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}

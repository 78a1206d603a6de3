/*
 * A garage list entry for one car. Create spawns it from a prefab, and Load binds the car data and
 * scroll list and sets the picture. Refresh writes the name and ownership status, and a click
 * opens that car's details.
 */
using UnityEngine;

public class GarageCarDisplay : ScrollListItem
{
	private const string prefabName = "Prefabs/GarageCarDisplay";
	
	private CarData data;
	
	public SpriteRenderer picRenderer;
	public TextMesh carNameDisplay;
	public TextMesh statusDisplay;
	
	public static GarageCarDisplay Create()
	{
		return CreationHelper.Spawn<GarageCarDisplay>(prefabName);
	}
	
	public void Load(CarData carData, HorizontalScrollList scrollList)
	{
		this.data = carData;
		
		InitButtons(scrollList);
		
		picRenderer.sprite = SpriteManager.Instance.GetCarSprite(data.model);
		
		Refresh();
	}
	
	public void Refresh()
	{
		carNameDisplay.text = data.displayName;
		
		// Ownership is checked first, so a car that is owned and also unlocked shows Owned.
		if(data.IsOwned)
			statusDisplay.text = "Owned";
		else if(data.IsUnlocked)
			statusDisplay.text = "For sale";
		else
			statusDisplay.text = "Locked";
	}
	
	private void ClickedAction()
	{
		MenuControl.instance.ShowCarDetails(data);
	}
}

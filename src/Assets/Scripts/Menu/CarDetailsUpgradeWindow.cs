/*
 * Window listing the five upgradable stats of one car, each in its own CarDetailsUpgradeGroup. The
 * hit points row also gets the car's remaining HP. The groups call back into this window to save
 * the car and to refill HP after an upgrade.
 */
using UnityEngine;

public class CarDetailsUpgradeWindow : Window
{
	public CarDetailsPane control;
	
	private CarData data;
	
	public CarDetailsUpgradeGroup hitPointsGroup;
	public CarDetailsUpgradeGroup accelerationGroup;
	public CarDetailsUpgradeGroup maxSpeedGroup;
	public CarDetailsUpgradeGroup nitroSpeedGroup;
	public CarDetailsUpgradeGroup nitroTanksGroup;
	
	public void Show(CarData carData)
	{
		this.data = carData;
		
		// Only the hit points row gets a live value: the car's remaining HP. The others show the
		// property alone.
		hitPointsGroup.Set(data.hitPoints, data.RemainingPlayerHitpoints);
		
		accelerationGroup.Set(data.dtData.accelTime);
		maxSpeedGroup.Set(data.dtData.maxSpeed);
		nitroSpeedGroup.Set(data.nitroData.maxSpeed);
		nitroTanksGroup.Set(data.nitroData.tanks);
		
		Show();
	}
	
	
	
	public void Refresh()
	{
		hitPointsGroup.Refresh(data.RemainingPlayerHitpoints);
		accelerationGroup.Refresh();
		maxSpeedGroup.Refresh();
		nitroSpeedGroup.Refresh();
		nitroTanksGroup.Refresh();
	}
	
	public void HPUpgradeFinished()
	{
		// HP is refilled before the rows refresh, so the hit points row shows the new full value.
		data.SetPlayerHPToMax();
		Refresh();
	}
	
	public void SaveCar()
	{
		data.ForceCheckAchievs();
		data.Save();
	}
	
	private void CloseAction()
	{
		this.Hide();
	}
	
	public override void Hide()
	{
		// The pane is notified only when the window was open, so a second Hide does not notify it
		// twice.
		if(IsActive())
		{
			control.UpgradeWindowHidden();
		}
		
		base.Hide();
	}
}

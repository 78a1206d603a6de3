/*
 * Lists a map's goal steps, each with what it needs, its reward and a green or red light for
 * completed or not. Create spawns the prefab, binds the map and fills it at once. Rows past the
 * goal's step count stay hidden, and steps beyond the number of rows are not shown.
 */
using UnityEngine;

public class MapRewardGroupDisplay : MonoBehaviour
{
	private const string prefabName = "Prefabs/MapRewardGroupDisplay";
	
	private MapData data;
	
	public TextMesh mapNameDisplay;
	
	public SpriteRenderer trophyDisplay;
	
	public GameObject[] stepGroups;
	public TextMesh[] stepGoalDisplays;
	public TextMesh[] stepRewardDisplays;
	public SpriteRenderer[] stepStatusIcons;
	
	public static MapRewardGroupDisplay Create(MapData mapData)
	{
		MapRewardGroupDisplay display = CreationHelper.Spawn<MapRewardGroupDisplay>(prefabName);
		display.data = mapData;
		display.Refresh();
		return display;
	}
	
	public float GetHeight()
	{
		// The height grows with the step count: three steps give 0.3 + 0.6 = 0.9.
		return 0.3f + 0.2f * data.goal.TotalSteps;
	}
	
	public void Refresh()
	{
		mapNameDisplay.text = data.displayName;
		trophyDisplay.sprite = SpriteManager.Instance.GetTrophyIcon(data.goal.GetTrophy());
		
		for(int i = 0; i < stepGroups.Length; i++)
		{
			stepGroups[i].SetActive(i < data.goal.TotalSteps);
			
			if(i < data.goal.TotalSteps)
			{
				Goal.GoalStep step = data.goal.steps[i];
				stepGoalDisplays[i].text = GetGoalString(step.value);
				stepRewardDisplays[i].text = step.reward.Gold + " Gold  " + step.reward.Vip + " VIP  " + step.reward.Exp + " XP";
				stepStatusIcons[i].sprite = step.completed ? SpriteManager.Instance.menuLightGreen : SpriteManager.Instance.menuLightRed;
			}
		}
	}
	
	/// <summary>
	/// Duel goals need no number and checkpoint goals show a count. Every other goal type reads the
	/// value as a finishing place, such as Finish 3rd.
	/// </summary>
	private string GetGoalString(int value)
	{
		switch(data.goal.type)
		{
			case GoalType.DuelWin:
				return "Win the duel";
			case GoalType.Checkpoints:
				return value + " checkpoints";
			default:
				return "Finish " + Helper.IntToOrdinal(value);
		}
	}
}

/*
 * Builds one reward-group display per map of a game mode into a vertical scroll list and refreshes
 * them on request. Load must run before Refresh.
 */
using UnityEngine;

public class MapRewardsPane : Pane {

	public VerticalScrollList scrollList;
	private MapRewardGroupDisplay[] groupDisplays;

	public override void Init(){
		base.Init();
		scrollList.Init();
	}

	public void Load(GameModeData modeData){
		ClearDisplays();



		// The array length comes from MapCount while entries come from maps[i], so maps needs at
		// least MapCount entries.
		groupDisplays = new MapRewardGroupDisplay[modeData.MapCount];

		MapData[] maps = modeData.maps;
		for(int i = 0; i<groupDisplays.Length; i++){
			groupDisplays[i] = MapRewardGroupDisplay.Create(maps[i]);


			// Each group is added with its own height, and RefreshEnd runs once after all groups
			// are placed.
			scrollList.AddElement(groupDisplays[i].transform, groupDisplays[i].GetHeight());
		}
		
		scrollList.RefreshEnd();
	}
	
	public override void Refresh(){

		foreach(MapRewardGroupDisplay groupDisplay in groupDisplays){
			groupDisplay.Refresh();
		}

	}
	
	void ClearDisplays(){
		scrollList.Clear();
	}

	protected override void WillShow(){
		base.WillShow();
	}

	void CloseAction(){
		MenuControl.instance.GoBack();
	}
}

/*
 * Lists the chapters in a horizontal scroll list, using the ChapterDisplay entries assigned in the
 * inspector, refreshes them each time the pane is shown, and passes a chosen chapter to
 * MenuControl.
 */
using UnityEngine;

public class ChapterPane : Pane {

	public ChapterDataManager chapterDatas;
	public HorizontalScrollList scrollList;
	
	public ChapterDisplay[] chapterDisplays;
	
	public string paneTitle = "Tap to Choose Your Chapter";

	public override void Init(){
		scrollList.Init();

		chapterDatas = DataManager.Instance.chapterDataManager;
		
		// chapterDisplays is indexed by chapter, so it needs at least as many entries as the
		// chapter manager has chapters.
		for(int i = 0; i<chapterDatas.Count; i++){
			chapterDisplays[i].Init(this, chapterDatas[i], scrollList);
		}

		base.Init();
	}

	protected override void WillShow(){
		base.WillShow ();
		Refresh();
	}

	public override void Refresh(){
		chapterDatas.Refresh();
		for(int i = 0; i<chapterDatas.Count; i++){
			chapterDisplays[i].Refresh();
		}
	}

	public void ChooseChapter(ChapterData chapterData){

		MenuControl.instance.ChapterPicked(chapterData);

	}

	public void BackAction(){
		Back();
	}
}

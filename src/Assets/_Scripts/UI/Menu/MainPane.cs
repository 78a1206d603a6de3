/*
 * Main menu pane. Show sets the play bar to y = -1, eases it up to -0.66 and fades the background
 * in over 0.5 s; Hide reverses both before HideFinished. The action methods only pass navigation
 * requests to MenuControl.
 */
using UnityEngine;

public class MainPane : Pane {

	public GameObject playBar;
	public GameObject bg;

	public override void Show(){
		WillShow();

		playBar.transform.SetLocalPositionY(-1F);

		iTween.FadeTo(bg, 1F, 0.5F);
		iTween.MoveTo(playBar, iTween.Hash("y", -0.66F, "time", 0.5F, "easetype", iTween.EaseType.easeOutBack));

		this.Invoke(ShowFinished, 0.5F);
	}
	
	public override void Hide(){
		WillHide();

		// Stops the slide-in if it is still running so the slide-out starts cleanly.
		iTween.Stop(playBar);

		iTween.FadeTo(bg, 0F, 0.5F);
		iTween.MoveTo(playBar, iTween.Hash("y", -1F, "time", 0.5F, "easetype", iTween.EaseType.easeInBack));

		this.Invoke(HideFinished, 0.5F);
	}

	protected override void HideFinished(){
		base.HideFinished();
		iTween.Stop(playBar);
		iTween.Stop(bg);
	}

	void ShowGarageAction(){
		MenuControl.instance.ShowPane(PaneType.Garage, true);
	}

	void ShowSingleAction(){
		MenuControl.instance.ShowSinglePlayer();
	}

	void ShowAchievsAction(){
		MenuControl.instance.ShowPane(PaneType.Achievements, true);
	}

	void ShowShopAction(){
		MenuControl.instance.ShowShop();
	}

	void SettingsAction(){
		MenuControl.instance.ShowOptions();
	}

	void ExitAction(){
		MenuControl.instance.GoBack();
	}
}

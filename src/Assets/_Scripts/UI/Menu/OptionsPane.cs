/*
 * Shows the camera mode, steering method and speed units, and lets the player step each one to its
 * next value. Each Change action writes the new value into Options and re-renders only its own
 * label. All settings are saved when the pane starts hiding.
 */
using UnityEngine;

public class OptionsPane : Pane {

	public TextMesh chosenCameraModeDisplay;
	public TextMesh chosenSteeringMethodDisplay;
	public TextMesh chosenSpeedUnitsDisplay;
	public GameObject animationAnchor;

	public Window galleryWindow;
	
	protected override void WillShow(){

		RefreshCamera();
		RefreshSteering();
		RefreshUnits();

		base.WillShow ();
	}

	protected override void WillHide ()
	{
		base.WillHide ();

		// Saves after base.WillHide has notified MenuControl.
		Options.Save();
	}

	public override void Show(){
		WillShow();
		
		// Stops any running tween so that reopening always starts the slide from y = 2.
		iTween.Stop(animationAnchor);
		animationAnchor.transform.SetLocalPositionY(2F);
		iTween.MoveTo(animationAnchor, iTween.Hash("y", 0F, "time", 0.5F));

		this.Reinvoke(ShowFinished, 0.5F);
	}
	
	public override void Hide(){
		WillHide();

		iTween.Stop(animationAnchor);
		iTween.MoveTo(animationAnchor, iTween.Hash("y", 2F, "time", 0.5F));

		// The hide finishes after 0.25 s, while the slide-out tween is set to 0.5 s.
		this.Reinvoke(HideFinished, 0.25F);
	}
	
	private void RefreshCamera(){
		string cameraModeString = "Camera";

		// A value that matches no case leaves the fallback text "Camera" in the label; the other
		// two labels do the same with their own fallback text.
		switch(Options.CameraMode){

		case CameraFollowMode.Normal:
			cameraModeString = "Normal";
			break;
		case CameraFollowMode.Immersive:
			cameraModeString = "Immersive";
			break;
		}

		chosenCameraModeDisplay.text = cameraModeString;
	}

	private void RefreshSteering(){
		string steeringString = "Steering";
		
		switch(Options.SteeringMethod){
			
		case SteeringMethod.Tilt:
			steeringString = "Tilt";
			break;
		case SteeringMethod.Buttons:
			steeringString = "Buttons";
			break;
		}
		
		chosenSteeringMethodDisplay.text = steeringString;
	}

	private void RefreshUnits(){
		string speedUnitsString = "Units";

		switch(Options.SpeedUnits){
			
		case SpeedDisplayUnits.KPH:
			speedUnitsString = "KMH";
			break;
		case SpeedDisplayUnits.MPH:
			speedUnitsString = "MPH";
			break;
		}
		
		chosenSpeedUnitsDisplay.text = speedUnitsString;
	}

	void ChangeCameraAction(){
		CameraFollowMode newMode = CameraFollowMode.Normal;

		// Flips between the two camera modes. An unlisted value resets to Normal.
		switch(Options.CameraMode){

		case CameraFollowMode.Normal:
			newMode = CameraFollowMode.Immersive;
			break;
		case CameraFollowMode.Immersive:
			newMode = CameraFollowMode.Normal;
			break;
		}

		Options.CameraMode = newMode;

		RefreshCamera();
	}

	void ChangeSteeringAction(){
		SteeringMethod newMethod = SteeringMethod.Tilt;
		
		switch(Options.SteeringMethod){
			
		case SteeringMethod.Tilt:
			newMethod = SteeringMethod.Buttons;
			break;
		case SteeringMethod.Buttons:
			// Moving from Buttons goes to Tilt only when the device can tilt; otherwise steering
			// stays on Buttons. Tilt always moves to Buttons, and an unlisted value becomes Tilt.
			if(Device.CanTilt()){
				newMethod = SteeringMethod.Tilt;
			}
			else {
				newMethod = SteeringMethod.Buttons;
			}
			break;
		}
		
		Options.SteeringMethod = newMethod;
		
		RefreshSteering();

	}

	void ChangeUnitAction(){
		SpeedDisplayUnits newUnits = SpeedDisplayUnits.KPH;

		// Flips between KPH and MPH. An unlisted value resets to KPH.
		switch(Options.SpeedUnits){
			
		case SpeedDisplayUnits.KPH:
			newUnits = SpeedDisplayUnits.MPH;
			break;
		case SpeedDisplayUnits.MPH:
			newUnits = SpeedDisplayUnits.KPH;
			break;
		}
		
		Options.SpeedUnits = newUnits;
		
		RefreshUnits();

	}

	void GalleryAction(){
		MenuControl.instance.ShowGalleryWindow();
	}
}

/*
 * Loading screen for the current race. LoadCurrentRace spawns it, and it survives the scene
 * change. It shows a random splash image and sound, and fills in the map name, laps, mode,
 * instructions, trophy icon, unearned goal rewards and collectable bonuses. The top and bottom
 * groups slide in first. Then the track scene loads asynchronously while a bar shows progress.
 * When loading ends, isLoaded is set and LoadingFinishedEvent fires; Hide fires
 * HidingFinishedEvent and destroys the object. Meanwhile Update fades the splash in over
 * fadeInTime.
 */
using System;
using System.Collections;
using UnityEngine;
using EventExtensions;

public class RaceLoader : MonoBehaviour {
    private const string prefabPath = "Prefabs/RaceLoader";

    /// <summary>
    /// This is set by LoadCurrentRace to the loader it just spawned.
    /// </summary>
    public static RaceLoader instance;

    private RaceData raceData;
    private MapData mapData;

    public Transform topGroup;
    public Transform botGroup;

    public TextMesh mapNameDisplay;
    public GameObject lapGroup;
    public TextMesh mapLapsDisplay;
    public TextMesh modeDisplay;
    public TextMesh instructionDisplay;
    public GameObject positionGroup;
    public SpriteRenderer positionIcon;
    public GameObject rewardsGroup;
    public TextMesh rewardGoldDisplay;
    public TextMesh rewardXPDisplay;
    public TextMesh rewardVipDisplay;
    public TextMesh bonusGoldDisplay;
    public TextMesh bonusXPDisplay;
    public TextMesh bonusHPDisplay;

    public SpriteRenderer picDisplay;
    public SpriteRenderer bar;

    public bool isLoaded = false;

    private float fadeInTime = 1f;
    /// <summary>
    /// This counts down in Update and drives the splash alpha.
    /// </summary>
    private float currentFadeInTime = 1f;
    private Color fadeColor;


    public AudioClip[] audioClips;
    public Splash[] splashes;

	/// <summary>
	/// A splash sprite, plus which screen edge, if any, it sticks to.
	/// </summary>
	[Serializable]
	public class Splash {
		public enum SplashEdgeSnap { None, Left, Right }

		public Sprite sprite;
		public SplashEdgeSnap edgeSnap = SplashEdgeSnap.None;
	}

    public static event EventDelegate LoadingFinishedEvent;
    public static event EventDelegate HidingFinishedEvent;

    public static void LoadCurrentRace() {
        instance = CreationHelper.Spawn<RaceLoader>(prefabPath, new Vector3(0f, 0f, -20f));
        instance.Init();
    }

    void Init() {
        raceData = RaceData.current;
        mapData = raceData.map;

        audio.volume = Options.SoundVolume;

        // The loader is kept across the scene load so the screen stays up while the track scene
        // replaces the current one.
        DontDestroyOnLoad(gameObject);
        LoadPic();
        PlayRandomSound();
        SetDisplays();
        
        Show();
    }

    private void LoadPic() {
		var splash = splashes.GetRandom();
		picDisplay.sprite = splash.sprite;

		if(splash.edgeSnap != Splash.SplashEdgeSnap.None) {
			// Left uses -1 and right uses +1, so the same formula mirrors for both edges.
			float multiByEdge = (splash.edgeSnap == Splash.SplashEdgeSnap.Left) ? -1 : 1;
			float edgeCoord = Device.UIRange * multiByEdge;
			Vector3 picPos = picDisplay.transform.localPosition;
			// The net x shift is multiByEdge times (Device.UIRange minus the target half-width to
			// half-height ratio), so it is zero when the two are equal.
			picPos.x -= ((Device.TargetScreenWidthHalf / Device.TargetScreenHeightHalf) * multiByEdge);
			picPos.x += edgeCoord;
			picDisplay.transform.localPosition = picPos;
		}
    }

    void PlayRandomSound() {
        audio.clip = audioClips.GetRandom();
        audio.Play();
    }

    void Show() {
        // The groups start at plus and minus 4 and slide over one second to 0.25 inside plus and
        // minus Device.UIRangeY.
        topGroup.SetLocalPositionY(4f);
        botGroup.SetLocalPositionY(-4f);

        fadeColor = picDisplay.color;
        // The picture keeps its own color, and only the alpha changes; it starts fully
        // transparent.
        SetPicAlpha(0f);

        iTween.MoveTo(topGroup.gameObject, iTween.Hash("y", (Device.UIRangeY - 0.25f), "time", 1f));
        iTween.MoveTo(botGroup.gameObject, iTween.Hash("y", -(Device.UIRangeY - 0.25f), "time", 1f));

        gameObject.SetActive(true);

        // Loading starts 1.2 seconds later, after the one-second slide-in.
        this.Reinvoke(ShowFinished, 1.2f);
    }

    void ShowFinished() {
        StartLoading();
    }

    void SetDisplays() {
        mapNameDisplay.text = mapData.displayName;

        int laps = mapData.laps;

        // Lap counts of 10 or more show " - " instead of a number.
        if(laps < 10) {
            mapLapsDisplay.text = mapData.laps.ToString();
        }
        else {
            mapLapsDisplay.text = " - ";
        }

        modeDisplay.text = mapData.parent.GetDisplayName();

        instructionDisplay.text = GetInstructionsForRace(raceData.raceType);

        SetPositionStatus();

        SetRewards();

        SetBonus();        

        gameObject.SetActive(true);
    }

    void SetPositionStatus() {
        GoalTrophy trophy = mapData.goal.GetTrophy();
        positionIcon.sprite = SpriteManager.Instance.GetTrophyIcon(trophy);
    }

    void SetRewards() {
        Reward reward = mapData.goal.GetTotalNotEarnedReward();

        if(!reward.IsEmpty()) {
            rewardsGroup.SetActive(true);
            rewardGoldDisplay.text = reward.Gold.ToString();
            rewardVipDisplay.text = reward.Vip.ToString();
            rewardXPDisplay.text = reward.Exp.ToString();
        }
        else {
            // With nothing left to earn, the rewards group is hidden and the trophy group moves to
            // x -0.2.
            rewardsGroup.SetActive(false);
            positionGroup.transform.SetLocalPositionX(-0.2f);
        }
    }

    void SetBonus() {
        bonusGoldDisplay.text = mapData.GetCollectableGold().ToString();
        bonusHPDisplay.text = mapData.GetCollectableHitPoints().ToString();
        bonusXPDisplay.text = mapData.GetCollectableExp().ToString();
    }

    void StartLoading() {
        this.StartCoroutine(Load);
    }

    void Update() {
        if(currentFadeInTime > 0) {
            currentFadeInTime -= Time.deltaTime;
            // Alpha is 1 minus remaining time over total, so 0.25 seconds left of 1 gives 0.75.
            // Once time runs out the alpha is pinned at 1 and Update stops.
            SetPicAlpha(1f - (currentFadeInTime / fadeInTime));
        }
        else {
            SetPicAlpha(1f);
            enabled = false;
        }
    }

    void SetPicAlpha(float alpha) {
        fadeColor.a = alpha;
        picDisplay.color = fadeColor;
    }

    IEnumerator Load() {
        // Background loading priority is lowered before the async load starts.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        var loadOp = Application.LoadLevelAsync(raceData.GetTrackSceneName());

        // The bar follows the operation's progress each frame until it reaches 1.
        while(loadOp.progress < 1f) {
            SetBarProgress(loadOp.progress);
            yield return null;
        }

        // The screen stays up one extra second after loading before LoadingFinished runs.
        float extraLoadingTime = 1f;
        while((extraLoadingTime -= Time.deltaTime) > 0f) {
            yield return null;
        }
        LoadingFinished();
    }

    void SetBarProgress(float progress) {
        // The material cutoff is 1 minus progress, so progress 0.3 sets 0.7.
        bar.material.SetFloat("_CutoffLength", 1f - progress);
    }

    void LoadingFinished() {
        isLoaded = true;
        LoadingFinishedEvent.Fire();
    }

    /// <summary>
    /// HidingFinishedEvent fires before the object is destroyed.
    /// </summary>
    public void Hide() {
        HidingFinished();
        Destroy(gameObject);
    }

    void HidingFinished() {
        HidingFinishedEvent.Fire();
    }

    string GetInstructionsForRace(RaceType type) {
        switch(type) {
        case RaceType.Classic:
            return "Get to the finish line first";
        case RaceType.Duel:
            return "Race or destroy the opponent";
        case RaceType.Checkpoints:
            return "Go through the checkpoints";
        case RaceType.Destruction:
            return "There can be only one";
        case RaceType.Elimination:
            return "Don't be last when timer reaches 0";
        default:
            // This is the fallback line for any unlisted race type.
            return "Alea iacta est";
        }
    }
}

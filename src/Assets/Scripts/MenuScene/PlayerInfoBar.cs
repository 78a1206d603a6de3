/*
 * Player bar showing gold, VIP currency, level and XP progress, reachable through a static
 * instance that Init sets. It listens to PlayerData's changed event. Changes are animated while
 * the bar is showing and set instantly while it is hidden. The bar remembers the last XP and level
 * so the XP bar can animate across level-ups. The shop button can be toggled by other panes.
 */
using UnityEngine;

public class PlayerInfoBar : MonoBehaviour {

    public bool isShowing = false;
    public static PlayerInfoBar instance;
    public PlayerInfoBarItem goldDisplay;
    public PlayerInfoBarItem vipDisplay;
    public PlayerInfoBarItem levelDisplay;
    public ProgressBar xpBarDisplay;

	public GameObject shopButton;

    int lastXP;
    int lastLevel;

    /// <summary>
    /// instance is set only here, not in Awake, so users of PlayerInfoBar.instance rely on Init
    /// having run.
    /// </summary>
    public void Init() {
        instance = this;
    }

    void Awake() {
        // isShowing starts from the object's own active flag.
        isShowing = gameObject.activeSelf;
    }

    void Start() {
        // The first values are set without animation, and the current XP and level are recorded so
        // the first change animates from here.
        RefreshImmediate();
        lastXP = PlayerData.Xp;
        lastLevel = PlayerData.Level;

        PlayerData.ChangedEvent += Refresh;
        PlayerData.InsufficientGoldEvent += InsufficientGold;
        PlayerData.InsufficientVipEvent += InsufficientVip;
    }

    void OnDestroy() {
        PlayerData.ChangedEvent -= Refresh;
        PlayerData.InsufficientGoldEvent -= InsufficientGold;
        PlayerData.InsufficientVipEvent -= InsufficientVip;
    }

    private void Refresh() {
        if(isShowing) {
            RefreshAnimated();
        }
        else {
            RefreshImmediate();
        }
        // These are updated after either path so the next animated refresh compares against the
        // current values.
        lastXP = PlayerData.Xp;
        lastLevel = PlayerData.Level;
    }

    private void RefreshImmediate() {
        goldDisplay.SetImmediate(PlayerData.Gold);
        vipDisplay.SetImmediate(PlayerData.Vip);
        // The level is shown as the stored value plus one.
        levelDisplay.SetImmediate(PlayerData.Level+1);

        xpBarDisplay.SetImmediate(PlayerData.LevelProgress);
    }

    private void RefreshAnimated() {
        goldDisplay.SetAnimated(PlayerData.Gold);
        vipDisplay.SetAnimated(PlayerData.Vip);
        levelDisplay.SetAnimated(PlayerData.Level+1);

        // For example, at level 3 with progress 0.8, reaching level 4 with progress 0.2 passes
        // 1.2, and the bar wraps past full once.
        if(PlayerData.Xp != lastXP || PlayerData.Level != lastLevel) {
            xpBarDisplay.SetAnimated(PlayerData.LevelProgress + (PlayerData.Level - lastLevel));
        }
    }

    public void Show() {
        isShowing = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Animations are stopped at their targets before deactivating, so the values are final when
    /// the bar is shown again.
    /// </summary>
    public void Hide() {
        goldDisplay.StopAnimation();
        vipDisplay.StopAnimation();
        levelDisplay.StopAnimation();

        xpBarDisplay.StopAnimation();

        isShowing = false;
        gameObject.SetActive(false);
    }

    void InsufficientGold() {
        
    }

    void InsufficientVip() {
        
    }

	public void ToggleShopButton(bool show) {
		shopButton.SetActive(show);
	}

    void DebugExpAction() {
        PlayerData.AddExp(200);
    }

	void ShopAction() {
		MenuControl.instance.ShowShop();
	}
}

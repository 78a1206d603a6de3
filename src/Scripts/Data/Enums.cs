/// <summary>
/// Enumerations shared across the game for layers, achievements, cars, races, menus, screen ratios
/// and store items. A member without an explicit value is one more than the member before it, so
/// inserting or reordering a member shifts the integers of every member after it.
/// </summary>
public enum AELayerBlendingType
{
	NORMAL,
	ADD
}

public enum AELayerType
{
	COMPOSITION,
	FOOTAGE
}

public enum AESettingsMode
{
	Simple,
	Advanced
}

public enum AEWrapMode
{
	Once,
	Loop
}

public enum AchievementID
{
	/// <summary>
	/// Empty is 0, which is also the default value for this type.
	/// </summary>
	Empty,
	RacesWithoutDamage1,
	RacesWithoutDamage2,
	RacesWithoutDamage3,
	RacesWithoutDamage4,
	RacesWithoutDamage5,
	GoldTrophies1,
	GoldTrophies2,
	GoldTrophies3,
	OwnedCars1,
	OwnedCars2,
	FullyUpgraded1,
	FullyUpgraded2,
	FullyUpgraded3,
	EarnedGold1,
	EarnedGold2
}

public enum CameraFollowMode
{
	Normal,
	Immersive
}

public enum CarDetailFlow
{
	Race,
	Garage
}

public enum CarModel
{
	Test,
	Car1,
	Car2,
	Car3,
	Car4,
	Car5,
	Car6
}

public enum CarReadyStatus
{
	Ready,
	NotReady,
	Error,
	Locked
}

public enum CarStatType
{
	HitPoints,
	Acceleration,
	MaxSpeed,
	NitroSpeed,
	NitroAmount
}

public enum CarState
{
	Ready,
	Repairable,
	BeingRepaired,
	Unlocked,
	Locked
}

public enum CheckpointPassType
{
	Perfect,
	Fail
}

public enum ContinueButtonType
{
	Continue,
	Race,
	Skip,
	Unlock,
	Rewards,
	Close,
	Chapters,
	Claim,
	Upgrade,
	None
}

public enum DrivetrainType
{
	RWD,
	AWD,
	FWD
}

public enum GameMode
{
	Classic,
	Duel,
	Destruction,
	Checkpoints,
	Elimination
}

public enum GoalType
{
	Position,
	DuelWin,
	Checkpoints
}

public enum GoalTrophy
{
	None,
	Bronze,
	Silver,
	Gold
}

public enum MenuButtonColor
{
	Green,
	Yellow,
	Violet,
	Blue,
	DarkBlue,
	Red
}

public enum PaneType
{
	Main,
	HotSeat,
	Garage,
	Achievements,
	ChooseChapter,
	ChooseMode,
	ChooseMap,
	CarDetails,
	Results,
	Rewards,
	Options,
	Shop
}

public enum PopupColor
{
	Green,
	Blue,
	Red,
	Orange,
	Violet
}

public enum PopupType
{
	ConfirmSpend,
	Confirm,
	Info
}

/// <summary>
/// Uses the same names as GameMode, but Checkpoints and Destruction swap places, so casting by
/// integer between the two types turns one into the other.
/// </summary>
public enum RaceType
{
	Classic,
	Duel,
	Checkpoints,
	Destruction,
	Elimination
}

public enum ResetSourceID
{
	Watcher,
	Track
}

/// <summary>
/// RatioUnset comes last and Device uses it to mark a ratio that has not been computed yet.
/// </summary>
public enum ScreenRatio
{
	Ratio43,
	Ratio32,
	Ratio1610,
	Ratio169,
	RatioUnset
}

public enum SpeedDisplayUnits
{
	KPH,
	MPH
}

public enum StoreItemID
{
	/// <summary>
	/// Numbering starts at 1, so the default value 0 matches no member.
	/// </summary>
	VipPack1 = 1,
	VipPack2,
	VipPack3,
	GoldPack1,
	GoldPack2,
	GoldPack3
}

public enum SteeringMethod
{
	Tilt,
	Buttons
}

public enum TrackBonusType
{
	Repair,
	Nitro,
	Gold,
	Exp,
	SuperPlace,
	Damage
}

public enum TrackType
{
	/// <summary>
	/// Track1 is 0 and TrackBeach is 1, and the values 2 and 4 have no member.
	/// </summary>
	Track1,
	TrackBeach,
	TrackToronto = 3,
	TrackTest = 5
}

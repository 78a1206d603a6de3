/// <summary>
/// Numeric constants for unit conversion, speed factors and counts. KM2Units and Units2KM are
/// reciprocals, since 0.2 × 5 = 1, and KMH100 equals 100 × KM2Units.
/// </summary>
public static class GameConst
{
	public const float KM2Units = 0.2f;
	public const float Units2KM = 5f;
	public const float KMH100 = 20f;
	public const int pointsForWrongWayDisplay = 1;
	public const int pointsForWrongWayReset = 10;
	public const float dataSpeedFactor = 2f;
	public const float displaySpeedFactor = 2f;
	public const float dataDrivetrainSpeedFactor = 1.05f;
	public const float dataNitroSpeedFactor = 1.1f;
	public const float driftSteerFactor = 1.5f;
	public const int positionUpdateFrames = 5;
}

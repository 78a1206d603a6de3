/*
 * Looks up factors in two tables of key and value pairs with keys ascending. Inputs between
 * neighbouring keys are interpolated linearly, and inputs outside the table clamp to the first or
 * last value.
 */
using UnityEngine;

public static class SpeedCalcHelper {
	static readonly float[] adjustmentFactors = new float[] {
			0.4f, 4.0f,
			0.5f, 2.0f,
			0.6f, 1.5f,
			0.7f, 1.27f,
			0.8f, 1.14f,
			0.9f, 1.06f,
			1.0f, 1.0f,
			1.1f, 0.96f,
			1.2f, 0.93f,
			1.3f, 0.9f,
			1.4f, 0.88f,
			1.5f, 0.86f,
			1.6f, 0.85f,
			1.7f, 0.83f,
			1.8f, 0.83f,
			1.9f, 0.81f,
			2.0f, 0.81f
		};

    static readonly float[] limitFactors = new float[] {
    		30.0f,  0.22849463f,
			40.0f,  0.3091398f,
			50.0f,  0.4032258f,
			60.0f,  0.50403225f,
			70.0f,  0.61155915f,
			80.0f,  0.7325269f,
			90.0f,  0.86021507f,
			100.0f,  1.0013441f,
			110.0f,  1.1626344f,
			120.0f,  1.3373656f,
			130.0f,  1.532258f
		};

    public static float GetAdjustmentFactor(float adjustment) {
		return GetFactor(adjustmentFactors, adjustment);
	}
	
	public static float GetSpeedLimitFactor(float speedLimit) {
		return GetFactor(limitFactors, speedLimit);
	}

	static float GetFactor(float[] factorTable, float inputVal) {
		int upperLimitIndex = factorTable.Length;

		for (int i = 0; i < factorTable.Length / 2; i++) {
			// Finds the first key greater than the input; an input equal to a key lands in the
			// interval above it and still returns that key's value, because t is then 1.
			if (factorTable[i * 2] > inputVal) {
				upperLimitIndex = i * 2;
				break;
			}
		}

		if (upperLimitIndex == 0) {
			return factorTable[1];
		}

		if (upperLimitIndex == factorTable.Length) {
			return factorTable[factorTable.Length - 1];
		}

		// t is the input's distance from the upper key as a fraction of the interval, so it
		// weights the lower value. For an adjustment of 0.45 the upper key is 0.5, t is 0.5, and
		// the result is 3.0, midway between 2.0 and 4.0.
		float t = (factorTable[upperLimitIndex] - inputVal) / (factorTable[upperLimitIndex] - factorTable[upperLimitIndex - 2]);

		return Mathf.Lerp(factorTable[upperLimitIndex + 1], factorTable[upperLimitIndex - 1], t);
	}
}

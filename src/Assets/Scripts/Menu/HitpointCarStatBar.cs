/*
 * Hit points bar type; its override forwards to the base, so it draws like any CarStatBar.
 */
using UnityEngine;

public class HitpointCarStatBar : CarStatBar
{
	public override void SetForActual(DataProperty dataProperty, int currentValue)
	{
		base.SetForActual(dataProperty, currentValue);
	}
}

/*
 * Draws one car stat as a shader-cut bar with an optional text label. It can show the current
 * level, the next level as a highlighted extension of the bar, or a full "Max" bar.
 */
using UnityEngine;

public class CarStatBar : MonoBehaviour
{
	public CarStatType statType;
	
	public string suffix;
	
	public TextMesh barLabel;
	
	public Renderer bar;
	
	public int roundPlaces;
	
	/// <summary>
	/// When set, the label shows current-to-max text, and any passed-in value is ignored.
	/// </summary>
	public bool showMax;

	public virtual void SetForActual(DataProperty dataProperty)
	{
		SetBarProgress(dataProperty.Progress);
		
		if(showMax)
		{
			SetBarLabel(dataProperty.CurrentToMaxString(suffix));
		}
		else
		{
			SetBarLabel(dataProperty.ValueString(suffix));
		}
	}
	
	public virtual void SetForActual(DataProperty dataProperty, int currentValue)
	{
		SetBarProgress(dataProperty.Progress);
		
		if(showMax)
		{
			SetBarLabel(dataProperty.CurrentToMaxString(suffix));
		}
		else
		{
			SetBarLabel(dataProperty.ParamToCurrentString(currentValue, suffix));
		}
	}

	public virtual void SetForUpgrade(DataProperty dataProperty)
	{
		SetBarProgress(dataProperty.Progress, dataProperty.NextProgress);
		SetBarLabel(dataProperty.NextValueString(suffix));
	}
	
	public virtual void SetForUpgrade(DataProperty dataProperty, int currentValue)
	{
		SetBarProgress(dataProperty.Progress, dataProperty.NextProgress);
		SetBarLabel(dataProperty.ParamToNextString(currentValue, suffix));
	}
	
	public void SetForMax()
	{
		SetBarProgress(1);
		SetBarLabel("Max");
	}
	
	private void SetBarProgress(float progress, float upgradedProgress = 0)
	{
		Material newMat = bar.material;
		// _Cutoff marks the bar's filled end and _CutoffLength marks the upgrade segment behind
		// it. With progress 0.4 and next 0.6, the values are 0.6 and 0.2. With the default
		// upgradedProgress of 0, the length clamps to 0.
		newMat.SetFloat("_Cutoff", Mathf.Clamp01(Mathf.Max(progress, upgradedProgress)));
		newMat.SetFloat("_CutoffLength", Mathf.Clamp01(upgradedProgress - progress));
	}
	
	private void SetBarLabel(string labelText)
	{
		// The label is optional, so bars without one still update their fill.
		if(barLabel)
		{
			barLabel.text = labelText;
		}
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}

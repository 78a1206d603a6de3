/*
 * List item for one solo-mode chapter. It shows the name and completion percent, greys out the
 * picture while the chapter is locked, and passes clicks to the chapter pane.
 */
using UnityEngine;

public class ChapterDisplay : ScrollListItem
{
	private ChapterData chapterData;
	
	public SpriteRenderer picRenderer;
	
	public TextMesh chapterNameDisplay;
	
	public TextMesh completionDisplay;
	
	private ChapterPane pane;
	
	/// <summary>
	/// The pane and the data must be set before Refresh and before any click, since both read them.
	/// </summary>
	public void Init(ChapterPane pane, ChapterData chapterData, HorizontalScrollList scrollList)
	{
		this.chapterData = chapterData;
		this.pane = pane;
		
		InitButtons(scrollList);
		
		Refresh();
	}
	
	public void Refresh()
	{
		chapterNameDisplay.text = chapterData.displayName;
		completionDisplay.text = chapterData.percentComplete + "%";
		
		TogglePicGrayscale(!chapterData.isUnlocked);
	}
	
	private void TogglePicGrayscale(bool enable)
	{
		// The picture's own material instance gets the grayscale factor: 1 when locked, 0 when
		// unlocked.
		picRenderer.material.SetFloat("_GrayscaleFactor", enable ? 1 : 0);
	}
	
	private void ClickedAction()
	{
		pane.ChooseChapter(chapterData);
	}
}

/*
 * Points each roller button on this list item at the given Roller.
 */
using UnityEngine;

public class ScrollListItem : MonoBehaviour {
	public RollerButton[] scrollListButtons;

	public void InitButtons(Roller roller) {
		for(int i = 0; i < scrollListButtons.Length; i++) {
			scrollListButtons[i].roller = roller;
		}
	}
}

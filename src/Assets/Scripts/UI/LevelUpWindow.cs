/*
 * Opens when the player's level rises. Init records the current level and subscribes to player
 * data changes, and each change compares the new level with the last one seen.
 */
using UnityEngine;

public class LevelUpWindow : Window
{
    public TextMesh levelDisplay;

    int lastLevel;

    public void Init()
    {
        lastLevel = PlayerData.Level;
        PlayerData.ChangedEvent += PlayerDataChanged;
    }

    void PlayerDataChanged()
    {
        // A destroyed Unity object compares equal to null, so a handler still on the static event
        // removes itself here.
        if (this == null)
        {
            PlayerData.ChangedEvent -= PlayerDataChanged;
            return;
        }
        if (PlayerData.Level > lastLevel)
        {
            // The shown level is one more than the stored value: stored level 4 shows 5.
            levelDisplay.text = (PlayerData.Level + 1).ToString();
            Show();
        }
        lastLevel = PlayerData.Level;
    }

    public override void Hide()
    {
        if (IsActive())
        {
            // The menu is told only when an open window closes, not on a repeated Hide.
            MenuControl.instance.LevelupWindowHidden();
        }
        base.Hide();
    }

    void OnDestroy()
    {
        PlayerData.ChangedEvent -= PlayerDataChanged;
    }
}

/*
 * Base class for pop-up windows. Show activates the window and registers it with the Escape
 * handler; Hide deregisters and deactivates it. That lets Escape, or the close action, close it.
 */
using UnityEngine;

public class Window : MonoBehaviour, IEscapeBackable
{
    public void Show()
    {
        gameObject.SetActive(true);
        EscapeButtonHandler.Register(this);
    }

    public virtual void Hide()
    {
        EscapeButtonHandler.Deregister(this);
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void EscapeButtonAction()
    {
        Hide();
    }

    private void CloseAction()
    {
        Hide();
    }
}

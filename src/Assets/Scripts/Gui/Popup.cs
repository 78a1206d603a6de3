/*
 * A modal popup that stores confirm and close callbacks and registers with the escape-button
 * handler while it exists. It destroys itself after either action runs, and OnDestroy undoes the
 * registration.
 */
using UnityEngine;
using System;

public class Popup : MonoBehaviour, IEscapeBackable {
	public TextMesh labelDisplay;
	public TextMesh bodyDisplay;

	private Action onConfirmAction;
	private Action onCloseAction;

	public void Init(Action confirmAction, Action closeAction) {
		EscapeButtonHandler.Register(this);
		onConfirmAction = confirmAction;
		onCloseAction = closeAction;
	}

	public void SetStrings(string label, string body) {
		labelDisplay.text = label;
		bodyDisplay.text = body;
	}

	/// <summary>
	/// A null callback is allowed, and the popup still closes.
	/// </summary>
	private void ConfirmAction() {
		if(onConfirmAction != null) {
			onConfirmAction();
		}
		Close();
	}

	private void CloseAction() {
		if(onCloseAction != null) {
			onCloseAction();
		}
		Close();
	}

	private void Close() {
		Destroy(gameObject);
	}

	/// <summary>
	/// Escape acts like the close button, not confirm.
	/// </summary>
	public void EscapeButtonAction() {
		CloseAction();
	}

	void OnDestroy() {
		EscapeButtonHandler.Deregister(this);
	}
}

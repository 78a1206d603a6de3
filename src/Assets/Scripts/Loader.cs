/*
 * Boot screen that starts global setup, loads the Menu scene in the background and fills the bar
 * in stages: 0.1 and 0.2 during Awake, 0.2 to 0.8 with the scene load, then 0.8 to 1 while waiting
 * up to three seconds for an interstitial. It then shows the ad if one is ready, fades out and
 * destroys itself, firing LoaderWillHide before the fade and LoaderHidden at the end.
 */
using UnityEngine;
using System.Collections;
using EventExtensions;

public class Loader : MonoBehaviour {
	public static Loader instance;

    public static event EventExtensions.EventDelegate LoaderWillHide;
    public static event EventExtensions.EventDelegate LoaderHidden;

	public LoadingBar bar;

	/// <summary>
	/// Turns false as soon as the fade starts, and also once the object is destroyed, because a
	/// destroyed Unity object tests false.
	/// </summary>
	public static bool IsVisible {
		get { return
			instance && !instance.isHiding;}
	}

	float angle;

	void Awake() {
		instance = this;
		bar.Init();
		bar.SetProgress(0.1f);
		Global.Init();

		Shader.WarmupAllShaders();
		bar.SetProgress(0.2f);

		// Keeps the loader alive across the Menu scene load so it can cover that load and fade out
		// afterwards.
		DontDestroyOnLoad(gameObject);
	}

	void Start() {
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		this.StartCoroutine(Load);
		Global.LateInit();
	}

	IEnumerator Load() {
		AsyncOperation asyncOp = Application.LoadLevelAsync("Menu");
		while(!asyncOp.isDone) {
			bar.SetProgress(asyncOp.progress * 0.6f + 0.2f);
			yield return null;
		}

		yield return this.StartCoroutine(WaitForInterstitialCache);
	}

	
	float adLoadTimeout = 3f;

	IEnumerator WaitForInterstitialCache() {
		float timeout = adLoadTimeout;
		if (ShouldWaitForAd()) {
			while (!IsInterstitialCached() && timeout > 0) {
				timeout -= Time.deltaTime;
				// With timeout at 3 this gives 0.8, and with timeout at 0 it gives 1.
				bar.SetProgress(1f - timeout/adLoadTimeout * 0.2f);
				yield return null;
			}
			if (IsInterstitialCached()) {
				AdManager.ShowInterstitial();
			}
		}
		Hide();
	}

	private bool isHiding;

	void Hide() {
        LoaderWillHide.Fire();

		isHiding = true;
		iTween.FadeTo(gameObject, iTween.Hash("amount", 0.0f, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "Autodestroy"));
	}

	void Autodestroy() {
        LoaderHidden.Fire();
		Destroy(gameObject);
	}

	bool IsInterstitialCached() {
		return AdManager.IsInterstitialReady();
	}

	bool ShouldWaitForAd() {
		return Device.IsConnected() && !PlayerData.IsPremium();
	}
}

/*
 * Shows a centered button that starts loading the scene named by LeveName in the background, holds
 * scene activation until any key is pressed, and draws a progress bar across the screen bottom.
 */
using UnityEngine;
using System;
[Serializable]
public class AsynchronicLoadingz : MonoBehaviour {
	public AsyncOperation	Checker;
	public string	LeveName;
	public GUIStyle	SKIN;
	public bool	Menu	= true;
	public virtual void Start() {
		Time.timeScale = .5F;
	}
	
	public virtual void Update() {
	}
	
	public virtual void OnGUI() {
		if (Menu && GUI.Button(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 150, 600, 300), "LOAD GAME")) {
			Checker = Application.LoadLevelAsync(LeveName);
			// While activation is held back, Unity's progress stops at 0.9, so the bar stays short
			// of full width until a key is pressed.
			Checker.allowSceneActivation = false;
			// Hides the button so a second load cannot start.
			Menu         = false;
		}
		if (Checker != null && !Checker.isDone) {
			GUI.Label(new Rect(100, 100, 300, 300), "PRS ANY KEY");
			if (Input.anyKey) {
				Checker.allowSceneActivation = true;
			}
		}
		if (Checker != null) {
			// The bar's width is progress times screen width: 0.5 on a 1920-pixel screen gives
			// 960.
			GUI.Box(new Rect(0, Screen.height - 50, Checker.progress * Screen.width, 40), string.Empty, SKIN);
		}
	}
	
}

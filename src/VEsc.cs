/*
 * Keeps a list of the listed popups that are currently active, so Escape closes the one added
 * last. With none open, Escape shows the pause object, or loads the back scene if there is no
 * pause object.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using System;
using UniRx.Operators;
using UniRx.Diagnostics;
using UnityEngine.UI;

public class VEsc : MonoBehaviour {
	public List<GameObject> gameObjectList;
	public List<GameObject> gameObjectListActive;
	public string nameSceneBack;
	public GameObject pauseObj;


	void Awake(){
		for(int k = 0;k < gameObjectList.Count;k++){
			int ii = k;
			if(gameObjectList[k].activeSelf){
				gameObjectListActive.Add(gameObjectList[k]);
			}
			// ii is a per-iteration copy, so each callback refers to its own list entry rather
			// than the shared loop counter.
			gameObjectList[ii].OnEnableAsObservable().Subscribe(_=>{gameObjectListActive.Add(gameObjectList[ii]);});
			gameObjectList[ii].OnDisableAsObservable().Subscribe(_=>{gameObjectListActive.Remove(gameObjectList[ii]);});
		}
	}


	private void closePopUp(){
		// Deactivating the last entry fires its OnDisable subscription from Awake, which removes
		// it from the active list.
		gameObjectListActive[gameObjectListActive.Count-1].SetActive(false);
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(gameObjectListActive.Count == 0 && nameSceneBack != string.Empty){
				if(pauseObj != null){
					pauseObj.SetActive(true);
				}else{
					Application.LoadLevel(nameSceneBack);
				}
			}else if(gameObjectListActive.Count > 0){
				closePopUp();
			}else if(nameSceneBack == string.Empty){
				// Reached only when nothing is open and no back scene is set.
				print("Quit App");
			}
		}
	}
}

/*
 * Counts a UI text up from 0 to the level's cash reward, 2.7 seconds after start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class animcash : MonoBehaviour {

	Text cashText;

	void Awake(){
		cashText = GetComponent<Text> ();
		cashText.text = "0";
	}

	// Use this for initialization
	IEnumerator Start () {
		// WaitForSeconds runs on scaled time, so a zero timeScale would stall this coroutine.
		Time.timeScale = 1;
		yield return new WaitForSeconds(2.7f);
		// A mode without levels pays nothing.
		int cashReward = LevelParams.instance ? LevelParams.instance.cashReward : 0;
		for(int i = 0;i < 20;i++){
			yield return new WaitForSeconds(0.025f);
			cashText.text =(int)Mathf.Lerp(0f,cashReward,i/20f) + "$";
		}
		// The loop stops at 95%, so this shows the exact total.
		cashText.text = cashReward + "$";
		yield return new WaitForSeconds(1f);
	}
}

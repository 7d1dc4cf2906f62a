/*
 * When the player enters this trigger and no mission is active, a mission panel opens, the game
 * pauses and StartMission waits on the menu's start event. StartMission releases and activates the
 * listed AIs and counts their deaths. The last death pays the reward and shows a completion panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class MissionTest : MonoBehaviour {

	public List<GameObject> ais;
	public int missionMoney=1000;

	public void OnTriggerEnter( Collider other ) {
		if(other.gameObject.tag=="Player" && !activeM) {
			MyGameMenu.SetMissionMoney( missionMoney );

			MyGameMenuBase.ShowPanel( "PanelMission" );
			MyGameMenuBase.PauseGame( true );
			FindObjectOfType<MyGameMenu>().onMStart.AddListener( StartMission );
		}
	}

	public void StartMission() {
		// Each AI's death decrements this count, so three AIs pay out on the third OnDieAI call.
		c=ais.Count;
		foreach (var item in ais) {
			item.transform.parent=null;
			item.SetActive(true);
			item.GetComponent<AIController>().onDie.AddListener(OnDieAI);
		}
		transform.GetChild(0).gameObject.SetActive(false);
		transform.GetChild(1).gameObject.SetActive(false);
		// Clears every start listener so another start event doesn't rerun StartMission.
		FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();
		activeM=true;
		FindObjectOfType<MusicScript>().StartMissionMusic();
	}

	bool activeM;
	float c;
	public void OnDieAI() {
		c--;
		if(c==0) {
			LevelScores.AddT( missionMoney );
			MyGameMenuBase.ShowPanel( "PanelMissionC" );
			MyGameMenuBase.PauseGame( true );
		}
	}
}

/*
 * Runs a keep-moving mission: a gauge from 0 to 100 drains while the player's forward or backward
 * speed is below minSpeed and refills when faster, a beep quickens as it empties, and a label
 * counts down from missionTime. Reaching zero time completes the mission, while the displayed
 * gauge falling to about zero triggers an explosion, LoadC and the failure panel. Every repeating
 * loop stops once doneMission is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class Mission17 : MissionBase {
	[HideInInspector] public GameObject player;
	Rigidbody playerRigid;
	Transform playerRigidTransform;
	AudioSource aSource;
	public GameObject ais;
	public int missionMoney = 1000;
	public int missionTime = 50;
	GameObject ct1;
	public GameObject ct;
	UILabel timeLabel;
	UIProgressBar booPB;
	public GameObject booParticle;
	float speedBoo = 100, bpv = 1, bpvNew = 1;
	public float minSpeed = 9;
	float carSpeed;
	bool pbUpdate;
	bool doneMission;

	void Awake () {
		ais.SetActive(false);
	}

	void Start () {
		cMissionMoney = missionMoney;
		gameObject.GetComponent<BoxCollider>().size = new Vector3 (3f, 3f, 3f);
	}

	public void SetSpeedBoo(){
		if(doneMission)return;
		carSpeed = Mathf.Abs(playerRigidTransform.InverseTransformDirection(playerRigid.velocity).z);
		// Each 0.1 s tick with minSpeed 9: moving at 3 drains 6, moving at 12 adds 4, and the
		// result is clamped to 0..100.
		if(carSpeed < minSpeed) speedBoo -= (minSpeed-carSpeed); else speedBoo += carSpeed/3;
		speedBoo = Mathf.Clamp(speedBoo, 0, 100);
		bpv = speedBoo/100;
		pbUpdate = true;
		Invoke("SetSpeedBoo", 0.1f);
	}

	public void SoundPlay(){
		if(doneMission)return;
		aSource.Play();
		// The interval is the gauge fraction clamped to 0.15..1 s, e.g. 0.5 s at half and 0.15 s
		// when nearly empty.
		Invoke("SoundPlay", Mathf.Clamp(bpv, 0.15f, 1));
	}

	void Update () {
		if(pbUpdate){
			// The bar eases toward bpv at rate deltaTime*5, so failure waits for the smoothed
			// value, not the raw gauge, to reach 0.01.
			bpvNew = Mathf.Lerp(bpvNew, bpv, Time.deltaTime*5);
			booPB.value = Mathf.Clamp01(bpvNew);
			if(bpvNew <= 0.01f){
				doneMission = true;
				pbUpdate = false;
				StartCoroutine("FMission");
			}
		}
	}

	public override void StartMission(){
		player = GameObject.FindGameObjectWithTag("Player");
		playerRigid = player.GetComponent<Rigidbody>();
		playerRigidTransform = playerRigid.transform;
		ct1 = NGUITools.AddChild(FindObjectOfType<UIRoot>().gameObject, ct);
		timeLabel = ct1.GetComponentInChildren<UILabel>();
		booPB = ct1.GetComponentInChildren<UIProgressBar>();
		activeM = true;
		transform.Find("MapObjects").gameObject.SetActive(false);
		FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();
		StartTimer();
		Invoke("SetSpeedBoo", 1);
		aSource = GetComponent<AudioSource>();
		SoundPlay();
		ais.SetActive(true);
	}

	public void StartTimer(){
		if(doneMission)return;
		missionTime--;
		timeLabel.text = "Time: "+missionTime.ToString();
		if(missionTime > 0){
			Invoke("StartTimer", 1.0f);
		}else{
			DoneMission();
		}
	}

	public IEnumerator FMission(){
		
		if(ct1)Destroy(ct1);
		Instantiate(booParticle, player.transform.position+Vector3.up, player.transform.rotation);
		yield return new WaitForSeconds(0.5f);
		
		doneMission = true;
		pbUpdate = false;
		PlayerHealth.instance.LoadC();
		MyGameMenuBase.ShowPanel("PanelMissionF");MyGameMenuBase.PauseGame(true);
		
	}

	public override void PreDoneMission(){
		doneMission = true;
		pbUpdate = false;
		if(ct1)Destroy(ct1);
		transform.Find("MapObjects").gameObject.SetActive(false);
	}
}

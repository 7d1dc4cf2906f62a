/*
 * Refill station that sells ammo or health. When the Player enters its trigger, the game pauses,
 * the car is held still, and a panel opens showing the price and the player's money. The buy
 * button is rewired to AddA or AddH according to stationType, and it is enabled only if the
 * player's money covers the price. Each purchase plays the sound, deducts the price and closes the
 * panel.
 */
using UnityEngine;
using System.Collections;

public class AmmoHealthStation : MonoBehaviour {
	public enum StationType{Ammo,Health};
	public StationType stationType;
	public GameObject guiObject;
	public int price=100;
	
	public void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag=="Player")
		{
			ShowRPoint();
		}
	}
	
	public void ShowRPoint()
	{
		StartCoroutine("StopPlayer");
		MyGameMenuBase.ShowPanel("PanelRPoint");
		MyGameMenuBase.PauseGame(true);
		MyGameMenuBase.myGameMenu.textRMoney.text = "$"+price.ToString();
		MyGameMenuBase.myGameMenu.textRPMoney.text = "$"+MyGameSaver.PlayerMoney.ToString();
		// Cleared first so that handlers added on an earlier visit don't fire as well.
		MyGameMenuBase.myGameMenu.btnRpointBuy.onClick.Clear();
		if(stationType==StationType.Ammo)
		{
			MyGameMenuBase.ShowPanel("PanelRA");
			MyGameMenuBase.myGameMenu.btnRpointBuy.onClick.Add(new EventDelegate(AddA));
		}
		else
		{
			MyGameMenuBase.ShowPanel("PanelRH");
			MyGameMenuBase.myGameMenu.btnRpointBuy.onClick.Add(new EventDelegate(AddH));
		}
		MyGameMenuBase.myGameMenu.btnRpointBuy.isEnabled = price <= MyGameSaver.PlayerMoney;
	}
	
	public void AddA()
	{
		GetComponent<AudioSource>().Play();
		MyGameSaver.PlayerMoney-=price;
		FindObjectOfType<WeaponController>().AddAmmo(101);
		MyGameMenuBase.myGameMenu.BtnRpointCancel();
	}
	
	public void AddH()
	{
		GetComponent<AudioSource>().Play();
		MyGameSaver.PlayerMoney-=price;
		FindObjectOfType<PlayerHealth>().AddHealth(1000);
		MyGameMenuBase.myGameMenu.BtnRpointCancel();
	}
	
	public IEnumerator StopPlayer()
	{
		GameObject playerCar = PlayerHealth.instance.gameObject;
		
		Rigidbody playerRigidbody = playerCar.GetComponent<Rigidbody>();
		
		playerCar.GetComponent<CarController>().Active(false);
		
		float t=0;
		while(t<1f)
		{
			playerRigidbody.velocity = Vector3.zero;
			// Unscaled time keeps the one-second hold running while the game is paused.
			t+=Time.unscaledDeltaTime;
			yield return null;
		}
		
		playerCar.GetComponent<CarController>().Active(true);
	}
}

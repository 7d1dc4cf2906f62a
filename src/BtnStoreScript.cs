/*
 * Store button for the single in-app product named by mId. A click starts a purchase, unless a
 * non-consumable is already owned, in which case it only records the flag. On success, coin packs
 * add money while other items flag a level restart. SaveP then stores the matching MyGameSaver
 * flag and greys out the button.
 */
using UnityEngine;

public class BtnStoreScript : MonoBehaviour {
	public enum BuyItems{m1, m2, m3, m4, m, noads, allcars, allupgr, uammo};
	public BuyItems mId;
	public bool isCons=false;
	bool btnDisabled=false;
	
	void Start()
	{
		gameObject.GetComponent<UIButton>().onClick.Add(new EventDelegate(BtnBuy));
	}

	void OnEnable()
	{
		// Re-checks ownership whenever the button is shown, so bought items appear disabled.
		CheckP(mId.ToString());
	}
	
	public void BtnBuy()
	{
		if(isCons)
		{
			// The handler unsubscribes itself after any result, whether the purchase succeeded or
			// not.
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			UM_InAppPurchaseManager.Client.Purchase(mId.ToString());
		}
		else
		{
			if(!UM_InAppPurchaseManager.Client.IsProductPurchased(mId.ToString()))
			{
				UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
				UM_InAppPurchaseManager.Client.Purchase(mId.ToString());
			}
			else
			{
				SaveP(mId.ToString());
			}
		}
	}
	
	void OnPurchaseFlowFinishedAction (UM_PurchaseResult result)
	{
		if(result.isSuccess)
		{
			string productId = result.product.id;
			
			if(isCons)
			{
				// Coin pack amounts; an id outside m1–m4 adds nothing.
				int addM = 0;
				if(productId==BuyItems.m1.ToString()){
					addM = 10000;
				}
				if(productId==BuyItems.m2.ToString()){
					addM = 30000;
				}
				if(productId==BuyItems.m3.ToString()){
					addM = 50000;
				}
				if(productId==BuyItems.m4.ToString()){
					addM = 100000;
				}
				MyGameSaver.PlayerMoney+=addM;
				// Refreshes the store after the money changes.
				FindObjectOfType<StoreScript>().CheckItems();
			}
			else
			{
				FindObjectOfType<StoreScript>().restartLevel=true;
			}
			
			
			SaveP(productId);
		}
		
		UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
	}

		
	public void SaveP(string itemId)
	{
		if(itemId=="noads"){MyGameSaver.BuyNoAds = 1; DisableButton();}
		if(itemId=="m"){MyGameSaver.BuyM = 1;CheckP(itemId);}
		if(itemId=="allcars"){MyGameSaver.BuyAllCars = 1;DisableButton();}
		if(itemId=="allupgr"){MyGameSaver.BuyAllUpgr = 1;DisableButton();}
		if(itemId=="uammo"){MyGameSaver.BuyUAmmo = 1;DisableButton();}

	}
	
	public void CheckP(string itemId)
	{
		if(itemId=="noads"){if(MyGameSaver.BuyNoAds==1){DisableButton();}}
		if(itemId=="m")
		{
			if(MyGameSaver.BuyM==1)
			{
				DisableButton();
				// Owning m also disables the m1, m2 and m3 buttons in the scene.
				foreach(BtnStoreScript b in FindObjectsOfType<BtnStoreScript>())
				{
					if(b.mId==BuyItems.m1 || b.mId==BuyItems.m2 || b.mId==BuyItems.m3)
					{
						b.DisableButton();
					}
				}
				
			}
		}
		if(itemId=="allcars"){if(MyGameSaver.BuyAllCars==1){DisableButton();}}
		if(itemId=="allupgr"){if(MyGameSaver.BuyAllUpgr==1){DisableButton();}}
		if(itemId=="uammo"){if(MyGameSaver.BuyUAmmo==1){DisableButton();}}
	}
	
	/// <summary>
	/// Runs once: turns off the UIButton and fades it and every child to 0.55 alpha over 0.1
	/// seconds.
	/// </summary>
	public void DisableButton()
	{
		if(!btnDisabled)
		{
		gameObject.GetComponent<UIButton>().enabled = false;
		foreach(Transform t in gameObject.GetComponentsInChildren<Transform>())
			TweenAlpha.Begin(t.gameObject,0.1f,0.55f);
		btnDisabled = true;
		}
	}
}

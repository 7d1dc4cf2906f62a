/*
 * Holds the garage's English and Russian texts, prices and upgrade data. In Awake it picks the
 * language from MySimpleLocalization.cgl and packs the per-item fields into arrays. The lookup
 * methods index those arrays by a category cu and a level cl. Category 0 means weapons, and
 * categories 1 to 4 map to engine, armor, bumper and spikes in the order Awake builds
 * upgradesObjList. The lookups depend on Awake having filled the arrays first.
 */
using UnityEngine;
using System;

public class GarageScript : MonoBehaviour
{
	[Header ("CarName")]
	public string car1Name = "car1";
	public string car1NameRu = "car1";
	[Header ("Price")]
	public int car1Price = 100;
	public string car2Name = "car2";
	public string car2NameRu = "car1";
	public int car2Price = 100;
	public string car3Name = "car3";
	public string car3NameRu = "car1";
	public int car3Price = 100;
	public string car4Name = "car4";
	public string car4NameRu = "car1";
	public int car4Price = 100;
	[Header ("Weapons")]
	public string titleWeapons = "Weapons";
	public string titleWeaponsRu = "Weaponsru";
	[Header ("Weapon Description")]
    public string wDescription1 = "car1";
    public string wDescription1Ru = "car1";
	public string wDescription2 = "car1";
	public string wDescription2Ru = "car1";
	public string wDescription3 = "car1";
	public string wDescription3Ru = "car1";
	public string wDescription4 = "car1";
	public string wDescription4Ru = "car1";
	public string wDescription5 = "car1";
	public string wDescription5Ru = "car1";
	[HideInInspector]
	public string[] wDescription;
	[HideInInspector]
	public string[] carName;
	[HideInInspector]
	public int[] carPrice;
	[Header ("Weapons")]
	public int[] weaponPrice;
	[Header ("Upgrades")]
	public UpgrObf uArmor;
	public UpgrObf uBumper;
	public UpgrObf uEngine;
	public UpgrObf uSpikes;
	[HideInInspector]
	public UpgrObf[] upgradesObjList;
	[Header ("WeaponsUpgr")]
	public UpgrObf uW1;
	public UpgrObf uW2;
	public UpgrObf uW3;
	public UpgrObf uW4;
	public UpgrObf uW5;
	[HideInInspector]
	public UpgrObf[] upgradesWList;
	[Header ("CarUpgradeBar")]
	public float procentPerLevel = 10f;
	[HideInInspector]
	public CarUpgradeBar[] carUpgradeBar;
	public CarUpgradeBar car1UpgradeBar;
	public CarUpgradeBar car2UpgradeBar;
	public CarUpgradeBar car3UpgradeBar;
	public CarUpgradeBar car4UpgradeBar;
	[Header ("PlayerStart")]
	public int playerStartMoney = 10000;
	[Header ("PanelText")]
	public string selectTextCar = "Select Car";
	public string selectTextCarRu = "Выбери машину";
	public string carUpgrText = "Upgrade Car";
	public string carUpgrTextRus = "Улудшить машину";
	public string upgrText = "Upgrade";
	public string upgrTextRu = "Улудшить";
	
	[Serializable]
	public class UpgrObf
	{
		public string upgradeName = "upgradeName";
		public string upgradeNameRu = "upgradeName ru";
		public UpgrItem L1;
		public UpgrItem L2;
		public UpgrItem L3;

		/// <summary>
		/// Passes its own name pair and each level's texts by reference to
		/// MySimpleLocalization.SetCglV. It then returns itself, so Awake can build the arrays
		/// inline.
		/// </summary>
		public UpgrObf Cgl ()
		{
			MySimpleLocalization.SetCglV (ref upgradeName, ref upgradeNameRu);
			L1.Cgl ();
			L2.Cgl ();
			L3.Cgl ();
			return this;
		}

		public UpgrItem GetUItem (int level)
		{
			// Level 0 gives L1 and level 1 gives L2. Any other value, including a negative one,
			// gives L3.
			if (level == 0) {
				return L1;
			} else if (level == 1) {
				return L2;
			} else {
				return L3;
			}
		}
	}
	
	[Serializable]
	public class UpgrItem
	{
		public string uLevelName = "Item name";
		public string uLevelNameRu = "Item name ru";
		public int uLevelPrice = 5;
		public string uLevelDescription = "Item Description";
		public string uLevelDescriptionRu = "Item Description ru";
		
		public void Cgl ()
		{
			MySimpleLocalization.SetCglV (ref uLevelName, ref uLevelNameRu);
			MySimpleLocalization.SetCglV (ref uLevelDescription, ref uLevelDescriptionRu);
		}
		
	}

	[Serializable]
	public class CarUpgradeBar
	{
		[Range (0, 1)]
		public float speedPB = 0.25f;
		[Range (0, 1)]
		public float deadlinessPB = 0.25f;
		[Range (0, 1)]
		public float protectionPB = 0.25f;
	}

	// Use this for initialization
	void Awake ()
	{
		MySimpleLocalization.SetCglV (ref titleWeapons, ref titleWeaponsRu);
		// cgl 0 selects the English fields and any other value selects the Russian ones. The three
		// panel texts are switched only in the Russian branch.
		if (MySimpleLocalization.cgl == 0) {
            wDescription = new string[]{ wDescription1, wDescription2, wDescription3, wDescription4, wDescription5 };
            carName = new string[]{ car1Name, car2Name, car3Name, car4Name };
        } else {
            selectTextCar = selectTextCarRu;
            carUpgrText = carUpgrTextRus;
            upgrText = upgrTextRu;
            wDescription = new string[]{ wDescription1Ru, wDescription2Ru, wDescription3Ru, wDescription4Ru, wDescription5Ru };
            carName = new string[]{ car1NameRu, car2NameRu, car3NameRu, car4NameRu };
        }
		// The order here is engine, armor, bumper, spikes, which differs from the field order.
		// Category cu maps to index cu - 1, so GetUPrice(2, 1) returns the armor L2 price.
		upgradesObjList = new UpgrObf[]{ 
			uEngine.Cgl (),
			uArmor.Cgl (),
			uBumper.Cgl (),
			uSpikes.Cgl ()
		};
		// Car prices are the same for both languages.
		carPrice = new int[]{ car1Price, car2Price, car3Price, car4Price };
		upgradesWList = new UpgrObf[]{ 
			uW1.Cgl (),
			uW2.Cgl (),
			uW3.Cgl (),
			uW4.Cgl (),
			uW5.Cgl ()
		};
		carUpgradeBar = new CarUpgradeBar[]{car1UpgradeBar, car2UpgradeBar, car3UpgradeBar, car4UpgradeBar};
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public int GetUPrice (int cu, int cl)
	{
		int p;
		if (cu != 0) {
			p = upgradesObjList [cu - 1].GetUItem (cl).uLevelPrice;
		} else {
			// For weapons, cl indexes weaponPrice directly instead of selecting an upgrade level.
			p = weaponPrice [cl];
		}
		return p;
	}
	
	public string GetTitles (int cu)
	{
		string p;
		if (cu != 0) {
			p = upgradesObjList [cu - 1].upgradeName;
		} else {
			p = titleWeapons;
		}
		return p;
	}
	
	public string[] GetText (int cu, int cl)
	{
		string a, b, c;
		if (cu != 0) {
			cu--;
			a = upgradesObjList [cu].upgradeName;
            b = upgradesObjList[cu].GetUItem(cl).uLevelName;
            c = upgradesObjList[cu].GetUItem(cl).uLevelDescription;
		} else {
			// With cu 0, cl picks a weapon from upgradesWList. Only its name is returned, and the
			// other two entries are empty.
			a = upgradesWList [cl].upgradeName;
			b = string.Empty;
			c = string.Empty;
		}
		return new string[]{ a, b, c };
	}
	
	public string[] GetWText (int cw, int cl)
	{
		string a = upgradesWList[cw].upgradeName;
            // The level is shifted by one, so cl 0 reads L2 and cl 1 or above reads L3. L1 is
            // never read here.
            string b = upgradesWList[cw].GetUItem(cl+1).uLevelName;
            string c = upgradesWList[cw].GetUItem(cl+1).uLevelDescription;
		return new string[]{ a, b, c };
	}
}

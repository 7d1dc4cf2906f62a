/*
 * Store screen. Awake connects the purchase client if it is not already connected. Start shows the
 * player's money, asks any garage in the scene to refresh, and wires the arrow and back buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoreScript : MonoBehaviour
{
    public UILabel textPlaterMoney;
    public List<GameObject> panelSList;

    public UIButton btnL;
    public UIButton btnR;
    public UIButton btnBack;

    private int c;
    [HideInInspector]
    public bool restartLevel;

    public void Awake()
    {
        if (!UM_InAppPurchaseManager.Client.IsConnected)
            UM_InAppPurchaseManager.Client.Connect();
    }

    private void Start()
    {
        CheckItems();

        // Both arrows call the same method, so either one advances the selection.
        btnL.onClick.Add(new EventDelegate(this.BtnLR));
        btnR.onClick.Add(new EventDelegate(this.BtnLR));
        btnBack.onClick.Add(new EventDelegate(this.BtnBack));
    }


    public void BtnLR()
    {
        // c alternates between 0 and 1, so only the first two panels are reachable. The first
        // click shows panel 1.
        c++;

        if (c > 1)
            c = 0;

        foreach (GameObject g in panelSList)
        {
            g.SetActive(false);
        }

        // The panel appears at 0.15 alpha and tweens to full over half a second.
        panelSList[c].GetComponent<UIPanel>().alpha = 0.15f;
        panelSList[c].SetActive(true);

        TweenAlpha.Begin(panelSList[c], 0.5f, 1f);
    }

    public void BtnBack()
    {
        // With restartLevel set in the garage scene, the garage is reloaded. Otherwise the store's
        // parent object is destroyed.
        if (restartLevel && SceneManager.GetActiveScene().name == "GarageScene")
            MyLevelLoader.LoadLevel("GarageScene");
        else
            Destroy(gameObject.transform.parent.gameObject);
    }

    public void CheckItems()
    {
        textPlaterMoney.text = "$" + MyGameSaver.PlayerMoney;

        // The garage refresh runs only when a GarageSceneScript exists in the scene.
        if (FindObjectOfType<GarageSceneScript>())
            FindObjectOfType<GarageSceneScript>().StoreRefresh();
    }
}

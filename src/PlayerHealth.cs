/*
 * Holds the player's health across the level. MyStart must run before damage is applied, because
 * it sets the audio source and damage clip and loads the saved per-car health. Changes are pushed
 * to the HUD through MyGameMenu and drive the smoke particles. Reaching zero starts a game-over
 * coroutine that restores saved state and shows a result panel. The health value is written back
 * to the save when the component is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    private static PlayerHealth _instance;

    private AudioSource aSource;

    public int currentHealth;

    private AudioClip damageSound;
    public AudioClip dieSound;
    public GameObject smokeParticle;

    private bool startGameOver;

    [HideInInspector]
    public bool unlimHealth;
    public int health = 100;

    public static PlayerHealth instance
    {
        get
        {
            // Lazily caches the first PlayerHealth found in the scene and reuses it on later
            // calls.
            if (!_instance)
                _instance = FindObjectOfType<PlayerHealth>();

            return _instance;
        }
    }

    public void MyStart()
    {
        aSource = GetComponent<AudioSource>();
        int savedHealth = MyGameSaver.LoadCHealth(MyGameSaver.PlayerCCar);

        // A saved value below 1 counts as none, so the player starts at full health.
        if (savedHealth < 1)
            currentHealth = health;
        else
            currentHealth = savedHealth;

        MyGameMenu.SetHealth(currentHealth);

        damageSound = MyGameManager.instance.aiHitAudioClip;
    }

    public void AddHealth(int h)
    {
        currentHealth += h;

        if (currentHealth > health)
            currentHealth = health;

        SetHealth();
    }

    public void ApplyDamage(int damage)
    {
        // Once health is at or below zero, further damage is ignored until health is restored.
        if (currentHealth < 1)
            return;

        if (!unlimHealth)
            currentHealth -= damage;
        else
            currentHealth += damage;

        if (currentHealth > 0)
        {
            SetHealth();
            aSource.PlayOneShot(damageSound);
        }
        else
        {
            MyGameMenu.SetHealth(0);
            // The startGameOver flag keeps a second coroutine from starting while one is already
            // running.
            if (!startGameOver) StartCoroutine("StartGameOver");
        }
    }

    IEnumerator StartGameOver()
    {
        startGameOver = true;
        Debug.Log(currentHealth);
        aSource.PlayOneShot(dieSound);
        yield return new WaitForSeconds(0.5f);
        // After the half-second delay, the saved money, bullets and health are reloaded before the
        // ad and the panel are shown.
        LoadC();

        MyAdmobScript.ShowAd();

        MyGameMenuBase.PauseGame(true);
        // mStart selects which of the two end panels is shown.
        if (MyGameManager.instance.mStart)
            MyGameMenuBase.ShowPanel("PanelMissionF");
        else
            MyGameMenuBase.ShowPanel("PanelWasted");

        startGameOver = false;
    }

    public void SetHealth()
    {
        MyGameMenu.SetHealth(currentHealth);

        if (!unlimHealth && smokeParticle)
        {
            // Smoke appears at 50 health or less and is scaled by the missing health, so 40 gives
            // 0.6. The first child is shown only at 25 or less.
            if (currentHealth <= 50)
            {
                smokeParticle.SetActive(true);
                smokeParticle.GetComponent<ParticleScaler>().particleScale = (100f - currentHealth) / 100f;
                smokeParticle.transform.GetChild(0).gameObject.SetActive(currentHealth <= 25);
            }
            else
                smokeParticle.SetActive(false);
        }
    }

    public void LoadC()
    {
        int[] data = MyGameSaver.LoadCurrentState();

        MyGameSaver.PlayerMoney = data[0];

        // A saved bullet value of -1 leaves the weapon's current bullets unchanged.
        if (data[1] != -1)
            FindObjectOfType<WeaponController>().bullets = data[1];

        currentHealth = data[2];

        if (currentHealth < 0)
            currentHealth = 0;

        SetHealth();
    }

    public void RestartHealth()
    {
        currentHealth = health;
        SetHealth();
    }

    void OnDisable()
    {
        MyGameSaver.SaveCHealth(MyGameSaver.PlayerCCar, currentHealth);
    }
}

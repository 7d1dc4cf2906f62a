/*
 * Tracks a target's health and shows the mission-failed panel once it drops to zero or below.
 */
using UnityEngine;

public class TargetHealth : MonoBehaviour
{
	public int health = 100;
	
	HealthBar hb;
	
	public void ApplyDamage(int damage)
	{
		health -= damage;
		// hb is set only by SetHealth when a HealthBar child exists, so it may be null.
		if (hb)
		{
			hb.SetHealth(health);
		}
		if (health <= 0)
		{
			FindObjectOfType<PlayerHealth>().LoadC();
			if (hb)
			{
				hb.DestroyHealth();
			}
			
			MyGameMenuBase.ShowPanel("PanelMissionF");
			MyGameMenuBase.PauseGame(true);
		}
	}
	
	public void SetHealth(int h)
	{
		health = h;
		if (GetComponentInChildren<HealthBar>())
		{
			hb = GetComponentInChildren<HealthBar>();
			hb.SetStartHealth(health);
		}
	}
}

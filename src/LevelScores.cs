/*
 * Static level counters, reached through the instance set in the most recent Awake. AddT also adds
 * the same amount to the saved player money.
 */
using UnityEngine;

public class LevelScores : MonoBehaviour
{
	public static LevelScores levelScores;
	public int k, v, t;
	
	public void Awake ()
	{
		levelScores = this;
	}
	
	public static void AddK ()
	{
		levelScores.k++;
	}
	
	public static void AddV ()
	{
		levelScores.v++;
	}
	
	public static void AddT (int a)
	{
		levelScores.t += a;
		MyGameSaver.PlayerMoney += a;
	}

	public static int getK {
		get {
			return levelScores.k;
		}
	}

	public static int getV {
		get {
			return levelScores.v;
		}
	}

	public static int getT {
		get {
			return levelScores.t;
		}
	}
}

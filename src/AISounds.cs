/*
 * Plays an enemy's move sound as its AudioSource's main clip from Start, and layers the damage,
 * death and attack clips over it as one-shots.
 */
using UnityEngine;

public class AISounds : MonoBehaviour {

    private AudioSource a;


    public AudioClip moveSound;
    public AudioClip damageSound;
    public AudioClip dieSound;
    public AudioClip attackSound;


    private void Start()
    {
        a = gameObject.GetComponent<AudioSource>();
		a.clip = moveSound;
		a.Play();
    }


    public void MoveSound()
    {
        a.PlayOneShot(moveSound);
    }

    public void DamageSound() {
        a.PlayOneShot(damageSound);
    }

    public void DieSound()
    {
        a.PlayOneShot(dieSound);
    }

    public void AttackSound()
    {
        a.PlayOneShot(attackSound);
    }
}

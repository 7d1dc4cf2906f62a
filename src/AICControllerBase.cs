/*
 * Holds shared hit and death events and overridable hooks for AI controllers.
 */
using UnityEngine;
using UnityEngine.Events;
public abstract class AICControllerBase : MonoBehaviour
{
	public UnityEvent onHit,onDie;
	public virtual void SetTarget(GameObject a){
	}
	public virtual void AAttack(){
	}
	public virtual void ADamage(){
	}
}

/*
 * Forwards damage from a hit part to the Mission16Target two levels up, ignoring it once that
 * target is destroyed.
 */
using UnityEngine;
using UnityEngine.Events;

public class Mission16TargetObject : MonoBehaviour {
	Mission16Target mtarget;
	void Start () {
		mtarget = transform.parent.parent.gameObject.GetComponent<Mission16Target>();
	}
	
	public void GetDamage(int d){
		if(!mtarget.isBoo){
				mtarget.GetDamage(d);
		}
	}
}

/*
 * Forwards damage from a piece two levels below a Mission19Target until that target is wrecked.
 */
using UnityEngine;

public class Mission19TargetObject : MonoBehaviour
{
	Mission19Target mtarget;

	void Start ()
	{
		mtarget = transform.parent.parent.gameObject.GetComponent<Mission19Target> ();
	}

	public void GetDamage (int d)
	{
		if (!mtarget.isBoo) {
			mtarget.GetDamage (d);
		}
	}
}

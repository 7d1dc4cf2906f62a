/*
 * Forwards the Animator's AAttack and ADamage events to the AICControllerBase on this object or a
 * parent.
 */
using UnityEngine;

public class AnimationEventScript : MonoBehaviour {

    private AICControllerBase aiController;


	// Использовать для инициализации
	private void Start () {
		aiController = GetComponentInParent<AICControllerBase>();
	}



    public void AAttack()
    {
        aiController.AAttack();
    }

    public void ADamage()
    {
        aiController.ADamage();
    }

}

using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class SkidTrail : MonoBehaviour
    {
        public float m_PersistTime = 5;             // how long the skidmarks should stay

        /// <summary>
        /// As a coroutine, Start checks once every frame, beginning one frame after creation.
        /// </summary>
        private IEnumerator Start()                 // Start is called when the object is instantiated
        {
            while (true)
            {
                yield return null;

                // Once the grandparent is gone the trail is detached, and it is destroyed
                // m_PersistTime seconds later.
                if (transform.parent.parent == null)// if the skidmarks are no longer attached to anything:
                {
                    Destroy(gameObject, m_PersistTime);// destroy them after the persist time
                }
            }
        }
    }
}

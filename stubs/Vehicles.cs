// Stand-ins for the car plug-ins as the scripts use them: the player's car controller (outside any
// namespace, as the scripts name it), the Standard Assets AI driver, audio and wheel effects (in the
// namespace the scripts' using directives name), Realistic Car Controller's chase camera (it follows
// the player's car, pulled back for a trailer) and a particle scaler. The player's car drives itself
// from MyCarInput, an AI car drives toward its target; both move through their Rigidbody.
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class CarController : MonoBehaviour
{
    [System.Serializable]
    public class CarEngine
    {
        public float[] powerArray = { 0, 10, 20, 20, 20, 20, 20 };
    }

    public CarEngine engine = new CarEngine();
    public float turnSpeed = 90, acceleration = 10;
    bool active = true;
    float speed;

    public float TopSpeed
    {
        get { float top = 0; foreach (var p in engine.powerArray) top = Mathf.Max(top, p); return top; }
    }

    public void Active(bool a) { active = a; }

    internal void Drive(float steer, float throttle, float top)
    {
        var body = GetComponent<Rigidbody>();
        speed = Mathf.MoveTowards(speed, throttle * top, acceleration * Time.deltaTime);
        transform.Rotate(0, steer * turnSpeed * Time.deltaTime * Mathf.Clamp(speed / 5, -1, 1), 0);
        if (body) body.velocity = transform.forward * speed;
    }

    void FixedUpdate()
    {
        if (!active || GetComponent<CarAIControl>()) return;
        Drive(MyCarInput.x, MyCarInput.y, TopSpeed);
    }
}

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarAIControl : MonoBehaviour
    {
        Transform target;
        float cautiousDistance;

        public void SetTarget(Transform t) { target = t; }
        public void SetCautiousMDistance(float d) { cautiousDistance = d; }

        void FixedUpdate()
        {
            var car = GetComponent<CarController>();
            if (!target || !car || !car.enabled) return;
            Vector3 local = transform.InverseTransformPoint(target.position);
            float distance = local.magnitude;
            float top = cautiousDistance > 0 && distance < cautiousDistance ? car.TopSpeed * distance / cautiousDistance : car.TopSpeed;
            car.Drive(Mathf.Clamp(local.x / Mathf.Max(distance, 0.01f) * 2, -1, 1), distance > 1 ? 1 : 0, top);
        }
    }

    public class CarAudio : MonoBehaviour { }

    public class WheelEffects : MonoBehaviour { }
}

public class RCCCarCamera : MonoBehaviour
{
    public static RCCCarCamera instance;
    public float distance = 6, height = 2, heightOffset;
    public float trailerDistance = 12;
    float normalDistance;
    bool trailerView;
    Transform car;

    void Awake() { instance = this; }

    // Stands `distance` behind the player's car (the object that holds PlayerHealth) and
    // `height + heightOffset` above it, looking at it; nothing to follow until there is a car.
    void LateUpdate()
    {
        if (!car) { var player = FindObjectOfType<PlayerHealth>(); if (!player) return; car = player.transform; }
        transform.position = car.position - car.forward * distance + Vector3.up * (height + heightOffset);
        transform.rotation = Quaternion.LookRotation(car.position - transform.position);
    }

    // The view for a car towing a trailer: pulled back to take in the trailer.
    public void PCamera()
    {
        if (trailerView) return;
        normalDistance = distance;
        distance = trailerDistance;
        trailerView = true;
    }

    public void CCamera()
    {
        if (!trailerView) return;
        distance = normalDistance;
        trailerView = false;
    }
}

public class ParticleScaler : MonoBehaviour
{
    public float particleScale = 1;
}

/*
 * Drives an animated walker from the traffic AI's steering callbacks: the AI hands over steering,
 * brake and throttle, and those are mapped to the speed and angle that Locomotion plays each
 * frame.
 */
using UnityEngine;
 public class PedestrianController : MonoBehaviour
{	protected Animator animator;
    private float speed = 0;
    public float direction = 0;
    private Locomotion locomotion;

    private Rigidbody body;

    void Start ()
    {
         body= GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        locomotion = new Locomotion(animator);
        TSTrafficAI AI = GetComponent<TSTrafficAI>();
        AI.OnUpdateAI = OnAIUpdate;
        // The AI reads the walker's speed from the Rigidbody through this callback.
        AI.UpdateCarSpeed = UpdateSpeed;
	}

    void UpdateSpeed(out float carSpeed)
    {

        // The speed along the walker's facing.
        carSpeed = Vector3.Dot(body.velocity, transform.forward);
    }
	
	void OnAIUpdate(float steering, float brake, float throttle,bool isUpSideDown){
       // Throttle 0.8 and brake 0.3 give speed 0.5; when brake exceeds throttle the result clamps
       // to 0.
       speed = Mathf.Clamp01(throttle - brake);
       direction = steering;
	}

	void Update () {
        if (animator)
        {
            // Rotation is locked again every frame, so physics cannot tip the walker over.
            if(body.constraints!= RigidbodyConstraints.FreezeRotation)
            body.constraints=RigidbodyConstraints.FreezeRotation ;
            // Steering ±1 maps to an angle of ±45 for Locomotion.
            locomotion.Do(this.speed, 45.0f * this.direction);
        }
    }
}

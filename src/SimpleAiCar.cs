/*
 * Drives a non-player car each LateUpdate by setting acceleration, braking and a target point on
 * its Car. With a weapon target, it matches a fraction of the target's speed that depends on how
 * far ahead it is, and sidesteps when lined up with the target. Without one, it heads for its own
 * random lane x. The target point's x is always kept one unit inside the game's lane limits.
 */
using UnityEngine;

[RequireComponent(typeof(AiWeaponController))]
public class SimpleAiCar : MonoBehaviour
{

    private const float AVOID_RADIUS = 4;

    public Car control;

    public Damagable damage;

    private AiWeaponController weapon;
    private float myOffset;
    private float myAcceleration = 1f;


    // Use this for initialization
    public void Start()
    {
        // Remove any AI drivers from the player
        if (control.isPlayer)
        {
            // On the player's car only this component is removed.
            Destroy(this);
        }
        else
        {
            
            // Random lane x in [-1, 1], used as an absolute x when there is no target.
            myOffset = -1 + Random.value * 2;
            weapon = GetComponent<AiWeaponController>();
        }
    }

    // Update is called once per frame
    public void LateUpdate()
    {
        // Defaults are reset every frame before the target-based logic overrides them.
        control.acceleration = 1;
        control.breaking = 0;

        // if for some reason we arn't done our work, 
        // keep moving forward
        control.target = transform.position + new Vector3(0, 0, 1);

        if (weapon.target)
        {
            // get the relative position of the target to ourselves
            float dx =  transform.position.x - weapon.target.transform.position.x;
            // dy is positive when this car is ahead of the target in z.
            float dy = transform.position.z - weapon.target.transform.position.z;
            Vector2 delta = new Vector2(dx, dy);

            float speedTweek = 1;
            // Speed factor relative to the target: 1.1 when behind or less than 1 ahead, falling
            // to 0.1 beyond 30 ahead. For example, dy 15 gives 0.5, so the car aims for half the
            // target's speed.
            if (dy < 1)
            {
                speedTweek = 1.1f;
            }
            else if (dy > 30)
            {
                speedTweek = 0.1f;
            }
            else if (dy > 20)
            {
                speedTweek = 0.35f;
            }
            else if (dy > 10)
            {
                speedTweek = 0.5f;
            } 
            else if (dy > 3)
            {
                speedTweek = 0.65f;
            } 
            else if (dy > 1)
            {
                speedTweek = 0.75f;
            }
            
            if (control.velocity.magnitude < weapon.target.velocity.magnitude * speedTweek)
            {
                // myAcceleration moves by 2.5 per second toward that speed and has no upper bound;
                // only the applied value is floored at 0.
                myAcceleration += 2.5f * Time.deltaTime;
            }
            else if (control.velocity.magnitude > weapon.target.velocity.magnitude * speedTweek)
            {
                myAcceleration -= 2.5f * Time.deltaTime;
            }
            control.acceleration = myAcceleration < 0 ? 0 : myAcceleration;

            // When more than 0.5 behind and within 1.5 sideways, the car steers half a unit away
            // from the target's side, AVOID_RADIUS ahead.
            if (transform.position.z < weapon.target.transform.position.z - 0.5f)
            {
                if (Mathf.Abs(transform.position.x - weapon.target.transform.position.x) < 1.5f)
                {
                    if (weapon.target.transform.position.x > transform.position.x)
                    {
                        control.target = new Vector3(transform.position.x - 0.5f, control.target.y, transform.position.z + AVOID_RADIUS);
                    }
                    else
                    {
                        control.target = new Vector3(transform.position.x + 0.5f, control.target.y, transform.position.z + AVOID_RADIUS);
                    }
                }
            }
            else if (weapon.target.transform.position.z + 3 > transform.position.z)
            {
                // Same sidestep when between 0.5 behind and 3 ahead; further ahead, the
                // straight-ahead default stays.
                if (Mathf.Abs(transform.position.x - weapon.target.transform.position.x) < 1.5f)
                {
                    if (weapon.target.transform.position.x > transform.position.x)
                    {
                        control.target = new Vector3(transform.position.x - 0.5f, control.target.y, transform.position.z + AVOID_RADIUS);
                    }
                    else
                    {
                        control.target = new Vector3(transform.position.x + 0.5f, control.target.y, transform.position.z + AVOID_RADIUS);
                    }
                }

            } 
        }
        else
        {
            // With no target, the car heads for myOffset.
            control.target = new Vector3(myOffset, control.target.y, transform.position.z + AVOID_RADIUS);
        }
        // Keeps one unit of margin from each lane limit.
        if (control.target.x > GameWindow.instance.limitRight-1)
        {
            control.target = new Vector3(GameWindow.instance.limitRight-1, control.target.y, control.target.z);
        }
        else if (control.target.x < GameWindow.instance.limitLeft+1)
        {
            control.target = new Vector3(GameWindow.instance.limitLeft+1, control.target.y, control.target.z);
        }
    }
}

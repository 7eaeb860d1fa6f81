/*
 * Steers the player's car from either a touch drag or device tilt. The InputElement handler turns
 * a press and drag into vector.x, and Update falls back to the accelerometer when no touch is
 * held. Update then eases a steering value that tilts the visual, sets the car's target point and
 * clamps it to the game's lane limits. elastargetX follows a damped spring and in this class is
 * only drawn as a gizmo.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]
public class CarControl : MonoBehaviour
{
    public Vector2 vector = new Vector2(0, 0);
    public float movementX = 0;
    public GameWindow game;
    public Transform visual;
    private float steer = 0;
    private float vx;
    private float px;
    /// <summary>
    /// Spring-smoothed x that eases toward the lane point computed from the steering; OnDrawGizmos
    /// draws it as a sphere.
    /// </summary>
    public float elastargetX;
    private float elasticity = 0.6f;
    private float strength = 0.4f;
    private bool isDown;
    private float initalAngle = 0f;
    public bool useAccerator = true;

    // Use this for initialization
    void OnEnable()
    {
        GetComponent<InputElement>().inputAction += new InputElement.OnInputAction(HandleinputAction);
    }

    void HandleinputAction(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            vector = new Vector2(0, 0);
            isDown = false;
        }
        else if (action == InputElement.InputAction.DOWN)
        {
            vector = new Vector2(0, 0);
            isDown = true;
            // Reference angle in radians: a drag at 0.75 rad from the visual's screen position
            // gives zero steering.
            initalAngle = 0.75f;
        }
        else if (action == InputElement.InputAction.MOVE)
        {
           // Example: a touch straight above the visual gives Atan2 = π/2 ≈ 1.571, so vector.x =
           // 0.75 - 1.571 ≈ -0.82; the value is not clamped here.
           vector = new Vector2(initalAngle - GetTouchAngle(input), 0);          
        }
        else if (action == InputElement.InputAction.OUT)
        {
           vector = new Vector2(0, 0);
            isDown = false;
        }
    }

    private float GetTouchAngle(IInput input)
    {
        // Uses whichever GlobalCameraInputHandler Find returns for a predicate that accepts any,
        // then measures the touch from the visual's projected screen point.
        Vector3 screenPos = GlobalCameraInputHandler.Find(delegate(GlobalCameraInputHandler camera) { return true;}).camera.WorldToScreenPoint(visual.transform.position);
        return Mathf.Atan2(input.GetPosition().y - screenPos.y, input.GetPosition().x - screenPos.x);
    }

    void OnDisable()
    {
        GetComponent<InputElement>().inputAction -= new InputElement.OnInputAction(HandleinputAction);
    }

    // Update is called once per frame
    void Update()
    {
        if (game.isPaused() || game.playerCar == null) return;


        // Tilt drives steering only while no touch is held. For example, acceleration.y 0.4 gives
        // 0.6, and the sign flips unless the screen is in LandscapeRight.
        if (Input.accelerationEventCount > 0 && !isDown)
        {
            if (Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                vector = new Vector2(Mathf.Clamp(Input.acceleration.y * 1.5f, -1, 1), 0);
            }
            else
            {
                vector = new Vector2(Mathf.Clamp(-Input.acceleration.y * 1.5f, -1, 1), 0);
            }
        }

        // steer closes 4% of its gap to vector.x each frame, so the visual's rotation below
        // follows how far steer still lags and fades to zero as it catches up.
        steer -= (steer - vector.x) * 0.04f;
                        

        visual.RotateAroundLocal(Vector3.forward, -(vector.x - steer) * Time.deltaTime * 3);
        // Given the early return above, this sets 1 here.
        game.playerCar.car.acceleration = game.isPaused() ? 0 : 1;
        // Maps clamp(x - y) from [-1, 1] to [0, 0.6]. With no steering it is 0.3, which is 30% of
        // the way from limitLeft to limitRight.
        float movement = ((Mathf.Clamp(vector.x - vector.y, -1, 1) +1) * 0.3f);

        vx = elastargetX - (game.limitLeft + (movement) * (game.limitRight - game.limitLeft));
        // Damped spring: px keeps 60% of its last value and adds 40% of the current offset, and
        // subtracting it moves elastargetX toward the mapped lane point.
        px = px * elasticity + vx * strength;
        elastargetX -= px;

        if ((vector.x == 0 && vector.y == 0) || game.isPaused())
        {
            // With no steering input the car aims 8 units straight ahead; otherwise the target is
            // offset sideways by vector.x and 2 units forward.
            game.playerCar.car.target = game.playerCar.car.transform.position + Vector3.forward * 8;
        }
        else 
        {
            game.playerCar.car.target = game.playerCar.car.transform.position + new Vector3(vector.x, 0, 2);
        }

        // Keeps the target's x within the game's lane limits.
        if (game.playerCar.car.target.x > game.limitRight)
        {
            game.playerCar.car.target = new Vector3(game.limitRight, game.playerCar.car.target.y, game.playerCar.car.target.z);
        }
        else if (game.playerCar.car.target.x < game.limitLeft)
        {
            game.playerCar.car.target = new Vector3(game.limitLeft, game.playerCar.car.target.y, game.playerCar.car.target.z);
        }
    }

    void OnDrawGizmos()
    {
        if (game.playerCar != null)
        {
            Gizmos.DrawWireSphere(new Vector3(elastargetX, game.playerCar.car.transform.position.y, game.playerCar.car.transform.position.z), 0.5f);
        }
    }

}

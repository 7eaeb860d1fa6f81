/*
 * Fires one of the player car's weapons while its InputElement is held. The handler only tracks
 * the pressed state: DOWN sets it, and UP or OUT clears it. Once the game runs and a player car
 * exists, Update looks up the primary or secondary weapon, keeps its loop sound in step with the
 * press, and fires whenever the weapon allows.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]
public class FireControl : MonoBehaviour
{

    public GameWindow game;
    private Weapon weapon;
    private bool isDown;
    public bool isPrimary = true;

    // Use this for initialization
    void OnEnable()
    {
        GetComponent<InputElement>().inputAction += new InputElement.OnInputAction(HandleinputAction);
    }

    void HandleinputAction(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            isDown = false;
        }
        else if (action == InputElement.InputAction.DOWN)
        {
            isDown = true;         
        }
        else if (action == InputElement.InputAction.OUT)
        {
            isDown = false;
        }
    }
    
    void OnDisable()
    {
        GetComponent<InputElement>().inputAction -= new InputElement.OnInputAction(HandleinputAction);
    }

    // Update is called once per frame
    void Update()
    {

        if (game.isPaused() || game.playerCar == null) return;
        // Looked up lazily because the player car may not exist yet; once found, the weapon is
        // kept for later frames.
        if (weapon == null)
        {
            weapon = isPrimary ? game.playerCar.primaryWeapon : game.playerCar.secondaryWeapon;
        }

        if (weapon == null) return;
        weapon.ToggleLoopSound(isDown);
        if (isDown)
        {
            if (weapon.CanFire())
            {
                // Aims at a point 12 units ahead along the weapon parent's forward direction.
                weapon.FireAtWorldPoint(weapon.getParent().position + weapon.getParent().forward * 12);
            }
        }
    }

}

/*
 * Fills a car detail panel from one CarDetails: SetCar shows one of two character renderers by car
 * type, shows a lock overlay for locked cars, and writes cost, bonus, ammo, armor and description
 * into the assigned text and arrow objects.
 */
using UnityEngine;

public class CarDetailsTag : MonoBehaviour {

    public GameObject lockedObject;
    public MultiText costText;
    public GameObject[] armorArrows;
    public MultiText titleText;
    public MultiText bodyText;
    public MultiText ammoCountText;
    public MultiText bonusText;
    public GameObject gunWoman;
    public GameObject clown;

	public void Start () {
	
	}
	public void SetCar(CarDetails car)
    {
        gunWoman.renderer.enabled = car.type == CarDetails.CarType.MAFIA;
        clown.renderer.enabled = car.type == CarDetails.CarType.ICE_CREAM;

        lockedObject.SetActiveRecursively(!car.IsUnlocked());

        costText.SetText(((int)car.coinValue).ThousandSeperate());

        bonusText.SetText(car.bonusText);

        ammoCountText.SetText(car.secondaryAmmo + "/" + car.secondaryAmmoCap);

        for(int i = 0; i< armorArrows.Length; ++i)
        {
            // Arrow i is shown when armorRating >= i, so a rating of 2 shows arrows 0, 1 and 2.
            armorArrows[i].SetActiveRecursively(car.armorRating >= i);
        }

        titleText.SetText(car.descriptionTitle);
        bodyText.SetText(car.descriptionBody);

    }
}

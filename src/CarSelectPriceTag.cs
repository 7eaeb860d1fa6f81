/*
 * Sets a price label once at Start: "Ready!" if that car type is unlocked, otherwise the current
 * score over the car's coin value, both thousand-separated.
 */
using UnityEngine;

public class CarSelectPriceTag : MonoBehaviour {

    public MultiText text;
    public CarDetails.CarType type;
    void Start()
    {
        if (CarManager.GetInstance().GetCarByType(type).IsUnlocked())
        {
            text.SetText("Ready!");
        }
        else
        {
            text.SetText(ScoreHandler.GetInstance().getScore().ThousandSeperate() + "/" + ((int)CarManager.GetInstance().GetCarByType(type).coinValue).ThousandSeperate());
        }
    }
}

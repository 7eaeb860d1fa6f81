/*
 * Reports the current quality rating and creates a QualityManager object on the first request;
 * GetRating returns HIGH whatever the state, while defaultLevel and editorLevel name MED and
 * VERY_HIGH.
 */
using UnityEngine;

public class QualityManager : StaticScript
{
    public static QualityManager instance;
    public static readonly CustomQualityLevel defaultLevel = CustomQualityLevel.MED;
    public static readonly CustomQualityLevel editorLevel = CustomQualityLevel.VERY_HIGH;
    public void Start()
    {
        name = "QualityManager";
        if (GetRating() >= CustomQualityLevel.HIGH)
        {

        }
    }

    public static CustomQualityLevel GetRating()
    {
        if (!instance)
            instance = new GameObject().AddComponent<QualityManager>();
        return CustomQualityLevel.HIGH;
    }

}

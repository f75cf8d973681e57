/*
 * Tags an object with one of three custom variants chosen through the serialised type field.
 */
using UnityEngine;

public class UICustom : MonoBehaviour 
{    
    public enum Custom{ 
        Custom_0,
        Custom_1,
        Custom_2,
    }

    public Custom type;

}

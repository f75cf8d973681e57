/*
 * Declares a MonoBehaviour with no members and no behaviour.
 */
using UnityEngine;

public class PreLoaderMobile_GooglePlay : MonoBehaviour
{

}

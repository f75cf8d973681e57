/*
 * Handler signature taking a single float distance.
 */
using UnityEngine;

public delegate void MoveDelegate(float distance);

/*
 * Handler signature taking a single UserData argument.
 */
using UnityEngine;

public delegate void UserDataDelegate(UserData data);

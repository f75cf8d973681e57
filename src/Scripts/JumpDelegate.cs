/*
 * Handler signature taking two Track values and a forward flag.
 */
using UnityEngine;

public delegate void JumpDelegate(Track fromTrack, Track toTrack, bool forward);

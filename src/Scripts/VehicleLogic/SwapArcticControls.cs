/*
 * Arctic control swapper that adds no members to SwapChaseControls.
 */
using UnityEngine;

public class SwapArcticControls : SwapChaseControls
{
}

/*
 * Declares no members and keeps the base position tracking unchanged.
 */
using UnityEngine;

public class TranslatableObject : InteractableObject {
}

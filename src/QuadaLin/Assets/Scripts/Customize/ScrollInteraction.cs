/*
 * Declares no members of its own and carries only the inherited target field.
 */
using UnityEngine;

public class ScrollInteraction : ObjectInteraction {
}

using UnityEngine;

/** Animates the face of the minifig by setting MinifigFacialExpression */
public class AnimateMinifigFace: AnimationFrameEvent {
	public MinifigFacialExpression expression;

	protected override void OnTargetFrame(float overflow) {
		// Reaches every component on this GameObject that has a SetExpression method.
		SendMessage("SetExpression", expression);

		Destroy(this);
	}
}

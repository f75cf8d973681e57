/// <summary>
/// Accessory slot names, numbered from zero in order with Head first.
/// </summary>
public enum AccessoryType {
	Head = 0,
	Body,
	LeftHand,
	RightHand,
	LeftFoot,
	RightFoot,
}

/// <summary>
/// Vehicle showroom steps in order: Intro, Rotate, Unlocked and Complete.
/// </summary>
public enum VehicleShowroom
{
	Intro,
	Rotate,
	Unlocked,
	Complete
}

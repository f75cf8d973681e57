/// <summary>
/// Minifig body parts Head, Body and Legs, numbered from zero.
/// </summary>
public enum MinifigPart
{
	Head,
	Body,
	Legs
}

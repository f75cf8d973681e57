/// <summary>
/// Minifig genders Male, Female and Universel, numbered from zero.
/// </summary>
public enum MinifigGender
{
	Male,
	Female,
	Universel
}

/// <summary>
/// Special promotion kinds, numbered from zero in declaration order.
/// </summary>
public enum PromoSpecial
{
	RaidSwap,
	CoastFemale,
	FireChief
}

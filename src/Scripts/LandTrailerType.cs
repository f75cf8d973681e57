/// <summary>
/// Trailer kinds as bit flags, where ToIndex counts right shifts until one is left, giving 0 for
/// Vehicle_A and 1 for Vehicle_B.
/// </summary>
public enum LandTrailerType
{
	Vehicle_A = 1 << 0,
	Vehicle_B = 1 << 1,
}

public static class LandTrailerTypeExtensions
{
	public static int ToIndex(this LandTrailerType type)
	{
		int index = 0;
		for (int value = (int)type; value > 1; value >>= 1)
			index++;
		return index;
	}
}

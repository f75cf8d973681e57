/// <summary>
/// Cargo colours as bit values, where ToIndex maps Green, Yellow and Blue to 0, 1 and 2, and any
/// other value to -1.
/// </summary>
public enum CargoType
{
	Green = 1,
	Yellow = 2,
	Blue = 4
}

public static class CargoTypeExtensions
{
	public static int ToIndex(this CargoType type)
	{
		switch (type)
		{
			case CargoType.Green:
				return 0;
			case CargoType.Yellow:
				return 1;
			case CargoType.Blue:
				return 2;
		}
		return -1;
	}
}

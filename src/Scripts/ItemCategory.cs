/// <summary>
/// Item categories as single-bit flags, so values can be OR-combined.
/// </summary>
public enum ItemCategory
{
	Objects = 1 << 0,
	Vehicles = 1 << 1,
	Universal = 1 << 2,
    Custom2 = 1 << 3,
    Custom3 = 1 << 4,
    Helicopters = 1 << 5
}

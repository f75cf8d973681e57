public enum CargoType
{
	Green = 1,
	Yellow = 2,
	Blue = 4
}

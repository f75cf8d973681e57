public enum LandTrailerType
{
	Vehicle_A = 1 << 0,
	Vehicle_B = 1 << 1,
}

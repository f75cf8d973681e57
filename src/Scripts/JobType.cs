/// <summary>
/// Job kinds as single-bit flags with values from 1 up to 128.
/// </summary>
public enum JobType
{
	Police    = 1 << 0,
	Fire = 1 << 1,
	CoastGuard    = 1 << 2,
	Airport = 1 << 3,
	Racer = 1 << 4,
	Emergency = 1 << 5,
	Raid = 1 << 6,
	Arctic = 1 << 7
}

/// <summary>
/// Avatar poses, with None as zero followed by three gestures.
/// </summary>
public enum AvatarPose
{
	None = 0,
	Hey,
	GoodJob,
	Sorry
};

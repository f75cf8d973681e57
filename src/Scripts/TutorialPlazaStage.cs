/// <summary>
/// Plaza tutorial stages in order, from Intro to Completed.
/// </summary>
public enum TutorialPlazaStage
{
	Intro,
	HeadAccessory,
	Head,
	Body,
	Legs,
	Valid,
	Completed
}

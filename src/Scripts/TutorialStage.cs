/// <summary>
/// Main tutorial stages in declaration order, with Intro first and Completed last.
/// </summary>
public enum TutorialStage
{
	Intro,
	Construction,
	Zooming,
	Jobs,
	Neighborhoods,
	MissionBuildings,
	MissionJobs,
	MinifigShowroom,
	ShowCustomMinifig,
	VehiclePartCollection,
	VehicleShowroom,
	ShowVehicleUnlocked,
	CameraControls,
	Completed
}

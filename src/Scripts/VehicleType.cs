/*
 * Vehicle categories with fixed values from 0 to 5, each tagged with a Description that matches
 * its name.
 */
using System.ComponentModel;

public enum VehicleType
{
    [Description("Police")]
    Police    = 0,
    [Description("Fire")]
    Fire = 1,
    [Description("CoastGuard")]
    CoastGuard    = 2,
    [Description("Airport")]
    Airport = 3,
    [Description("GreatVehicle")]
    GreatVehicle = 4,
	[Description("Arctic")]
	Arctic = 5
}

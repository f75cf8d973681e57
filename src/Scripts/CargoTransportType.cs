/// <summary>
/// Cargo carriers, with Truck as zero and Trailer as one.
/// </summary>
public enum CargoTransportType
{
	Truck,
	Trailer
}

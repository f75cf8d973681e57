public class CargoLoading
{
	public CargoLot unload;
	public CargoLot load;
}

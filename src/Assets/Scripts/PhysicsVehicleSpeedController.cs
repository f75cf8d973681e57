public class PhysicsVehicleSpeedController : SpeedController {
}

public class CinematicControllerMobile : CinematicController
{
}

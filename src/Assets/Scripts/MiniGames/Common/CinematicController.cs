using UnityEngine;

public class CinematicController : MonoBehaviour
{
	public Animation intro;
	public Animation outro;

	void Awake()
	{
		Messenger.AddListener("BeginOutro", OnBeginOutro);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("BeginOutro", OnBeginOutro);
	}

	void Start()
	{
		if (intro == null)
			return;

		Messenger.Broadcast("BeginIntro", MessengerMode.DONT_REQUIRE_LISTENER);
		intro.Play();
	}

	void OnBeginOutro()
	{
		if (outro != null)
			outro.Play();
	}

	public void Skip()
	{
		if (intro == null)
			return;

		Messenger.Broadcast("SkipCinematic", MessengerMode.DONT_REQUIRE_LISTENER);
		intro.Stop();
	}
}

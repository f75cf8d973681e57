using UnityEngine;

public class CinematicController : MonoBehaviour
{
	public Animation cinematic;
	public AnimationClip intro;
	public AnimationClip outro;

	protected virtual void Awake()
	{
		Messenger.AddListener("BeginOutro", OnBeginOutro);
	}

	protected virtual void OnDestroy()
	{
		Messenger.RemoveListener("BeginOutro", OnBeginOutro);
	}

	protected virtual void Start()
	{
		if (cinematic == null)
			return;

		Messenger.Broadcast("BeginIntro", MessengerMode.DONT_REQUIRE_LISTENER);
		Play(intro);
	}

	void OnBeginOutro()
	{
		if (cinematic != null)
			Play(outro);
	}

	public void Skip()
	{
		if (cinematic == null)
			return;

		Messenger.Broadcast("SkipCinematic", MessengerMode.DONT_REQUIRE_LISTENER);
		cinematic.Stop();
	}

	void Play(AnimationClip clip)
	{
		if (clip != null)
			cinematic.Play(clip.name);
		else
			cinematic.Play();
	}
}

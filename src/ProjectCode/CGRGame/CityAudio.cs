/*
 * Drives the city screen's audio. Awake registers five channels on this GameObject, Start launches
 * the music and the close and far background loops, and an "Audio" message with an Audio value and
 * an id string plays the matching interface or construction cue. Each frame Update moves this
 * object to the main camera and cross-fades the close and far background loops from the camera
 * zoom. Neighborhood purchases are routed through BuildingUnlocked, which picks a clip from the
 * id.
 */
using UnityEngine;

public class CityAudio: MonoBehaviour 
{
	public enum Audio
    {
        PurchaseNeighborhood,
        LaunchMinigame,
        SelectBuilding,
        SelectEmpty,
        Contruction,
        Decoration,
        RewindBrick,
    }
    /// <summary>
    /// Main camera transform cached in Awake; Update copies its position onto this object every
    /// frame.
    /// </summary>
    private Transform cam;
    private CameraZoom m_zoom;
    void Awake()
    {
    	Messenger<Audio, string>.AddListener("Audio", PlayAudio);
		AudioManager.instance.AddAudioSource(this.gameObject,"UI");
		AudioManager.instance.AddAudioSource(this.gameObject,"Music");
		AudioManager.instance.AddAudioSource(this.gameObject,"Brick");
		AudioManager.instance.AddAudioSource(this.gameObject,"BGClose");
		AudioManager.instance.AddAudioSource(this.gameObject,"BGFar");

		// Update reads cam and m_zoom every frame, so the scene needs a main camera carrying a
		// CameraZoom.
		cam = Camera.main.transform;
        if (cam)
        {
			m_zoom = cam.GetComponent<CameraZoom>();
        }
    }
    void Start()
    {
		AudioManager.instance.Play(this.gameObject,"Music","sfx_Music_city_background_loop",0.4f,true, 1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
		AudioManager.instance.Play(this.gameObject,"BGClose","Sfx_City_background_sounds_close_loop",1f, true, 1f,false,1f, 130f ,128,AudioRolloffMode.Linear,false);
		AudioManager.instance.Play(this.gameObject,"BGFar","Sfx_City_background_sounds_far_loop"       ,1f ,true, 1f,false, 120f, 170f ,128,AudioRolloffMode.Linear,false);
    }

    void OnDestroy()
    {
        Messenger<Audio, string>.RemoveListener("Audio", PlayAudio);
    }

    void PlayAudio(Audio audio, string id)
    {
        switch (audio)
        {
            case Audio.PurchaseNeighborhood:
                BuildingUnlocked(id);
                break;
            case Audio.LaunchMinigame:
                AudioManager.instance.PlayOneShot(this.gameObject,"UI","Sfx_mini_Game_indicator_selected",1f,1f,1f,1f, 500f,128,AudioRolloffMode.Linear,false);
                break;
            case Audio.SelectEmpty:
                AudioManager.instance.PlayOneShot(this.gameObject,"UI","Sfx_empty_lot_selected",1f,1f,1f,1f, 500f,128,AudioRolloffMode.Linear,false);
                break;
            case Audio.Contruction:
                // Construction and RewindBrick share the Brick channel. "Stop" only silences it,
                // while any other id first stops the current brick clip so the new one starts from
                // the beginning and the two never overlap.
                if ("Stop" == id)
                {
                    AudioManager.instance.Stop(this.gameObject,"Brick");
                }
                else
                {
                    AudioManager.instance.Stop(this.gameObject,"Brick");
                    AudioManager.instance.Play(this.gameObject,"Brick","Sfx_brick_by_brick_construction",1f, false,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
                }
                break;
            case Audio.Decoration:
                AudioManager.instance.PlayOneShot(this.gameObject,"UI","Sfx_decoration_placed",1f,1f,1f,1f, 500f,128,AudioRolloffMode.Linear,false);
                break;
            case Audio.RewindBrick:
                if ("Stop" == id)
                {
                    AudioManager.instance.Stop(this.gameObject,"Brick");
                }
                else
                {
                    AudioManager.instance.Stop(this.gameObject,"Brick");
                    AudioManager.instance.Play(this.gameObject,"Brick","Sfx_rewind_brick_by_brick",1f, false,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
                }
                break;
            case Audio.SelectBuilding:
                AudioManager.instance.PlayOneShot(this.gameObject,"UI","Sfx_building_selected",1f,1f,1f,1f, 500f,128,AudioRolloffMode.Linear,false);
                break;
            default:
                break;
        }
    }

	void Update(){
		// Keeping this object on the camera makes all five channels travel with the view.
		this.transform.position = cam.position;

		// The two loops are weighted in opposite directions from targetZoom and each is capped at
		// 0.6. For example, 0.3 gives BGClose 0.3 and BGFar 0.6 (1 - 0.3 = 0.7, clamped), while
		// 0.9 gives BGClose 0.6 and BGFar 0.1. A value above 1 silences BGFar and one below 0
		// silences BGClose.
		AudioManager.instance.Volume(this.gameObject,"BGClose", Mathf.Clamp(m_zoom.targetZoom , 0f ,.6f));
		AudioManager.instance.Volume(this.gameObject,"BGFar", Mathf.Clamp(1f-m_zoom.targetZoom , 0f ,.6f));
	}

	void BuildingUnlocked(string id)
	{
		// The four landmark ids each get their own unlock clip. Any other id, null included, falls
		// to the default and plays the generic neighborhood clip.
		switch (id)
		{
			case "A01":
				AudioManager.instance.PlayOneShot(this.gameObject,"UI","Sfx_landmark_unlocked_airport",1f,1f,1f,1f, 500f,128,AudioRolloffMode.Linear,false);
				break;
			case "C01":
				AudioManager.instance.PlayOneShot(this.gameObject,"UI","Sfx_landmark_unlocked_stadium",1f,1f,1f,1f, 500f,128,AudioRolloffMode.Linear,false);
				break;
			case "H01":
				AudioManager.instance.PlayOneShot(this.gameObject,"UI","Sfx_landmark_unlocked_coast_guard",1f,1f,1f,1f, 500f,128,AudioRolloffMode.Linear,false);
				break;
			case "P01":
				AudioManager.instance.PlayOneShot(this.gameObject,"UI","Sfx_landmark_unlocked_thief_raid",1f,1f,1f,1f, 500f,128,AudioRolloffMode.Linear,false);
				break;
			default:
				AudioManager.instance.PlayOneShot(this.gameObject,"UI","Sfx_neighborhood_unlocked",1f,1f,1f,1f, 500f,128,AudioRolloffMode.Linear,false);
				break;
		}
	}

}

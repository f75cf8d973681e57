/*
 * Gives a vehicle an engine loop on its own "Engine" channel that follows whether it is moving.
 * Awake caches the Movement component and adds the channel, and Start plays the still loop. Each
 * frame, Update picks the moving or still loop for the car or truck type. It swaps clips only when
 * the wanted one isn't already playing.
 */
using UnityEngine;

public class GenericCarAudio : MonoBehaviour
{
    public enum VehicleType
    {
        Car,
        Truck
    }
    
    /// <summary>
    /// Selects which pair of engine loops Update switches between.
    /// </summary>
    public VehicleType type = VehicleType.Car;
    
    private Movement m_movement = null;
    
    void Awake()
    {
        // Update reads m_movement every frame, so the object needs a Movement component.
        m_movement = gameObject.GetComponent<Movement>();
    
        AudioManager.instance.AddAudioSource(gameObject, "Engine");
    }
    
    // Use this for initialization
    void Start ()
    {
        AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop", 0.5f, true, 1.0f, false, 0.0f, 20.0f, 128, AudioRolloffMode.Linear, false);       
    }
    
    // Update is called once per frame
    void Update ()
    {
    
        // The moving loop is chosen only when maxSpeed is strictly above 0.5; at exactly 0.5 the
        // still loop plays. Once the right clip is on, the isPlaying checks pass each frame and
        // nothing is restarted.
        switch (type )
        {
            case (VehicleType.Car):
            {
                if ( m_movement.maxSpeed > 0.5f )
                {
                
                    if ( AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_moving_loop") == false ) 
                    { 
                        // Switching goes stop-then-play on the single Engine channel; the still
                        // loop from Start is replaced on the first frame that maxSpeed exceeds
                        // 0.5.
                        AudioManager.instance.Stop(gameObject, "Engine"); 
                        // The car's moving loop passes 130 where the other three calls pass 128;
                        // the remaining arguments match the call in Start.
                        AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_moving_loop", 0.5f, true, 1.0f, false, 0.0f, 20.0f, 130, AudioRolloffMode.Linear, false); 
                    }
                } else {
                
                    if ( AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop") == false ) 
                    { 
                        AudioManager.instance.Stop(gameObject, "Engine"); 
                        AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop", 0.5f, true, 1.0f, false, 0.0f, 20.0f, 128, AudioRolloffMode.Linear, false); 
                    }                  
                }
                break;
            }
            
            case (VehicleType.Truck):
            {
                if ( m_movement.maxSpeed > 0.5f )
                {
                
                    if ( AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_moving_loop") == false ) 
                    { 
                        AudioManager.instance.Stop(gameObject, "Engine"); 
                        AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_moving_loop", 0.5f, true, 1.0f, false, 0.0f, 20.0f, 128, AudioRolloffMode.Linear, false); 
                    }
                } else {
                
                    if ( AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_still_loop") == false ) 
                    { 
                        AudioManager.instance.Stop(gameObject, "Engine"); 
                        AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_still_loop", 0.5f, true, 1.0f, false, 0.0f, 20.0f, 128, AudioRolloffMode.Linear, false); 
                    }                  
                }
        
                break;
            }
        }
    }
}

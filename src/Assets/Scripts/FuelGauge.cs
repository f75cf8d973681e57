/*
 * Tracks a fuel level that drains over time only while consumption is switched on, and refills
 * through AddFuel or the BeginRefuel and EndRefuel messages. Each frame it mirrors the level onto
 * a scene slider. When the tank is empty it sends OnWillLoseControl to its own object. It also
 * broadcasts start and stop requests for the low-fuel warning sound.
 */
using UnityEngine;

public class FuelGauge : MonoBehaviour
{
	public float Fuel { get { return m_fuel;  } }
	public UISlider bar;
	public float max = 10f;
	
	public float consumption = 1f;
	
	private float m_fuel;
	private bool m_running = false;
	
	void Awake()
	{
		m_fuel = max;
		bar = Object.FindObjectOfType(typeof(UISlider)) as UISlider;
	}
	
	void Update()
	{
		if(m_running)
		{
			m_fuel -= consumption * Time.deltaTime;
			m_fuel = Mathf.Clamp(m_fuel, 0, max);
		}
		
		if(m_fuel <= 0f)
		{
			SendMessage("OnWillLoseControl");
		}
		
		if(m_fuel <= 4f)
		{
			Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.FuelWarning);
		}
		
		// At exactly 0 the start request above and this stop request are both sent in the same
		// frame, with the stop sent last. Above 4 only the stop is sent.
		if(m_fuel == 0f || m_fuel > 4f)
		{
			Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.FuelWarning, "Stop");
		}

		if(null != bar)
		{
			// The slider shows fuel as a 0 to 1 fraction, so 2.5 out of a max of 10 shows as 0.25.
			bar.sliderValue = m_fuel / max;
		}
		else
		{
			// The search repeats every frame until a slider exists in the scene.
			bar = Object.FindObjectOfType(typeof(UISlider)) as UISlider;
		}
	}
	
	public void AddFuel(float amount)
	{
		m_fuel = Mathf.Clamp(m_fuel + amount, 0f, max);
	}
	
	public void RunFuelConsumption(bool run)
	{
		m_running = run;
	}
	
	void BeginRefuel()
	{
		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.FuelFilled);
		m_running = false;
		m_fuel = max;
	}
	
	void EndRefuel()
	{
		m_running = true;
		m_fuel = max;
	}
}

using UnityEngine;

/// <summary>
/// Blinks a light between two intensities, switching every delay seconds; initialTimer delays the
/// first switch after Start.
/// </summary>
public class emergencyLight : MonoBehaviour {
	[Range(0, 1)]
	public float offIntensity = 0.2f;
	[Range(0, 1)]
	public float onIntensity = 1;
	public float delay = 0.3f;
	public float initialTimer;
	public bool isOn = true;
	float timer;
	Light light;
	// Use this for initialization
	void Start () {
		timer = initialTimer;
		light = GetComponent<Light>();
		updateLightState();
	}

	void updateLightState()
	{

		if(isOn)
		{
			light.intensity = onIntensity;
		}
		else
		{
			light.intensity = offIntensity;
		}
		// Flipped after it is applied, so isOn names the state for the next switch; the default of
		// true starts the light at full intensity.
		isOn = !isOn;
	}
	// Update is called once per frame
	void Update () {
		if(timer <= 0)
		{
			updateLightState();
			timer = delay;
		}
		else
		{
			timer -= Time.deltaTime;
		}
	}
}

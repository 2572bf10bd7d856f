/*
 * Keeps a rain effect one unit above the race camera, spawns rainDrop at random intervals and
 * flashes the light now and then.
 */
using UnityEngine;

public class rainHandler : MonoBehaviour {
	public GameObject rainDrop;
	public Light light;
	
	private float intensity;
	private float delay;
	private float dropDelay;
	// Use this for initialization
	void Start () {
		light.intensity = intensity;
		
		// The first flash comes after 10 to 12 s and the first drop after 4 to 19 s.
		delay = 10f + Random.value * 2f;
		dropDelay = 4f + Random.value * 15f;
	}
	
	// Update is called once per frame
	void Update () {
		
		transform.position = Main.instance.raceCam.transform.position + Vector3.up;
		
		
		if(delay <= 0){
			// A flash sets intensity to a random 1.6 to about 1.93, or keeps the current value if
			// it is higher.
			intensity = Mathf.Max(Random.value / 3f + 1.6f, intensity);
			delay = Random.value * 12f;
		} else {
			delay -= Time.deltaTime;
		}
		
		
		if(dropDelay <= 0){
			Instantiate(rainDrop);
			
			dropDelay = 8f + Random.value * 5f;
		} else {
			dropDelay -= Time.deltaTime;
		}
		
		
		if(intensity > 0){
			// Intensity decays by 6% each frame, so a flash fades at a pace that depends on the
			// frame rate.
			intensity *= 0.94f;
			
			light.intensity = intensity;
		}
	}
}

/*
 * Launches firework particle prefabs. Start loads four coloured prefabs, and ActivateFireWorks
 * then repeatedly spawns a random one at a random location from the inspector-assigned list.
 */
using UnityEngine;

public class FireWorks : MonoBehaviour {
	
	public Transform[] fireWorkLocations;
	public float timeBetweenFireWorks;
	private GameObject[] fireWorks;
	
	// Use this for initialization
	void Start () {
		fireWorks = new GameObject[4];
		fireWorks[0] = (Resources.Load("Fireworks/CFXM_Firework_Blue") as GameObject);
		fireWorks[1] = (Resources.Load("Fireworks/CFXM_Firework_Green") as GameObject);
		fireWorks[2] = (Resources.Load("Fireworks/CFXM_Firework_Orange") as GameObject);
		fireWorks[3] = (Resources.Load("Fireworks/CFXM_Firework_Red") as GameObject);
	}
	
	public void ActivateFireWorks() {
		// Starts at once and repeats every timeBetweenFireWorks seconds. No stop is called in this
		// class.
		InvokeRepeating("LaunchFireWork", 0.0f, timeBetweenFireWorks);
	}
	
	private void LaunchFireWork() {
		// Whole random numbers below each array's length index the location and colour.
		int randomLocation = Random.Range(0, fireWorkLocations.Length);
		int randomColor = Random.Range(0, fireWorks.Length);
		Instantiate(fireWorks[randomColor],fireWorkLocations[randomLocation].position, Quaternion.identity);
	}
}

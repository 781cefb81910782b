/*
 * Builds an endless course ahead of the camera. When the camera comes within 24 units of the next
 * spawn x, one of fifteen terrain prefabs is picked by a random number and placed there. The spawn
 * x then moves 30 units further. Lower-numbered ranges hold the easier prefabs and give them more
 * of the 24 values, so easy pieces appear most often.
 */
using UnityEngine;

public class TerrainSpawner : MonoBehaviour {

	//Easy Parts
	public GameObject ter_easy_1;
	public GameObject ter_easy_2;

	//Medium Parts
	public GameObject ter_med_1;
	public GameObject ter_med_2;
	public GameObject ter_med_3;
	public GameObject ter_med_4;
	public GameObject ter_med_5;

	//Hard Parts
	public GameObject ter_hard_1;
	public GameObject ter_hard_2;

	//Air Parts
	public GameObject ter_air_1;
	public GameObject ter_air_2;
	public GameObject ter_air_3;
	public GameObject ter_air_4;

	//Ground Parts
	public GameObject ter_ground_1;
	public GameObject ter_ground_2;

	/// <summary>
	/// This is the x of the first piece; the camera triggers it on reaching x = 6 (30 - 24).
	/// </summary>
	public float startSpawnPosition = 30f;
	public float spawnYPos;

	private int randomChoice;

	private bool readyToSpawn = true;
	private float lastPosition;
	private GameObject cam;

	void Start () {

		lastPosition = startSpawnPosition;
		cam = GameObject.Find ("Main Camera");
	}

	void Update () {

		// At most one piece spawns per frame; if the camera gets ahead, later frames catch up one
		// piece at a time.
		if(cam.transform.position.x >= lastPosition - 24f && readyToSpawn){
			readyToSpawn = false;
			// Integer Random.Range excludes the maximum, so this yields 1 to 24, and each value
			// maps to exactly one branch.
			randomChoice = Random.Range (1, 25);
			spawnTerrain(randomChoice);
		}

	}

	/// <summary>
	/// Out of 24 values, each easy piece gets 3, each medium piece gets 2, and each hard, air and
	/// ground piece gets 1. That makes the groups 6, 10, 2, 4 and 2 out of 24, with easy at 25%.
	/// </summary>
	void spawnTerrain(int rand){

		if(rand >= 1 && rand <= 3){
				// All pieces share spawnYPos and no rotation.
				Instantiate (ter_easy_1, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				// Pieces sit 30 apart. For example, with the default start they go to 30, 60, 90,
				// and the next spawns trigger at camera x 36 and then 66.
				lastPosition = lastPosition + 30f;
		}
		else if(rand >= 4 && rand <= 6){
				Instantiate (ter_easy_2, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand >= 7 && rand <= 8){
				Instantiate (ter_med_1, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand >= 9 && rand <= 10){
				Instantiate (ter_med_2, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand >= 11 && rand <= 12){
				Instantiate (ter_med_3, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand >= 13 && rand <= 14){
				Instantiate (ter_med_4, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand >= 15 && rand <= 16){
				Instantiate (ter_med_5, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand == 17){
				Instantiate (ter_hard_1, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand == 18){
				Instantiate (ter_hard_2, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand == 19){
				Instantiate (ter_air_1, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand == 20){
				Instantiate (ter_air_2, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand == 21){
				Instantiate (ter_air_3, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand == 22){
				Instantiate (ter_air_4, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand == 23){
				Instantiate (ter_ground_1, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}
		else if(rand == 24){
				Instantiate (ter_ground_2, new Vector3 (lastPosition, spawnYPos, 0), Quaternion.Euler (0,0,0));
				lastPosition = lastPosition + 30f;
		}

		// A value outside 1 to 24 would place nothing and leave lastPosition unchanged, so the
		// same spot would be retried the next frame.
		readyToSpawn = true;

	}
}

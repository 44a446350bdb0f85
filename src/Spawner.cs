/*
 * Drops a level's enemy objects one at a time at this spawner's position, using the ball count
 * from the LevelController on the "Player" object. On home-screen spawners, Start triggers one
 * spawn run after a second, but only the first time ever. Elsewhere startSpawn must be called to
 * begin.
 */
using UnityEngine;
using System.Collections;

public class Spawner : MonoBehaviour 
{
	public GameObject[] enemies;
	public Vector3 spawnValues;
	
	public float spawnWait;
	public float spawnMostWait;
	public float spawnLeastWait;
	public float startWait;
	public bool stop;
	public bool isHomeActive;


	LevelController lController;
    AudioSource audioSource;
    int randEnemy;


    void Start () 
	{
        audioSource = GetComponent<AudioSource>();
        // A GameObject named "Player" holding a LevelController must exist, or this throws.
        lController = GameObject.Find("Player").GetComponent<LevelController>();

        if (isHomeActive == true)
        {
            if (PlayerPrefs.GetInt("isHomeSpawnPlayed") != 1)
            {
                PlayerPrefs.SetInt("isHomeSpawnPlayed", 1);
                Invoke("startSpawn", 1f);
            }
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
	  
	}

	void FixedUpdate()
	{


	}

    public void startSpawn()
    {
        StartCoroutine(waitSpawner());
    }


	IEnumerator waitSpawner()
	{
        
        yield return new WaitForSeconds(startWait);

        // enemies needs at least targetBall entries, since enemies[i] is spawned in array order.
        // Once stop is set, the remaining passes do nothing and do not wait.
        for (int i = 0; i < lController.targetBall; i++)
		{

            if (!stop)
            {
                audioSource.Play();
                audioSource.volume = 0.3f;

                randEnemy = Random.Range(0, lController.targetBall);


                // Both Random.Range bounds are equal, so the x offset is always -0.01.
                Vector3 spawnPosition = new Vector3(Random.Range(-0.01f,-0.01f), -0.1f, 0f);
                Instantiate(enemies[i], spawnPosition + transform.TransformPoint(0f, 0.01f, 0f), gameObject.transform.rotation);
                if (i == lController.targetBall - 1)
                {
                    stop = true;
                }
                yield return new WaitForSeconds(spawnWait);
            }

		}

	
	}

}

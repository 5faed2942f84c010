/*
 * Spawns zombies for a level at random intervals. Start schedules Spawn with Invoke and subscribes
 * to the level's OnComplete, calling it once for the current level. Level_OnComplete sets the wave
 * size from the objective, widens the spawn-count range and unlocks the next zombie type. It then
 * rebuilds a weighted pool in which each unlocked type appears spawnChance times. Spawn draws from
 * that pool and makes the final spawn a stronger boss, while SpawnZombie places each copy near the
 * spawner and sets its direction. On game over, pending spawns are cancelled and live zombies
 * destroyed.
 */
using UnityEngine;

public class ZombieWave : MonoBehaviour {

	public int waveAmount = 20;
	[HideInInspector]
	public Level level;
	Vector2 startSpawnCount;
	Vector2 startSpawnDelay;
	Zombie[] samples;
	public Vector2 randomSpawnCount = new Vector2(1, 2);
	public Vector2 randomSpawnDelay = new Vector2(1, 5);
	public Vector2 spawnRadius = new Vector2(1, 2);
	public Vector3 direction;
	public bool randomX;
	public bool randomY;
	public bool snapping = true;
	static float zCoord;
	int maxSpawnNumber;
	int maxObject;
	public Zombie[] objects;

	void Start()
	{
		startSpawnCount = randomSpawnCount;
		startSpawnDelay = randomSpawnDelay;
		Invoke("Spawn", Random.Range(randomSpawnDelay.x, randomSpawnDelay.y));

		level.OnComplete += Level_OnComplete;
		Level_OnComplete(level.level, level.objective);
	}

	private void Level_OnComplete(int level, int objective)
	{
		waveAmount = objective;

		//random spawn count
		randomSpawnCount.y = (level - 1) / 2 + startSpawnCount.y;


		//spawn another zombie
		if (level <= objects.Length)
		{
			maxSpawnNumber += objects[maxObject].spawnChance;
			maxObject++;

			// Example: chances 3 and 1 give the pool [A, A, A, B], so A is drawn three times as
			// often as B.
			samples = new Zombie[maxSpawnNumber];
			for (int k = 0, i = 0; i < maxObject; i++)
			{
				for (int j = objects[i].spawnChance; k < maxSpawnNumber && j > 0; j--, k++)
				{
					samples[k] = objects[i];
				}
			}
		}
	}

	void Update()
	{
		if (GameScript.isGameOver)
		{
			CancelInvoke();
			foreach (var item in Zombie.aliveZombies)
			{
				if(item != null)
				Destroy(item.gameObject, 1);
			}

			enabled = false;
		}
	}

	void Spawn()
	{
		if (!PauseMenu.paused)
		{
			if (waveAmount == 1)
			{
				//boss
				var zombie = level.level == maxObject ? 
					SpawnZombie(samples[maxSpawnNumber - 1]) : SpawnZombie(samples[Random.Range(0, maxSpawnNumber)]);
				zombie.GetComponent<HitTarget>().health = 200 + level.level * 100;
				zombie.SetIncreaseCoefs(1.5f, 0.6f, 0);
				zombie.attackDamage = 5;
			}

			// Integer Range excludes its maximum, so the count runs from x to y-1; the loop stops
			// once only the boss spawn remains.
			for (int i = Random.Range((int)randomSpawnCount.x, (int)randomSpawnCount.y); i > 0 && waveAmount > 1; i--)
			{
				SpawnZombie(samples[Random.Range(0, maxSpawnNumber)]);
			}
		}
		// Spawn is rescheduled even while paused, so spawning resumes after the pause ends.
		Invoke("Spawn", Random.Range(randomSpawnDelay.x, randomSpawnDelay.y));
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("fruit"))
		{
			Zombie zombie = col.GetComponent<Zombie>();
			// Zombies from other spawners that enter this trigger are destroyed; this spawner's
			// own zombies are left alone.
			if (zombie != null && zombie.spawner != this)
			{
				Destroy(zombie.gameObject);
			}
		}
	}


	Zombie SpawnZombie(Zombie zombie)
	{
		GameObject o = Instantiate(zombie.gameObject);
		// Subtracting the spawner's z places the zombie at world z zero.
		o.transform.position = transform.position + new Vector3(Random.Range(-spawnRadius.x, spawnRadius.x), Random.Range(-spawnRadius.y, spawnRadius.y), -transform.position.z);
		Zombie c = o.GetComponent<Zombie>();
		c.spawner = this;
		Vector3 targetDirection = direction;
		if (snapping)
		{
			if (randomX)
			{
				// Random.Range(0, 2) * 2 - 1 yields -1 or 1, flipping the x direction at random.
				targetDirection.x = (Random.Range(0, 2) * 2 - 1) * direction.x;
			}
			else
			{
				// The sign of direction.x is flipped for zombies right of x zero, so with a
				// positive direction.x they head toward the centre.
				targetDirection.x = direction.x * (c.transform.position.x > 0 ? -1 : 1);
			}
			if (randomY)
			{
				targetDirection.y = (Random.Range(0, 2) * 2 - 1) * direction.y;
			}
		}
		else
		{
			if (randomX)
			{
				targetDirection.x = Random.Range(-direction.x, direction.x);
			}
			if (randomY)
			{
				targetDirection.y = Random.Range(-direction.y, direction.y);
			}
		}


		c.direction = targetDirection;
		// Each spawn counts down the wave; Spawn treats a value of 1 as the boss spawn.
		waveAmount--;
		return c;
	}



}

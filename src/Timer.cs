/*
 * Counts time and asks the linked EndGameAdMobManager to run its game-over ad flow once more than
 * 60 seconds have passed and its show flag is set, then restarts the count.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{

	public static Timer activeTimer;

	/// <summary>
	/// Static and starting at 60, so the first qualifying frame can trigger at once, and the count
	/// carries over across instances.
	/// </summary>
	public static float timer = 60;

	public EndGameAdMobManager adMobManager;

	void Start()
	{
		activeTimer = this;
	}
	
	void Update()
	{
		timer += Time.deltaTime;
		if (adMobManager != null)
		{
			if(timer > 60 && adMobManager.show)
			{
				adMobManager.GameOver(1f);
				// Reset only after a trigger, so while show is false the time keeps adding up and
				// triggers on the first frame show becomes true.
				timer = 0;
			}
		}
	}
}

/*
 * Counts down to a finish time that is saved between sessions. Start builds the duration from
 * hours, minutes and seconds, then reads the finish time saved in PlayerPrefs under timerName or
 * chooses a new one. It then either starts ticking or reports that the timer has finished. Update
 * drains a one-second accumulator and calls Tick, which passes the remaining span to OnTick and
 * subtracts one second until none is left, then raises OnFinish.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



public class TimeRemaining : MonoBehaviour {

	public enum RemainingState { NotInitialized, Idle, Remaining };

	public RemainingState state = RemainingState.NotInitialized;
	public string timerName;
	public int hours, minutes, seconds;
	public bool skipFirst = true;

	// Remaining time event method container
	public delegate void MethodContainer();
	public event MethodContainer OnStart, OnFinish;

	// Remaining time event method container
	public delegate void RemainingEvent(TimeSpan rest);
	public event RemainingEvent OnTick;

	DateTime nextFinish;
	TimeSpan time, rest;
	float timer = 0;

	bool ticking;


	void Start()
	{
		time = new TimeSpan(hours, minutes, seconds);
		if (PlayerPrefs.HasKey(timerName))
		{
			// The saved string comes from DateTime.ToString in StartTimer and is parsed back using
			// the current culture.
			nextFinish = Convert.ToDateTime(PlayerPrefs.GetString(timerName));
		}
		else
		{
			// With skipFirst and no saved key, the finish time is now, so the timer counts as
			// already finished.
			if(skipFirst)
				nextFinish = DateTime.Now;
			else
				nextFinish = DateTime.Now + time;
		}

		if (nextFinish > DateTime.Now)
		{
			StartTimer(nextFinish);
		}
		else
		{
			// if nextFinish is absent or older then now then remaining finished
			state = RemainingState.Idle;
			ticking = false;
			if (OnFinish != null)
				OnFinish();
		}
	}


	void Update () {
		if (ticking)
		{
			timer -= Time.deltaTime;
			if (timer <= 0)
			{
				// Adding the overshoot carries leftover time forward: a timer of -0.02 becomes
				// 0.98, so ticks don't drift.
				timer = 1 + timer;
				Tick();
			}
		}
	}

	public void StartTimer()
	{
		nextFinish = DateTime.Now + time;
		StartTimer(nextFinish);
	}

	public void StartTimer(DateTime nextFinish)
	{
		this.nextFinish = nextFinish;
		// The finish time is saved, so a later Start resumes this countdown.
		PlayerPrefs.SetString(timerName, nextFinish.ToString());
		state = RemainingState.Remaining;
		rest = this.nextFinish - DateTime.Now;
		ticking = true;
		if (OnStart != null)
			OnStart();
	}


	void Tick()
	{
		print("tick");
		if (rest.TotalSeconds > 0)
		{
			if (OnTick != null)
				OnTick(rest);

			// rest is set once in StartTimer and then counted down only by these one-second steps.
			rest = rest.Subtract(new TimeSpan(0, 0, 1));
		}
		else
		{
			state = RemainingState.Idle;
			ticking = false;
			if (OnFinish != null)
				OnFinish();
		}
	}
}

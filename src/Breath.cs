using UnityEngine;
using UnityEngine.Events;

public class Breath : MonoBehaviour
{
    public UnityEvent OnActivate;

    private Boost boost;


    // Start is called before the first frame update
    void Start()
    {
        // Requires a boost named "Breath".
        boost = DropManager.current.GetBoostByName("Breath");

        boost.OnActivate += Boost_OnActivate;
    }

    private void Boost_OnActivate(Boost boost)
    {
        // Iterates a copy and skips destroyed entries.
        foreach (var item in Zombie.aliveZombies.ToArray())
        {
            if (item == null) continue;
            // Restarting instead of adding keeps one freeze per zombie and resets its timer.
            item.StopCoroutine("Freeze");
            item.StartCoroutine("Freeze");
        }
        OnActivate.Invoke();
    }

    // Update is called once per frame
    void Update()
    {

    }
}

using UnityEngine;
using UnityEngine.Events;

public class BackKey : MonoBehaviour
{
    private static BackKey activeNow;

    private BackKey previous;

    public UnityEvent OnBackClick;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        // Forms a chain: the most recently enabled handler receives the back key.
        previous = activeNow;
        activeNow = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && activeNow == this)
        {
            print("Invoke");
            OnBackClick.Invoke();
        }
    }

    private void OnDisable()
    {
        // Handlers must be disabled in reverse order of enabling for the chain to stay correct.
        activeNow = previous;
    }
}

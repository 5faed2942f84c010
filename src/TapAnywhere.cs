using UnityEngine;
using UnityEngine.EventSystems;

public class TapAnywhere : MonoBehaviour, IPointerDownHandler
{
	public GameScript gameScript;

    /// <summary>
    /// Forwards any pointer press on this object, as hit by the EventSystem raycast, to
    /// GameScript.TapAnywhere.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        gameScript.TapAnywhere();
    }

	// Start is called before the first frame update
	void Start()
	{
		
	}
    
    
    void Update()
    {
        
    }
}

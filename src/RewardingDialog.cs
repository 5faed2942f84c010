/*
 * Holds a reference to a gift Animation and has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardingDialog : MonoBehaviour
{
    public Animation giftAnim;

    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}

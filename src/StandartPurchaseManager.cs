/*
 * An empty MonoBehaviour with blank Start and Update methods.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class StandartPurchaseManager : MonoBehaviour
{

    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}

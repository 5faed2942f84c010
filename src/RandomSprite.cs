/*
 * On Start, when awake is set, gives this object's Image a sprite picked at random from the
 * sprites array.
 */
using ExtensionMethods;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Random;

public class RandomSprite : MonoBehaviour
{
    public Sprite[] sprites;
    public bool awake = true;

    void Start()
	{
        if(awake)
            SelectSprite();
	}

    public void SelectSprite()
	{
        // The integer Range excludes its upper bound, so the index runs from 0 to Length-1; the
        // array needs at least one sprite.
        GetComponent<Image>().sprite = sprites[Range(0, sprites.Length)];
	}

    void Update()
    {
        
    }
}

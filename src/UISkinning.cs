/*
 * Applies a named set of sprites to a fixed list of Image components, optionally choosing a
 * configured or random skin on Start.
 */
using UnityEngine.UI;
using UnityEngine;

public class UISkinning : MonoBehaviour {

	[System.Serializable]
	public struct UISkin
	{
		public string name;
		public Sprite[] sprites;
	}

	public bool selectOnStart;
	public bool randomInitID;
	public int initID;
	public Image[] images;
	public UISkinning.UISkin[] skins;

	UISkinning.UISkin selectedUISkin;
	public UISkinning.UISkin SelectedUISkin
	{
		set
		{
			selectedUISkin = value;
			// Sprites are copied only up to the shorter of the two arrays; extra images keep their
			// current sprite and extra sprites are ignored.
			for (int i = 0; i < images.Length && i < value.sprites.Length; i++)
			{
				images[i].sprite = value.sprites[i];
			}
		}
		get
		{
			return selectedUISkin;
		}
	}

	// Use this for initialization
	void Start()
	{
		if (randomInitID)
		{
			// Integer Range excludes the maximum, so the id is a valid skin index whenever skins
			// is non-empty.
			initID = UnityEngine.Random.Range(0, skins.Length);
		}
		if(selectOnStart)
			SelectSkin(initID);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void SelectSkin(UISkinning.UISkin skin)
	{
		SelectedUISkin = skin;
	}

	public void SelectSkin(int id)
	{
		SelectSkin(skins[id]);
	}

}

/*
 * Shows floating damage numbers by cloning a template. The first instance to run Awake becomes the
 * static template and hides itself. SpawnFromTemplate clones it under the same parent, shows and
 * animates the copy, and fills and colours its text. It also schedules the copy's destruction
 * after timeToDestroy seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageViewEffect : MonoBehaviour
{
    public static DamageViewEffect template; //Object for extern call
    public Text text;
    public string format = "-{0}";

    new private Animation animation;

    void Awake()
    {
        animation = GetComponent<Animation>();

        if (template == null)
        {
            template = this;
            gameObject.SetActive(false);
        }
    }


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static DamageViewEffect SpawnFromTemplate(int damage,float timeToDestroy,Color color,float fontSizeCoef=1)
    {
        DamageViewEffect spawned = Instantiate(template.gameObject, template.transform.parent).GetComponent<DamageViewEffect>();
        spawned.gameObject.SetActive(true);
        Destroy(spawned.gameObject, timeToDestroy);
        spawned.animation.Play();
        spawned.text.text = string.Format(spawned.format, damage);
        spawned.text.color = color;
        // Scales the size copied from the template. For example, 30 times 1.5 gives 45, truncated
        // to int.
        spawned.text.fontSize = (int)(spawned.text.fontSize * fontSizeCoef);

        return spawned;
    }
}

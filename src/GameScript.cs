using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's controller. Its transform is the knife in hand, which Slider moves and aims.
/// </summary>
public class GameScript : MonoBehaviour
{
    public static bool isGameOver;
    public static Vector2 worldScreenSize;

    public GameObject glowEffectScreen;
    public ParticleSystem sideHit;
    public Magazine magazine = new Magazine();
    public GameObject menu;
    public GameObject[] playObjects;
    public ZombieWave[] waves;
    public Level level;
    public GameObject gameOverPanel;

    bool started;

    void Awake()
    {
        isGameOver = false;
        worldScreenSize = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height)) - Camera.main.ScreenToWorldPoint(Vector3.zero);
    }

    void Start()
    {
        // The start screen shows the banner; the game's start takes it away.
        EndGameAdMobManager.activeManager.RequestBanner();
    }

    void Update()
    {
        magazine.Recharge(Time.deltaTime);
    }

    /// <summary>
    /// Starts the game from the start screen, reloads the scene after game over, and does nothing
    /// while playing.
    /// </summary>
    public void TapAnywhere()
    {
        if (isGameOver)
        {
            // The interstitial belongs to the game over, not to the start screen that follows.
            EndGameAdMobManager.activeManager.show = false;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else if (!started)
        {
            started = true;
            EndGameAdMobManager.activeManager.DestroyBanner();
            EndGameAdMobManager.activeManager.show = false;
            menu.SetActive(false);
            // ZombieWave.level is hidden from the inspector, so it is set before the waves start.
            foreach (ZombieWave wave in waves)
                wave.level = level;
            foreach (GameObject playObject in playObjects)
                playObject.SetActive(true);
            magazine.Fill(KnifeManager.activeManager.GetSelectedKnife());
        }
    }

    public void Slide(Vector3 direction)
    {
        if (!started || isGameOver || PauseMenu.paused || magazine.Mode == MagazineMode.Recharging) return;
        Knife knife = Instantiate(KnifeManager.activeManager.GetSelectedKnife().gameObject).GetComponent<Knife>();
        knife.transform.position = transform.position;
        knife.transform.up = direction;
        knife.gameScript = this;
        magazine.Take();
        StartCoroutine(Throw(knife));
    }

    // Knife.Throw uses the body that the knife's Start finds, so the throw waits a frame for it.
    IEnumerator Throw(Knife knife)
    {
        yield return null;
        // A knife released as the game pauses flies once it continues.
        while (PauseMenu.paused) yield return null;
        knife.Throw();
    }

    public void ProcessHit(Rigidbody2D knife, Rigidbody2D target, HitTargetPart part)
    {
        Combo.combo.Initiate();
        if (part == null) return;
        // The knife halves its damage after this call, so Damage is what the part was hit with.
        DamageViewEffect.SpawnFromTemplate((int)(knife.GetComponent<Knife>().Damage * part.multiplier), 1f, part.main.splashColor)
            .transform.position = Camera.main.WorldToScreenPoint(knife.transform.position);
    }

    public void GameOver()
    {
        isGameOver = true;
        gameOverPanel.SetActive(true);
        // Timer shows the interstitial while show is set, at most once a minute.
        EndGameAdMobManager.activeManager.show = !EndGameAdMobManager.removed;
    }
}

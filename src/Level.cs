/*
 * Counts progress toward a per-wave objective. When the objective is reached, it advances the
 * wave, shows the wave's label and raises OnComplete with the new wave and objective.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {

    public int level = 1;
    public int objective = 20;

    public float difficultyIncreaseCoef = 2f;

    public Text levelLabel;
    public string levelText = "Wave {0}";

    private int progress;

    public bool boss = false;

    public delegate void LevelEvent(int level, int objective);
    public event LevelEvent OnComplete;

    void Awake() {

    }

    void Start() {
        ShowLabel(string.Format(levelText, level));
        progress = 0;
    }

    void ShowLabel(string text) {
        levelLabel.text = text;
        levelLabel.GetComponent<Animation>().Play();
    }

    void Update() {

    }

    public void IncreaseProgress() {
        progress++;
        if (progress >= objective) {
            Complete();
        }
    }

    void Complete() {
        // The sum is truncated, so a coefficient of 2.5 turns 20 into 22, then into 24.
        objective = (int)(objective + difficultyIncreaseCoef);
        progress = 0;
        level++;
        ShowLabel(string.Format(levelText, level));
        if (OnComplete != null) OnComplete(level, objective);
    }
}

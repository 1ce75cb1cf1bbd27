/*
 * Tracks round state and level, and tints the skybox; StartGame sets level 1 and shows it through
 * UIManager.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public Color[] skyboxColors;

    [HideInInspector]
    public GameState gameState = GameState.NotStarted;
    [HideInInspector]
    public int level;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void StartGame()
    {
        gameState = GameState.RoundPlaying;
        level = 1;
        UIManager.instance.UpdateLevelText(level);
    }

    public void ChangeSkyboxColor()
    {
        // Range excludes its maximum, so three colors give index 0, 1 or 2.
        RenderSettings.skybox.SetColor("_Tint", skyboxColors[Random.Range(0, skyboxColors.Length)]);
    }
}

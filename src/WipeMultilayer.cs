/*
 * Plays a wipe level with several stacked coloured layers. Each sponge OnWipe stroke is painted
 * into one shared coverage texture and into the current layer's texture. Every few strokes, the
 * coverage texture's average colour is checked against a threshold. Passing it on any layer but
 * the last clears the coverage texture, hides that layer and advances currentLayerIndex; passing
 * it on the last layer wins. Losses come from the countdown in FixedUpdate or the sponge's death
 * event, and every outcome ends in GameOver. Awake resets every layer and leaves the level stopped
 * until StartGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WipeMultilayer : MonoBehaviour
{
    private const float PRECENTAGE_TO_WIPE = 0.93f;
    private const int COINS_TO_WIN = 50;
    public static WipeMultilayer Instance;
    public int CountDownSeconds = 60;
    public int LevelNumber;
    public float CalcMultiplier = 1f;
    public float BrushSize = 20f;
    public float BrushHardness = 50f;
    private Vector2 imageWorldSize = Vector2.zero;
    public Color ColorToColor = Color.clear;
    public Color OverlayColor = new Color(1, 1, 1, 0.75f);
    private float coverage;
    public int CoverageFrameSkip = 30;
    public float TestPercent = .7f;
    private int coverageFrameSkip;

    /// <summary>
    /// Paired by index with TargetTextureToColor: ResetImages walks this array and indexes the
    /// other with the same counter, so TargetTextureToColor needs at least as many entries.
    /// </summary>
    public Texture2D[] OriginalTexture;
    public SpriteRenderer[] TargetTextureToColor;

    /// <summary>
    /// Both stay -1 until Awake sets them to TargetTextureToColor.Length and 0.
    /// </summary>
    private int totalNoofLayers = -1;
    private int currentLayerIndex = -1;
    public SpriteRenderer TargetTextureToCalc;
    public ModalController_11t020 GameModalSetter;
    public TopBarItemsController TopItemsModal;

    public GameObject PauseContainer;
    public UIButton PauseButton;

    public UILabel OHNO_label;

    private Sponge sponge;
    private float startTime;
    private float elapsedTime;

    private bool isGamePlaying = false;
    private bool IsGamePlaying
    {
        get
        {
            return isGamePlaying;
        }
        set
        {
            isGamePlaying = value;
            if (PauseContainer)
                PauseContainer.SetActive(value);
        }
    }

    private SpriteRenderer spongeSprite;
    private float calcRatio;
    private Vector2 screenSize, screenWorldSize;

    private Vector2 imageToWorldScale;
    private Vector2 imageToWorldScreenDiff;

    private void UpdateTimeLeftToPlay()
    {
        // Taken before elapsedTime is updated, so the five-second sound plays only when the
        // countdown first reaches 5.
        int previousCountdown = Mathf.CeilToInt(CountDownSeconds - elapsedTime);
        elapsedTime = Time.time - startTime;
        int countdown = Mathf.CeilToInt(CountDownSeconds - elapsedTime);

        int seconds_dec = countdown % 60;
        int minutes = (countdown / 60) % 60;
        string timeToDisplay = minutes + ":";
        if (countdown >= 0)
        {
            if (seconds_dec >= 10)
                timeToDisplay += seconds_dec;
            else
                timeToDisplay += "0" + seconds_dec;
            if (countdown == 5 && previousCountdown != 5)
                SoundManager.Instance.PlaySound(Enums.Sound.FiveSecClock);
            if (countdown == 0)
                GameOver(false, true);
        }

        TopItemsModal.setTimeLeft(timeToDisplay);
    }

    public void Awake()
    {
        Instance = this;
        ResetImages();
        sponge = FindObjectOfType<Sponge>();
        if (sponge == null)
        {
            throw new UnityException("No sponge was found!");
        }
        sponge.OnSpongeDeath += OnEnemyHit;
        sponge.OnWipe += PaintOnSpot;
        startTime = Time.time;

        screenSize = new Vector2(Screen.width, Screen.height);
        screenWorldSize = StretchToFitScreen.WorldScreenSize;

        StopGame();
        TopItemsModal.UpdateCoinsAmount();

        totalNoofLayers = TargetTextureToColor.Length;
        currentLayerIndex = 0;
    }

    //unity methods
    public void FixedUpdate()
    {
        UpdateTimeLeftToPlay();
        if ((Input.GetKeyDown(KeyCode.Escape)) && PauseContainer && (PauseContainer.activeSelf))
            PauseButtonClick();
    }

    public void OnApplicationQuit()
    {
        this.ResetImages();
    }

    /// <summary>
    /// Hides the pause controls at once and shows the loss half a second later.
    /// </summary>
    private void OnEnemyHit()
    {
        if (PauseContainer)
        {
            PauseContainer.SetActive(false);

        }
        else
            Debug.LogWarning("No pause button found");
        this.WaitAndDo(0.5f, () =>
        {
            GameOver(false);
        });
    }

    private void GameOver(bool isWin, bool isNoTimeLeft = false)
    {
        sponge.StopAllCoroutines();
        StopGame();
        Camera.main.gameObject.SetX(0);
        if (isWin)
        {
            SoundManager.Instance.StopSound(Enums.Sound.None);
            SoundManager.Instance.PlaySound(Enums.Sound.WinLevelEffect);
            if (!PlayerPrefsWrapper.IsLevelStateCompleted(LevelNumber))
            {
                PlayerPrefsWrapper.SetLevelState(LevelNumber, true);
                PlayerPrefsWrapper.AddToCoinsAmount(COINS_TO_WIN);
                GameModalSetter.CoinsEarned += COINS_TO_WIN;
                TopItemsModal.UpdateCoinsAmount();
            }
        }
        GameModalSetter.setGameOverModalState(isWin, isNoTimeLeft);
    }

    //level methods

    private void calculateRatios()
    {
        // Computed once, from layer 0 only: its scaled size, position and texture height serve
        // every layer.
        if (imageWorldSize == Vector2.zero)
        {
            var textureToCalcSize = TargetTextureToCalc.GetTextureSize();
            imageWorldSize = TargetTextureToColor[0].GetScaledSize();
            imageToWorldScale = new Vector2(screenWorldSize.x / imageWorldSize.x, screenWorldSize.y / imageWorldSize.y);
            var worlDiff = screenWorldSize - imageWorldSize;
            var diffX = worlDiff.x - TargetTextureToColor[0].transform.position.x - (imageWorldSize.x * 0.5f);
            var diffY = worlDiff.y - TargetTextureToColor[0].transform.position.y - (imageWorldSize.y * 0.5f);
            imageToWorldScreenDiff = Camera.main.WorldToScreenPoint(new Vector2(diffX, diffY)) * 0.5f;
            // Example: a 128-pixel-high coverage texture with a 512-pixel-high layer 0 and
            // CalcMultiplier 1 gives 0.25, so the coverage brush is a quarter of the layer brush.
            calcRatio = textureToCalcSize.y / TargetTextureToColor[0].sprite.texture.height * CalcMultiplier;
        }
    }

    /// <summary>
    /// Shifts the point by the cached offset, then scales it from screen pixels to texture pixels.
    /// calculateRatios must run first; otherwise scale and offset are zero and every point maps to
    /// 0.
    /// </summary>
    private Vector2 calcPaintPoint(Vector2 screenPoint, Vector2 targetTextureSize)
    {
        screenPoint.x -= imageToWorldScreenDiff.x;
        screenPoint.y -= imageToWorldScreenDiff.y;
        float textureX = screenPoint.x * targetTextureSize.x * imageToWorldScale.x;
        float textureY = screenPoint.y * targetTextureSize.y * imageToWorldScale.y;
        return new Vector2(textureX / screenSize.x, textureY / screenSize.y);
    }

    private void PaintOnSpot(Vector2 position, Vector2 previousPosition)
    {
        calculateRatios();
        var prevPos = previousPosition;
        // Zero means there is no previous point, so the line collapses to a dab.
        if (prevPos == Vector2.zero)
            prevPos = position;

        var targetTextureToCalcSize = TargetTextureToCalc.GetTextureSize();
        // Layer 0's size drives the brush and the mapping, while the stroke itself lands on the
        // current layer.
        var targetTextureToColorSize = TargetTextureToColor[0].GetTextureSize();


        var textureScalePosition = calcPaintPoint(position, targetTextureToCalcSize);
        var textureScalePrevPosition = calcPaintPoint(prevPos, targetTextureToCalcSize);

        var textureScalePosition2 = calcPaintPoint(position, targetTextureToColorSize);
        var textureScalePrevPosition2 = calcPaintPoint(prevPos, targetTextureToColorSize);

        spongeSprite = sponge.ActiveStateObject.GetComponent<SpriteRenderer>();

        Vector2 brushScreenSize = new Vector2((spongeSprite.bounds.size.x / screenWorldSize.x) * targetTextureToColorSize.x, (spongeSprite.bounds.size.y / screenWorldSize.y) * targetTextureToColorSize.y);

        // The coverage stroke always goes to the one shared calc texture, whichever layer is
        // current.
        Drawing.PaintLine(textureScalePosition, textureScalePrevPosition, calcRatio * brushScreenSize * BrushSize, BrushHardness, ColorToColor, TargetTextureToCalc.sprite.texture, true);
        Drawing.PaintLine(textureScalePosition2, textureScalePrevPosition2, brushScreenSize * BrushSize, BrushHardness, ColorToColor, TargetTextureToColor[currentLayerIndex].sprite.texture, false);
        TargetTextureToColor[currentLayerIndex].sprite.texture.Apply();
        // Post-increment test: with CoverageFrameSkip 30 the check runs on every 32nd stroke, then
        // the counter goes back to 0.
        if (coverageFrameSkip++ > CoverageFrameSkip)
        {
            if (Application.isEditor)
                TargetTextureToCalc.sprite.texture.Apply();
            coverage = Mathfx.averageColour(TargetTextureToCalc.sprite.texture);
            TopItemsModal.setPrecentage(coverage);
            if (coverage >= (Application.isEditor ? TestPercent : PRECENTAGE_TO_WIPE))
            {
                // Example with three layers: reaching the threshold at index 0 and then 1 calls
                // aLayerIsDone, moving to 1 and then 2; at index 2, equal to 3 - 1, the level is
                // won.
                if (currentLayerIndex == totalNoofLayers - 1)
                {
                    sponge.SetSpongeWinningState();
                    GameOver(true);
                }
                else
                {
                    aLayerIsDone();
                }

            }
            coverageFrameSkip = 0;
        }
    }

    //reset methods
    private void ResetImages()
    {
        // Sets the coverage texture to the overlay colour and each layer to its original image,
        // and shows each layer again, undoing what aLayerIsDone hid.
        TargetTextureToCalc.sprite.texture.ResetImage(OverlayColor);
        int index = 0;
        foreach (Texture2D originalTexture in OriginalTexture)
        {
            TargetTextureToColor[index].sprite.texture.ResetImage(originalTexture);
            TargetTextureToColor[index].gameObject.SetActive(true);
            index++;
        }

    }
    //game controllers

    private void aLayerIsDone()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so this block runs only until the key is
        // set to 2. It shows OHNO_label, pauses for three real seconds and calls
        // sponge.Setanotherlayer.
        if (PlayerPrefs.GetInt("Level11played") == 0)
        {
            OHNO_label.gameObject.SetActive(true);
            StartCoroutine(Wait(3.0f));
            PlayerPrefs.SetInt("Level11played", 2);
            sponge.Setanotherlayer();
        }
        // Resetting the coverage texture restarts coverage from the overlay for the next layer;
        // the finished layer is hidden before the index moves on.
        TargetTextureToCalc.sprite.texture.ResetImage(OverlayColor);
        TargetTextureToColor[currentLayerIndex].gameObject.SetActive(false);
        currentLayerIndex++;

    }

    /// <summary>
    /// Holds Time.timeScale at 0 for waitTime seconds of real time. Time.realtimeSinceStartup is
    /// used because Time.time stops while the scale is 0, and the coroutine yields once per frame.
    /// </summary>
    IEnumerator Wait(float waitTime)
    {
        Time.timeScale = 0;
        float endtime = Time.realtimeSinceStartup + waitTime;
        while (Time.realtimeSinceStartup < endtime)
        {
            yield return 0;
        }

        Time.timeScale = 1; 
        Debug.Log("ufgud");
    }

    public void StopGame()
    {
        IsGamePlaying = false;
        // Time.time is frozen too, so the countdown holds while stopped.
        Time.timeScale = 0;
        sponge.enabled = false;
    }

    public void StartGame()
    {
        IsGamePlaying = true;
        Time.timeScale = 1; //time starts to go
        sponge.enabled = true;
    }

    public void TogglePause()
    {
        if (IsGamePlaying)
        {
            // Swaps timeScale between 0 and 1; does nothing when not playing.
            Time.timeScale = 1 - Time.timeScale;
            sponge.enabled = !sponge.enabled;
        }
    }

    //button clicks
    public void PauseButtonClick()
    {
        EventDelegate.Execute(PauseButton.onClick);
    }



}

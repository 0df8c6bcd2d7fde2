/*
 * Runs one wipe level. Each sponge OnWipe event paints a stroke into a visible sprite texture and
 * a separate coverage texture. Every few strokes, the coverage texture's average colour is
 * compared with a threshold to decide a win. The countdown in FixedUpdate and the sponge's death
 * event lead to a loss instead. Every outcome goes through GameOver, which stops time and passes
 * the result to the game modal. Awake leaves the level stopped until StartGame, and StopGame,
 * StartGame and TogglePause share Time.timeScale, the sponge's enabled flag and the pause
 * container's visibility.
 */
using UnityEngine;

public class Wipe : MonoBehaviour
{
    /// <summary>
    /// Coverage needed to win outside the editor; in the editor TestPercent is used instead.
    /// </summary>
    private const float PRECENTAGE_TO_WIPE = 0.93f;
    /// <summary>
    /// Granted by GameOver only the first time this LevelNumber is won.
    /// </summary>
    private const int COINS_TO_WIN = 50;
    public static Wipe Instance;
    public int CountDownSeconds = 60;
    public int LevelNumber;
    public float CalcMultiplier = 1f;
    public float BrushSize = 20f;
    public float BrushHardness = 50f;
    private Vector2 imageWorldSize = Vector2.zero;
    public Color ColorToColor = Color.clear;
    public Color OverlayColor = new Color(1, 1, 1, 0.75f);
    private float coverage;
    /// <summary>
    /// Counts PaintOnSpot calls, not frames: with 30 the post-increment test first passes on the
    /// 32nd stroke, so coverage is sampled once every 32 strokes.
    /// </summary>
    public int CoverageFrameSkip = 30;
    public float TestPercent = .7f;
    private int coverageFrameSkip;

    public Texture2D OriginalTexture;
    public SpriteRenderer TargetTextureToColor;
    public SpriteRenderer TargetTextureToCalc;
    public ModalController GameModalSetter;
    public TopBarItemsController TopItemsModal;

    public GameObject PauseContainer;
    public UIButton PauseButton;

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

    /// <summary>
    /// previousCountdown is read before elapsedTime is refreshed, so it holds the last call's value
    /// and the five-second sound plays only on the step into 5. Example: CountDownSeconds 60 with
    /// 55.3 s elapsed gives ceil(4.7) = 5.
    /// </summary>
    private void UpdateTimeLeftToPlay()
    {
        int previousCountdown = Mathf.CeilToInt(CountDownSeconds - elapsedTime);
        elapsedTime = Time.time - startTime;
        int countdown = Mathf.CeilToInt(CountDownSeconds - elapsedTime);

        // A countdown of 65 shows as 1:05; below zero only the minutes and colon are built.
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
            // GameOver calls StopGame, which sets timeScale to 0 and so halts FixedUpdate, keeping
            // this from firing again while the countdown stays at 0.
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

        // Must follow the sponge lookup because StopGame disables the sponge.
        StopGame();
        TopItemsModal.UpdateCoinsAmount();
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
            // Level state and coins persist through PlayerPrefsWrapper, so replaying a completed
            // level earns no coins.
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
        // Runs its body once: imageWorldSize stays zero only until the first stroke, and later
        // size changes are not picked up.
        if (imageWorldSize == Vector2.zero)
        {
            var textureToCalcSize = TargetTextureToCalc.GetTextureSize();
            imageWorldSize = TargetTextureToColor.GetScaledSize();
            imageToWorldScale = new Vector2(screenWorldSize.x / imageWorldSize.x, screenWorldSize.y / imageWorldSize.y);
            var worlDiff = screenWorldSize - imageWorldSize;
            var diffX = worlDiff.x - TargetTextureToColor.transform.position.x - (imageWorldSize.x * 0.5f);
            var diffY = worlDiff.y - TargetTextureToColor.transform.position.y - (imageWorldSize.y * 0.5f);
            // Offset of the coloured sprite from the screen, converted to screen pixels and
            // halved; calcPaintPoint subtracts it from every stroke point.
            imageToWorldScreenDiff = Camera.main.WorldToScreenPoint(new Vector2(diffX, diffY)) * 0.5f;
            // Example: a 128-pixel-high calc texture beside a 512-pixel-high visible one with
            // CalcMultiplier 1 gives 0.25, shrinking the coverage brush to match.
            calcRatio = textureToCalcSize.y / TargetTextureToColor.sprite.texture.height * CalcMultiplier;
        }
    }

    /// <summary>
    /// Maps a screen point to pixel coordinates on a texture of the given size. With a
    /// 1080-pixel-wide screen, a 512-wide texture, unit scale and no offset, x = 540 maps to 540 *
    /// 512 / 1080 = 256, the middle.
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
        // A zero previous position counts as no previous point, so the stroke becomes a single dab
        // at position.
        if (prevPos == Vector2.zero)
            prevPos = position;

        var targetTextureToCalcSize = TargetTextureToCalc.GetTextureSize();
        var targetTextureToColorSize = TargetTextureToColor.GetTextureSize();


        var textureScalePosition = calcPaintPoint(position, targetTextureToCalcSize);
        var textureScalePrevPosition = calcPaintPoint(prevPos, targetTextureToCalcSize);

        var textureScalePosition2 = calcPaintPoint(position, targetTextureToColorSize);
        var textureScalePrevPosition2 = calcPaintPoint(prevPos, targetTextureToColorSize);

        spongeSprite = sponge.ActiveStateObject.GetComponent<SpriteRenderer>();

        // Sponge sprite size as a fraction of the screen's world size, in visible-texture pixels,
        // then scaled by BrushSize (and by calcRatio for the calc texture).
        Vector2 brushScreenSize = new Vector2((spongeSprite.bounds.size.x / screenWorldSize.x) * targetTextureToColorSize.x, (spongeSprite.bounds.size.y / screenWorldSize.y) * targetTextureToColorSize.y);

        Drawing.PaintLine(textureScalePosition, textureScalePrevPosition, calcRatio * brushScreenSize * BrushSize, BrushHardness, ColorToColor, TargetTextureToCalc.sprite.texture, true);
        Drawing.PaintLine(textureScalePosition2, textureScalePrevPosition2, brushScreenSize * BrushSize, BrushHardness, ColorToColor, TargetTextureToColor.sprite.texture, false);
        // The visible texture is uploaded every stroke; the calc texture is uploaded only in the
        // editor, just before sampling it.
        TargetTextureToColor.sprite.texture.Apply();
        if (coverageFrameSkip++ > CoverageFrameSkip)
        {
            if (Application.isEditor)
                TargetTextureToCalc.sprite.texture.Apply();
            coverage = Mathfx.averageColour(TargetTextureToCalc.sprite.texture);
            TopItemsModal.setPrecentage(coverage);
            if (coverage >= (Application.isEditor ? TestPercent : PRECENTAGE_TO_WIPE))
            {
                sponge.SetSpongeWinningState();
                GameOver(true);
            }
            coverageFrameSkip = 0;
        }
    }

    //reset methods
    private void ResetImages()
    {
        // Also called from OnApplicationQuit, so both sprite textures are put back to OverlayColor
        // and OriginalTexture when play ends.
        TargetTextureToCalc.sprite.texture.ResetImage(OverlayColor);
        TargetTextureToColor.sprite.texture.ResetImage(OriginalTexture);
    }

    //game controllers
    public void StopGame()
    {
        IsGamePlaying = false;
        // Time.time freezes with the scale, so the countdown does not advance while stopped.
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
            // Swaps timeScale between 0 and 1 and toggles the sponge with it; does nothing once
            // IsGamePlaying is false.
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

/// <summary>
/// Groups the game's shared enums: object states, scene names, sound identifiers and analytics
/// event categories.
/// </summary>
public class Enums
{
    public enum ObjectState { Normal, Frozen, Burned, Smashed, Oh, Sliced, Happy, o }

    public enum SceneName
    {
        /// <summary>
        /// The scene names run from the splash and menu screens through twenty levels, with
        /// Tutorial, Loading and a NONE value at the end.
        /// </summary>
        Splash, Menu, Map, Level1, Level2, Level3, Level4, Level5, Level6, Level7, Level8, Level9, Level10, Level11, Level12,
        Level13, Level14, Level15, Level16, Level17, Level18, Level19, Level20, Tutorial, Loading,NONE
    }

    /// <summary>
    /// Each member carries an explicit number, so adding members elsewhere leaves these values
    /// unchanged. Extensions.ToSound maps text to members by exact name, so renaming one changes
    /// which strings resolve to it.
    /// </summary>
    public enum Sound
    {
        /// <summary>
        /// None is also what ToSound returns for any string that is not a member name.
        /// </summary>
        None = 0,
        None2 = 1,
        None3 = 2,
        MenuMusic = 3,
        GameMusic = 4,
        CoinSound = 5,
        Explosion = 6,
        MapMusic = 7,
        SplashMusic = 8,
        StartAndContinueEffect = 9,
        WinLevelEffect = 10,
        LooseLevelEffect = 11,
        DefaultEffect = 12,
        PauseButtonEffect = 13,
        FiveSecClock = 14,
        IcePickShaking = 15,
        SpongeFreeze = 16,
        HulkSmash = 17,
        WolrdOneLevelMusic = 18,
        SpongeExplosion = 19,
        BombFalling = 20,
        SpongeScream = 21,
        SpiderWeb = 22,
        ShurikenEffect = 23,
        WolverineKnives = 24,
        SetOnFire = 25,
        CoinsEarnedEffect = 26,
        TriviaIntro = 27,
        TriviaLoop = 28,
        RightTriviaAnswer = 29,
        WrongTriviaAnswer = 30,
        RightTriviaAnswer_11to20 = 31,
        WrongTriviaAnswer_11to20 = 32,
        levels_11to20music = 33,
        batmantoolwhenhitframe = 34,
        Shurikenwhenhitframe = 35,
        TriviaBeginning = 36
    };

    /// <summary>
    /// Trivia is 0 and Facebook is 1; these are the only two categories.
    /// </summary>
    public enum GoogleAnalyticsEventCategory
    {
        Trivia = 0,
        Facebook = 1
    }
}

/// <summary>
/// Top-level enums shared by game code; ADResult lists ad callback outcomes, from start of showing
/// and click through reward, no reward or no ad.
/// </summary>
public enum ADResult
{
    CLICK,
    HIDE,
    STARTSHOW,
    ENDSHOW,
    NOAD,
    REWARD,
    NOREWARD,
    STARTAUDIO,
    ENDAUDIO,
    SHOW
}

public enum ChallengeType
{
    falldown,
    hithead,
    wormhole,
    maze,
    ghost
}

/// <summary>
/// None is the last member, so a default CommentType is oppo, not none.
/// </summary>
public enum CommentType
{
    oppo,
    xiaomi,
    lenovo,
    m4399,
    baidu,
    vivo,
    qihoo360,
    jiuyou,
    haoyou,
    none
}

public enum Direction
{
    NONE,
    DOWN,
    UP,
    LEFT,
    RIGHT
}

public enum GameModel
{
    normal,
    challenge
}

public enum GameState
{
    Main,
    Shoping,
    Chapter,
    LevelPanel,
    Playing
}

public enum Gender
{
    UNKNOW,
    MALE,
    FEMALE
}

public enum GravityType
{
    up,
    down
}

public enum Part
{
    None,
    Pole,
    Head,
    Body
}

/// <summary>
/// As with CommentType, None comes last, so a default PayType is Package.
/// </summary>
public enum PayType
{
    Package,
    Money,
    Vip,
    None
}

public enum Platform
{
    SINA,
    WEIXIN,
    WEIXIN_CIRCLE,
    QQ,
    QZONE
}

public enum TalkingDataAuthCodeType
{
    smsAuth,
    voiceCallAuth
}

public enum TalkingDataEAuthType
{
    TDEAuthTypeApplyCode,
    TDEAuthTypeChecker,
    TDEAuthTypePhoneMatch,
    TDEAuthTypeBind,
    TDEAuthTypeUnBind
}

public enum UIPanelType
{
    MainPanel,
    PassPanel,
    PlayPanel,
    ShopPanel,
    LevelsPanel,
    ChapterPanel,
    ChallengePanel,
    ChlgPlayPanel
}

public enum UniWebViewToolbarPosition
{
    Top,
    Bottom
}

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
}

public enum VungleAdOrientation
{
    AutoRotate,
    MatchVideo
}

/// <summary>
/// Explicit values put None at -1, so a zero or default VungleGender reads as Male.
/// </summary>
public enum VungleGender
{
    None = -1,
    Male = 0,
    Female = 1
}

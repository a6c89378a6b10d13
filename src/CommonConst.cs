/*
 * Shared enums for missions, asset bundles, windows, products and text keys. Their integer values
 * are used directly as indices and keys elsewhere, so renumbering an entry changes saved data and
 * lookups.
 */
using UnityEngine;

public enum CursorDirection
{
    Down = 0,
    Up = 1,
    Left = 2,
    Right = 3,
}

/// <summary>
/// Values 0 to 8 are the mission index used in sprite arrays, hint tables and "Mission" + n unlock
/// keys; Btn_DeleteInfos clears every value listed here.
/// </summary>
public enum MissionName
{
    Mission1 = 0,
    Mission2 = 1,
    Mission3 = 2,
    Mission4 = 3,
    Mission5 = 4,
    Mission6 = 5,
    Mission7 = 6,
    Mission8 = 7,
    Mission9 = 8,
}

public enum AssetBundleNames
{
    gamedatas =0,
    textures = 1,
    prefabs = 2,
    sounds = 3,
    others = 4,
}

/// <summary>
/// WindowBase compares these names to decide which windows pause and resume the finger hint.
/// </summary>
public enum WindowName
{
    Window_Start = 0,           //开始
    Window_Bag = 1,             //背包
    Window_Chat = 2, 
    Window_CW = 3,
    Window_Common = 4,
    Window_Setting = 5,         //设置
    Window_Store = 6,           //商店
    Window_Pause = 7,           //暂停
    Window_Aprise = 8,          //评价
    Window_AlreadyBuyTip = 9,
    Window_Tips = 10,
}

public enum ItemType
{
    Normal = 0,      //点击物体
    BagPop = 1,      //物体
    Tip = 2, 
    Combi =3,
    Split = 4,       //单一点击的物体
}

public enum PlayFrameEndType
{
    None = 0,
    Disable = 1,
    Destroy = 2,
}

public enum PlayFrameType
{
    Forward = 0,
    PingPong = 1,
}

/// <summary>
/// Names serve as store product ids and integer values replace [num] in the store's product titles;
/// declaration order sets which title and price slot each product fills.
/// </summary>
public enum ProductName
{
    planc_coin_1 =12   ,  //100金币
    planc_giftcoin = 22 ,  //500金币
    planc_coin2  =26    ,  //1200金币
    planc_coin3 =60,   //2500金币
}

/// <summary>
/// Values are the text keys passed as strings to LanguageManager.
/// </summary>
public enum TextID 
{ 
    Language = 100,
    SettingTitle = 101,
    PurchaseSuccess = 102,
    PurchaseFailed = 103,
    TrapedTitle = 104,
    UseGoldContent = 105,
    AdRewardGold =106,
    AdEnough = 107,
    AdNotReady = 108,
    SkipContent = 109,
    RewardGold = 110,
    GoldNotEnough = 111,
    ConnectionFailedTitle = 112,
    ConnectionFailedContent = 113,
    CongratulationTitle = 114,
    CongratulationContent = 115,
    RestoreSuccess = 116,
    RestoreFailed = 117,
    ApriseContent = 118,
    LanguageTitle = 119,
    SoundTitle = 120,
    Mission1 = 121,
    Mission2 = 122,
    Mission3 = 123,
    StoreTitle = 124,
    DeleteSaveContent = 125,
    TipTitle = 126,

    BtnRestorePurchase = 200,
    BtnRemoveAd = 201,
    BtnYes = 202,
    BtnCancel = 203,
    BtnBuyGold = 204,
    BtnFreeGold = 205,
    BtnGetGold = 206,
    BtnWatchAd = 207,
    BtnSkip = 208,
    BtnAppraise = 209,
    BtnRestry = 210,
    BtnBackToStart = 211,
    BtnBackToSkip = 212,
    BtnConfirmBird = 213,
    BtnNoHintTitle = 214,

    /// <summary>
    /// Base key: mission n's name is looked up under 3000 + n.
    /// </summary>
    MissionName = 3000,
}

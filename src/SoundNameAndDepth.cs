/*
 * Enums for sound clips and window depth layers; SoundName values are passed to SoundManager for
 * both music and effects.
 */
using UnityEngine;

public enum SoundName
{
    nullbgm = 0,
    mission1_2Bgm = 1,      //卡尔塔
    mission3Bgm =2,         //达尔邦
    mission4_5Bgm = 3,      //特里斯王朝
    mission6_7Bgm = 4,      //火箭
    mission8Bgm = 5,        //卡尔班
    mission9Bgm = 6,        //瑞雯城堡
    end_Illustration = 7,   //游戏完成
    begin_Illustration = 8, //关卡介绍音乐
    /// <summary>
    /// Window_Start.Init plays this as its music.
    /// </summary>
    startBgm = 9,           //开始界面的背景音乐
    /// <summary>
    /// Played on nearly every button press in the windows.
    /// </summary>
    button = 10,            //按钮音效
    pickup =11,             //捡起对象
    button2 = 12,
    stir_wood = 13,         //移动木头
    unlocking = 14,         //解锁
    owl_cry = 15,           //猫头鹰
    snake =16,              //蛇
    grind = 17,             //磨动
    turn_wood =18,          //旋转木头
    shatter_stone =19,       //石头破碎
    stone_door = 20,         //开石头门
    chirp1 = 21,
    chirp2 = 22,
    rub = 23,
    timber_door = 24,
    magic = 25,
    open_wooden_box = 26,   //开木头盒
    open_metal_box = 27,    //开铁盒
    cast = 28,
}

/// <summary>
/// Three ordered layers from Down to Top; WindowBase holds one per window as m_Depth.
/// </summary>
public enum Depth
{
    Down = 0,
    Mid = 1,
    Top = 2,
}

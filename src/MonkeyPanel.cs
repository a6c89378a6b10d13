using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 动物园猴子点击识别器
/// </summary>
public class MonkeyPanel : LockSpriteBase
{

}

/*
 * Hosts the runner game in a popup. Opening it resets the player and wires a reset button to
 * StartGame and a skip button to Btn_Next. Closing the popup hides both buttons.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// 小游戏（水魔法书）
/// </summary>
public class M3SmallGame : BagPopBase
{
    public Image m_startAgain;//弹窗开始游戏时候get按钮

    //需要赋值引用
    public M3Player m_player;

    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {}

    /// <summary>
    /// 重写打开方法
    /// </summary>
    public override void Btn_Open()
    {
        base.Btn_Open();

        SoundManager.Instance.PlayEffect(SoundName.button);

        m_player.StartGame();

        UIRoot.Instance.ShowResetBtn(()=>{
            m_player.StartGame();
        });
        UIRoot.Instance.ShowSkipBtn(3,()=>{
            m_player.Btn_Next();

            UIRoot.Instance.HideSkipBtn();
            UIRoot.Instance.HideReset();


        });


    }

    /// <summary>
    /// 关闭
    /// </summary>
    public override void Close()
    {

        base.Close();
        UIRoot.Instance.HideSkipBtn();
        UIRoot.Instance.HideReset();

    }

    public void ButtonTouchStartAgain()
    {
        // Starts the run and hides the start button; StartGame shows it again.
        m_player.BeginGame();
        m_startAgain.gameObject.SetActive(false);
    }

   

}

/*
 * Drives the first mission scene: two illustration windows play in order, followed by an opening
 * chat, background music and a guided tutorial. Init links the first illustration's completion to
 * the second, and the second's completion to the chat; the chat's finish callback starts the
 * tutorial through RunGuid. When saved progress shows "guid01" done, Init resumes the tutorial
 * directly instead. It resumes at guid01 if "guid03" is missing, otherwise at guid05 if "guid06"
 * is missing. Btn_Next moves to Mission2 and stores a finished flag.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mission1 : MissionBase {

    public Image m_cabinetBox;
    public Window_Illustration m_illustration;
    public Window_Illustration m_illustration2;
    float m_MatchWidthScale;
    public Transform m_helpForm;

    public override void Init(MissionName Name)
    {
        // Ratio of the current screen width to 1136, e.g. 0.5 on a 568-pixel-wide screen.
        m_MatchWidthScale = Screen.width / 1136.0f;
        // The completion action is attached before Open, so it is in place when the illustration
        // finishes.
        m_illustration.SetCompleteAction(IllustrationComplete);
        base.Init(Name);
        m_illustration.Open();
        if (GameDataManager.GetQuidData("guid01")&&!GameDataManager.GetQuidData("guid03"))
        {
            guid01();
        }
        else if (GameDataManager.GetQuidData("guid01")&&!GameDataManager.GetQuidData("guid06"))
        {
            guid05();
        }
    }
    public void IllustrationComplete()
    {
        m_illustration2.Open();
        m_illustration2.SetCompleteAction(Illustration2Complete);
    }

    public void Illustration2Complete()
    {
        Window_Chat.ChargeStartChat("1");
        // The tutorial starts only when the opening chat finishes.
        Window_Chat.SetFinishCallBack(delegate() {
            RunGuid();        
        });
        SoundManager.Instance.PlayBGM(SoundName.mission1_2Bgm);
        
    }
    public void MoveCabinetBox()
    {
        // Slides the box to local x -25 over one second.
        m_cabinetBox.transform.DOLocalMoveX(-25, 1, false);
    }
    public void Btn_Next()
    {
        GameManager.Instance.GoTo((int)MissionName.Mission2, true);
        GameDataManager.SaveSetting("Mission1Finish", "1");
    }
    void BirdShit()
    {
    }
    /// <summary>
    /// Both branches start at guid01, and guid01 itself uses "guid03" to choose between guid03 and
    /// guid04. Once "guid01" and "guid03" are both saved, nothing starts here.
    /// </summary>
    void RunGuid() {
        if (!GameDataManager.GetQuidData("guid01"))
        {
            guid01();
        }
        else if (!GameDataManager.GetQuidData("guid03"))
        {
            guid01();
        }
    }
    void guid01() {
        Window_Chat.ChargeStartChat("guid1", delegate() {
            UIRoot.Instance.m_Guide.gameObject.SetActive(true);
            // The highlight sits 210 left of half the full screen width, at y 270, so it follows
            // the screen width.
            UIRoot.Instance.m_Guide.InitClick(new Vector2(UIRoot.Instance.m_FullScreenSize.x / 2 - 210, 270), 60, "guid01", delegate() {
                // The first pass grants one gold, refreshes the tip window's total if that window
                // exists and continues at guid03; later passes go straight to guid04.
                if (!GameDataManager.GetQuidData("guid03"))
                {
                    GameDataManager.Gold ++;
                    Window_AlreadyBuyTip buyTip = WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
                    if (buyTip)
                    {
                        buyTip.RefreshToalGold();
                    }           
                    guid03();
                }
                else {
                    guid04();
                }
            });
        }, false);      
    }
    /// <summary>
    /// No chat here; the guide is shown straight away.
    /// </summary>
    void guid03()
    {
        UIRoot.Instance.m_Guide.gameObject.SetActive(true);
            UIRoot.Instance.m_Guide.InitClick(new Vector2(0, -80), 60, "guid03", delegate() {
                guid04();
            });
      
    }
    void guid04()
    {
        Window_Chat.ChargeStartChat("guid4", delegate () {
            UIRoot.Instance.m_Guide.gameObject.SetActive(true);
            UIRoot.Instance.m_Guide.InitClick(new Vector2(312, 213), 60, "guid04", delegate() {
                guid05();
            });
        }, false);
      
    }
    void guid05()
    {
        Window_Chat.ChargeStartChat("guid5", delegate () {
            UIRoot.Instance.m_Guide.gameObject.SetActive(true);
            // The x offset grows with the width beyond 1136: a 1336-wide full screen gives (1336 -
            // 1136) / 2 + 14 = 114. The click callback is empty, so the chain in this class ends
            // after this step.
            UIRoot.Instance.m_Guide.InitClick(new Vector2((UIRoot.Instance.m_FullScreenSize.x -1136) / 2 + 14, -170), 60, "guid05", delegate () {
            
            });
        }, false);     
    }
} 

/*
 * Runs a water puzzle. Each use of the selected water-magic item floods the cave only as far as
 * the first tap whose saved flag "SetM3PlugButtonN" is still unset, then starts the
 * "M3AntCaveLost" chat. The taps are checked in order from 1 to 4, so the exit water only flows
 * once all four flags are set. At that point the exit water fades in, the ant snaps to (195,158)
 * and the base unlock runs after one second. LockOpen replays that ending for a solved lock, and
 * LockReset clears the four flags.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;


/// <summary>
/// 蚂蚁洞穴判断器
/// </summary>
public class AntCavePanel : LockBase
{

    public Image[] m_waterObject1;//水模块1
    public Image[] m_waterObject2;//水模块2
    public Image[] m_waterObject3;//水模块3
    public Image[] m_waterObject4;//水模块4
    public Image[] m_waterObject5;//出口水模块

    public Image[] plugButton;//4个水龙头
    public Image[] plugImage;//4个装饰

    public Image m_antImage;//蚂蚁

    public Image m_entranceIButton;//交互出口


    public float waterSpeed = 0.1f;//动画的时间 设为0.1

    /// <summary>
    /// 重写打开方法
    /// </summary>
    public override void Btn_Open()
    {
        base.Btn_Open();
        //////判断是否已经解锁
        if (GameDataManager.GetOperationData(m_OpreationName))
        {
            // A lock already recorded as solved shows the ant at the same spot the solving
            // sequence moves it to.
            m_antImage.transform.localPosition = new Vector3(195, 158, 0);
        }
    }

    /// <summary>
    /// 重写界面初始化赋值等操作
    /// </summary>
    protected override void OpenInit()
    {
        base.OpenInit();

        // A zero duration makes every exit water image fully opaque at once when the panel opens.
        for (int i = 0; i < m_waterObject5.Length; i++)//置不透明
        {
            m_waterObject5[i].DOFade(1, 0);
        }

    }


    /// <summary>
    /// /isCanWatering
    /// </summary>
    public void WateringButtonTouch()
    {
        Window_Bag bagwindow = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // Without the water item selected, the method returns before anything changes, so the exit
        // stays clickable.
        if (! bagwindow.IsSelect("M3TomeOfWaterMagic"))
        {
           return;
        }
        // Exit clicks stay off until the last callback in waterAnimator turns them back on; the
        // solved branch never turns them back on.
        m_entranceIButton.raycastTarget = false;



        Sequence main = DOTween.Sequence();

	    
        // Only the first unset flag is handled. For example, with flags 1 and 2 set, only
        // m_waterObject3 animates and the method returns.
        if(!GameDataManager.GetOperationData("SetM3PlugButton1")){
            waterAnimator(main,m_waterObject1);
            main.AppendCallback(()=>{
                Window_Chat.ChargeStartChat("M3AntCaveLost",()=>{
                
                },false);
                    
                });

            return;
        }

        if(!GameDataManager.GetOperationData("SetM3PlugButton2")){
            waterAnimator(main,m_waterObject2);
           //打开找蚂蚁
            main.AppendCallback(()=>{
                Window_Chat.ChargeStartChat("M3AntCaveLost",()=>{
                
                },false);
                    
                });

            return;
        }

        if(!GameDataManager.GetOperationData("SetM3PlugButton3")){
            waterAnimator(main,m_waterObject3);
            main.AppendCallback(()=>{
                Window_Chat.ChargeStartChat("M3AntCaveLost",()=>{
                
                },false);
                    
                });
            return;
        }


        if(!GameDataManager.GetOperationData("SetM3PlugButton4")){
            waterAnimator(main,m_waterObject4);
            main.AppendCallback(()=>{
                Window_Chat.ChargeStartChat("M3AntCaveLost",()=>{
                
                },false);
                    
                });
            return;
        }

        // This is reached only when all four flags are set.
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)//所有点击都无效
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }

        for(int i = 0;i<m_waterObject5.Length;i++){
	        // Pieces fade in one after another, so with 5 pieces and a waterSpeed of 0.1 the water
	        // takes 0.5 s.
	        main.Append(m_waterObject5[i].DOFade(1, waterSpeed));//水出来
        }
        

        // A zero duration places the ant instantly, but only after all the water fades have
        // finished.
        main.Append(m_antImage.transform.DOLocalMove(new Vector3(195, 158, 0), 0));
            
	    main.AppendInterval(1); //处理多个动画运行时间
	    main.AppendCallback(()=>{
            // This calls base.LockOpen, so the decoration display and button hiding in this
            // class's LockOpen are skipped on this path.
            base.LockOpen();
        });



    }
    /// <summary>
    /// 重写开启方法
    /// </summary>
    public override void LockOpen()
    {
        // Puts the panel in its solved look: decorations shown, skip and reset buttons hidden,
        // clicks blocked, and then the same water-and-ant sequence as the solving path.
        for (int i = 0; i < plugImage.Length; i++)//显示装饰
        {
            plugImage[i].Show();
        }

        UIRoot.Instance.HideSkipBtn();
        UIRoot.Instance.HideReset();
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideReset();

        m_LockOpend = true;//已经开启成功
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)//所有点击都无效
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }


        Sequence main = DOTween.Sequence();

        for (int i = 0; i < m_waterObject5.Length; i++)//水出来
        {
            main.Append(m_waterObject5[i].DOFade(1, waterSpeed));//水出来
        }

        main.Append(m_antImage.transform.DOLocalMove(new Vector3(195, 158, 0), 0));

        main.AppendInterval(1); //处理多个动画运行时间
        main.AppendCallback(() =>
        {
            base.LockOpen();
        });

    }
    /// <summary>
    /// 重写重置方法
    /// </summary>
    public override void LockReset()
    {
        // plugImage is indexed with plugButton's index, so it needs at least as many entries.
        // Saving "0" lets the tap checks in WateringButtonTouch fail again.
        for (int i = 0; i < plugButton.Length; i++)//重置龙头
        {
            plugButton[i].raycastTarget = true;
            GameDataManager.SaveMissionData("SetM3PlugButton" + (i + 1), "0");

            plugImage[i].Hide();

        }

    }

    /// <summary>
    /// 水龙头动画
    /// </summary>
    private void waterAnimator(Sequence seq,Image[] waterImage){
        
        // Fades each image in over waterSpeed, waits one second, calls InVisiable on all of them
        // so the next use starts dry, and then makes the exit clickable again.
        for(int i =0;i<waterImage.Length;i++){
            
            seq.Append(waterImage[i].DOFade(1, waterSpeed));//水出来
        }

        seq.AppendInterval(1); //处理多个动画运行时间

        seq.AppendCallback(()=>{
            for (int i = 0; i < waterImage.Length; i++)
            {
                waterImage[i].InVisiable();
            }
                
        });
        seq.AppendCallback(()=>{
            m_entranceIButton.raycastTarget = true;
        });
		

    }
    


  


}

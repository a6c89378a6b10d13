/*
 * Controls a runner through PlayerState. BeginGame sets it running, and Update then moves it 2
 * units right each frame. jump leaps forward and returns to running, and any collision fails it
 * and restarts through a chat. Reaching x 370, or calling Btn_Next, succeeds and moves on to
 * mission 4.
 */
using UnityEngine;

using DG.Tweening;

using UnityEngine.UI;

public class M3Player : MonoBehaviour
{
    //游戏状态
    enum PlayerState
    {
        PlayerStateNone,
        PlayerStateRuning,
        PlayerStateJump,
        PlayerStateFailure,
        PlayerStateSucceed
    }
    public Image m_startAgain;   //游戏失败重新开始按钮

   

    public Animator m_playerAnimator;                      //player动画

    private PlayerState m_playerState;                     //玩家状态

    public BoxCollider2D m_layerCollider2D;             //player 碰撞检测

    //游戏初始化
    void Start()
    {
        m_playerState = PlayerState.PlayerStateNone;

    }

    // Update is called once per frame
    void Update()
    {
        if (m_playerState == PlayerState.PlayerStateRuning)
        {
            // The move is per frame, so real speed follows the frame rate.
            gameObject.transform.localPosition += new Vector3(2, 0, 0);
        }
        else
        {

        }

        // This check runs in every state. The Succeed check stops Btn_Next from firing again on
        // later frames.
        if (gameObject.transform.localPosition.x >= 370 && m_playerState != PlayerState.PlayerStateSucceed)
        {
            m_playerState = PlayerState.PlayerStateSucceed;
            Btn_Next();
        }


    }

    public void Btn_Next()
    {
        // Setting Succeed here also covers the skip button, which calls this directly, so Update
        // will not call it a second time.
        m_playerState = PlayerState.PlayerStateSucceed;
        Window_Chat.ChargeStartChat("mission3GameSuccess",()=> {
            // These run only when the chat ends. They save "Mission3Finish" and go to mission 4,
            // the same as Mission3.Btn_Next.
            GameManager.Instance.GoTo((int)MissionName.Mission4);
            GameDataManager.SaveSetting("Mission3Finish", "3");

            GameDataManager.IsCompleteTwoMission = true;
        }, false);

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        Debug.Log("-------开始碰撞------------"+coll.gameObject.name);

        Debug.Log(coll.gameObject.name);
        // Turning the collider into a trigger stops further collision callbacks until StartGame
        // sets it back.
        m_layerCollider2D.isTrigger = true;
        m_playerState = PlayerState.PlayerStateFailure;

        m_playerAnimator.Play("FailureAnimation");

        // After one second, chat "4" plays, and its end calls StartGame to put the player back.
        CoroutineManager.Instance.DelayStart(1, () => {
			Window_Chat.ChargeStartChat("4",()=>{
	            StartGame();
	
			},false);
			
           
        });


       
        
    }
     void OnCollisionStay2D(Collision2D coll){
     }

    void OnCollisionExit2D(Collision2D coll)
    {
        Debug.Log("------结束碰撞-------------");
        Debug.Log(coll.gameObject.name);
    }



    public void jump()
    {
        if (m_playerState == PlayerState.PlayerStateRuning)
        {
            m_playerState = PlayerState.PlayerStateJump;

            m_playerAnimator.Play("JumpAnimation");

            // The jump goes 90 units right, 40 high, in a single 0.8 s hop. On completion the
            // state returns to running only if it is still Jump, so a collision in mid-air keeps
            // the failure.
            gameObject.transform.DOLocalJump(gameObject.transform.localPosition + new Vector3(90, 0, 0), 40, 1, 0.8f)
                .OnComplete(()=>{
                    Debug.Log("jump over");
                    if (m_playerState == PlayerState.PlayerStateJump)
                    {
                        m_playerState = PlayerState.PlayerStateRuning;
                        m_playerAnimator.Play("PrinceAnimation");
                    }
                    
                });

        }
    }

    public void StartGame()
    {
        // Both branches reset to (-292,-16) with state None and show the start button. The first
        // branch also starts the "tilteGame" chat while its flag is unset.
        if (!GameDataManager.GetOperationData("WatchChattilteGame"))
        {
            Window_Chat.ChargeStartChat("tilteGame");
            gameObject.transform.localPosition = new Vector3(-292, -16, 0);
            m_playerState = PlayerState.PlayerStateNone;
            m_playerAnimator.Play("NoneAnimation");

            m_startAgain.gameObject.SetActive(true);

            m_layerCollider2D.isTrigger = false;
        }
        else
        {
            gameObject.transform.localPosition = new Vector3(-292, -16, 0);
            m_playerState = PlayerState.PlayerStateNone;
            m_playerAnimator.Play("NoneAnimation");

            m_startAgain.gameObject.SetActive(true);

            m_layerCollider2D.isTrigger = false;
        }
    }

    public void BeginGame()
    {
        // Starts the per-frame movement in Update.
        m_playerState = PlayerState.PlayerStateRuning;
        m_playerAnimator.Play("PrinceAnimation");
    }
}

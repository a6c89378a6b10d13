/*
 * Plays the ending sequence: frames from m_IllustrationImage appear in turn while their subtitles
 * type out. A final message then types out and, depending on illustrationIndex, either the button
 * object appears or m_bgImage3 starts taking clicks. Open resets the window through initWindow and
 * starts playback with StartShow. SetContentText advances frames and subtitles, and
 * Btn_ContentClick lets a tap finish the typing or move on. Once ShowGameText runs, isSkip blocks
 * any later SetContentText, including delayed calls that are still pending.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class IllustrationOver : Window_Illustration
	{
    public Text m_hintText;

    public Image m_bgImage3;
    public Image m_rightImage;
    public Image m_errorImage;

    public int illustrationIndex;
    public Image m_SkipImage;
    public Image m_hintBgImage;

    public bool isSkip;
    public Image m_buttonObject;
    public void Open(int index){
            this.gameObject.SetActive(true);
            
            if (!string.IsNullOrEmpty(m_beginTextId)){
                UIRoot.Instance.ShowTop(m_beginTextId);
            }
            isSkip = false;
            initWindow();
            UIRoot.Instance.ShowHideBagForCommon(false);
        StartShow(index);
        // Moving these to the last sibling draws them above the frames.
        for(int i=0;i<m_topImage.Length;i++){
                m_topImage[i].transform.SetAsLastSibling();
            }
            // Background music plays only when m_soundName has a value above zero.
            if ((int)m_soundName > 0)
            {
                SoundManager.Instance.PlayBGM(m_soundName);
            }
          UIRoot.Instance.m_fingerHint.stopShowFinger();
            
            Ad_Manager.Instance.HidenBottomBanner();
        }
    public void initWindow(){
            m_NowIndex = 0;
            m_NowWordIndex = 0;
            m_subtitleText.text = string.Empty;
            m_subtitleText.Show();
            for(int i=0;i< m_IllustrationImage.Length;i++){
                m_IllustrationImage[i].m_image.Hide();
            }
            m_hintBgImage.Hide();
            m_SkipImage.gameObject.SetActive(false);
            m_bgImage3.raycastTarget = false;
            m_hintText.text = string.Empty;
        }
    public override void SetContentText()
        {
        // Stops the two-second delayed calls below from restarting playback after the final
        // message is up.
        if (isSkip == true){
                return;
            }
            if (m_NowIndex < m_IllustrationImage.Length)
            {
                m_IllustrationImage[m_NowIndex].m_image.Show();
                string subtitleId = getSubtitleText();
                // A non-empty subtitle is typed out and m_NowWordIndex moves on, so the next call
                // reads the next subtitle; an empty one ends the frame.
                if (subtitleId != null && subtitleId.Length > 0)
                {
                    m_moveImage.Show();
                    // For illustrationIndex 0, this one subtitle ID is swapped for another.
                    if (subtitleId.Equals("10063") == true && illustrationIndex == 0)
                    {
                        subtitleId = "10062";
                    }
                    string subtitle = LanguageManager.Instance.GetText(subtitleId);
                    // On the last frame, illustrationIndex 0 shows m_errorImage and any other
                    // value shows m_rightImage.
                    if (m_NowIndex == m_IllustrationImage.Length - 1)
                    {
                        if (illustrationIndex == 0)
                        {
                            m_errorImage.Show();
                        }
                        else
                        {
                            m_rightImage.Show();
                        }
                    }
                    m_subtitleText.text = string.Empty;
                    // Typing time grows with length: m_PerWordSpeed 0.05 and 20 characters take 1
                    // second.
                    m_subtitleText.DOText(subtitle, m_PerWordSpeed * subtitle.Length).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        m_isChatOver = true;
                        m_IsTypeWord = false;
                    });
                    m_IsTypeWord = true;
                    m_NowWordIndex++;
                }
                else
                {
                    // Moves to the next frame and calls SetContentText again after two seconds;
                    // past the last frame, that call shows the final message.
                    m_NowIndex++;
                    m_NowWordIndex = 0;
                    m_subtitleText.text = string.Empty;
                    m_moveImage.Hide();
                    
                    var tween =DOTween.Sequence();
                    tween.AppendInterval(2f);
                    tween.AppendCallback(()=>{
                        SetContentText();
                        });
                }
            }
            else
            {
                ShowGameText();
            }
        }
    public override void Btn_ContentClick()
        {
        // DOComplete jumps the typing to its end, which runs its OnComplete and so sets
        // m_isChatOver for the next tap.
        if (m_IsTypeWord == true)
        {
            m_subtitleText.DOComplete();
        }
        else if (m_isChatOver == true)
        {
            m_isChatOver = false;
                // With illustrationIndex 0, a tap after any finished subtitle goes straight to the
                // final message.
                if(illustrationIndex==0){
                    ShowGameText();
                }else{
                    if (m_NowIndex >= m_IllustrationImage.Length)
                    {
                        string subtitleId = getSubtitleText();
                        if (subtitleId != null && subtitleId.Length > 0)
                        {

                        }
                        else
                        {
                            ShowGameText();
                        }
                    }
                    else{
                        SetContentText();
                    }
                }
        }
    }

    public void StartShow(int index){
            illustrationIndex=index;
            SetContentText();
        }

    public void ShowGameText(){
            isSkip = true;
            m_hintBgImage.Show();
            m_subtitleText.Hide();
            m_errorImage.Hide();
            m_rightImage.Hide();
            for (int i = 0; i < m_IllustrationImage.Length; i++)
            {
                m_IllustrationImage[i].m_image.Hide();
            }
            m_SkipImage.gameObject.SetActive(false);
            string subtitle = LanguageManager.Instance.GetText("10281");
            if (illustrationIndex == 0){
                subtitle =LanguageManager.Instance.GetText("10280");
            }
            m_hintText.text=string.Empty;
            // The final message types ten times slower per character than the subtitles.
            m_hintText.DOText(subtitle, m_PerWordSpeed * subtitle.Length *10f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (illustrationIndex != 0)
                {
                    m_buttonObject.gameObject.SetActive(true);
                }else{
                    m_bgImage3.raycastTarget = true;
                }
            });
        }
    public override void SkipWindows()
        {
        // Window_CW's skip prompt receives ShowGameText as its callback.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkipIllustration(delegate()
           {
               ShowGameText();
           });
    }

    public void Btn_Like(){
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.LikeUrl);
    }
    public void Btn_MoreGame(){
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.MoreGameUrl);
        }
    public void Btn_Home(){
        SoundManager.Instance.PlayEffect(SoundName.button);
        GameManager.Instance.BackToStart();
        // Hiding the button and turning off m_bgImage3 raycasts undoes what ShowGameText enabled,
        // ready for the next Open.
        m_buttonObject.gameObject.SetActive(false);
        m_bgImage3.raycastTarget = false;

        
        }
}

using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 팝업 매니저
/// </summary>
/// <doc required="BaseController" depend-on="TutorialController,TitleScene,StageSelectScene" />
public class PopupManager : SingletonDonDestoryMono<PopupManager>
{
    [SerializeField] private GameObject popupBox;

    [SerializeField] private GameObject cancelButton;
    [SerializeField] private Text message;

    /// <summary>
    /// 팝업 열기
    /// </summary>
    /// <param name="isCancel">취소 유무</param>
    /// <param name="msg">팝업에 들어갈 메시지</param>
    /// <param name="confirmAction">확인을 눌렀을때의 이벤트</param>
    /// <param name="cancelAction">취소을 눌렀을때의 이벤트(null 가능)</param>
    public void PopupOpen(bool isCancel = true, string msg = "", Action confirmAction = null, Action cancelAction = null)
    {
        // While a popup is showing, further calls are dropped, including their message and
        // actions.
        if (popupBox.activeSelf) return;
        
        cancelButton.gameObject.SetActive(isCancel);

        message.text = msg;
        
        // A null action keeps the previous one. Actions are cleared only in ClosePopup.
        if(confirmAction != null) confirm = confirmAction;
        
        if(cancelAction != null) cancel = cancelAction;

        popupBox.SetActive(true);
    }
    
    /// <summary>
    /// 확인 버튼 누르기
    /// </summary>
    public void ConfirmButton()
    {
        // Does not close the popup; the action or a separate ClosePopup call must do that.
        confirm?.Invoke();
    }
    
    /// <summary>
    /// 취소 버튼 누르기
    /// </summary>
    public void CancelButton()
    {
        cancel?.Invoke();
    }
    /// <summary>
    /// 팝업 닫기
    /// </summary>
    public void ClosePopup()
    {
        popupBox.SetActive(false);
        confirm = null;
        cancel = null;
    }

    protected override void Awake()
    {
        base.Awake();     
        // The box starts hidden, so the activeSelf check in PopupOpen is reliable.
        popupBox.SetActive(false);
    }
    
    
    public Action confirm;
    public Action cancel;
}

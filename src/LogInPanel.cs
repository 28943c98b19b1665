using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 로그인 패널. NetworkManager.AndroidLogin이 입력값을 읽고, 성공하면 숨긴다.
/// </summary>
public class LogInPanel : MonoBehaviour
{
    public InputField idInput;
    public InputField passwordInput;

    /// <summary>
    /// 로그인 버튼과 게스트 로그인 버튼. 버튼의 이벤트는 정적 메서드를 부를 수 없어 여기서 넘긴다.
    /// </summary>
    public void OnClickLogin(bool isGuest)
    {
        NetworkManager.AndroidLogin(isGuest);
    }

    /// <summary>
    /// 로그인 오류 팝업. 확인을 누르면 팝업이 닫힌다.
    /// </summary>
    public void ErrorPopup(string error)
    {
        PopupManager.Instance.PopupOpen(false, error, () =>
        {
            PopupManager.Instance.ClosePopup();
        });
    }
}

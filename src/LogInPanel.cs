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

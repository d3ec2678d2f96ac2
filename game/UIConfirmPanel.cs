using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Yes/no dialog of the menu. Either answer closes it and clears both handlers before the chosen
/// one runs, so each Open starts with fresh handlers.
/// </summary>
public class UIConfirmPanel : MonoBehaviour
{
    public Text txt_question;
    public Button btn_yes;
    public Button btn_no;
    public System.Action OnClickYes;
    public System.Action OnClickNo;

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void ClickYes()
    {
        Close(OnClickYes);
    }

    public void ClickNo()
    {
        Close(OnClickNo);
    }

    void Close(System.Action chosen)
    {
        gameObject.SetActive(false);
        OnClickYes = null;
        OnClickNo = null;
        if (chosen != null)
            chosen();
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One upgradable parameter in the shop: its buy button and its level.
/// </summary>
public class UIRobotAdvancedParameter : MonoBehaviour
{
    public Button btn_buy;
    public Text txt_level;

    public void SetLevel(int lvl)
    {
        txt_level.text = "Lvl " + lvl;
    }
}

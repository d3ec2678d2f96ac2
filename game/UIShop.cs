/*
 * Holds the shop panel's widgets and sprites, exposes the first instance through a static, toggles
 * the robot stat buttons together and draws the point bars for HP, speed and power.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop panel's widgets, filled in by Shop.
/// </summary>
public class UIShop : MonoBehaviour
{
    public static UIShop Instance;

    public Text txt_robotName;
    public Text txt_robotPrice;
    public Text txt_robotDesc;
    public Button btn_prev;
    public Button btn_next;
    public Button btn_buy;
    public Button btn_use;
    public Image img_needBuy;
    public Button[] btn_robotStats;

    public GameObject confirmPanel;
    public Text txt_confirmQuestion;
    public Button btn_confirmYes;
    public Button btn_confirmNo;

    public Image[] img_hpPoints;
    public Image[] img_speedPoints;
    public Image[] img_powerPoints;
    public Sprite sprite_hpPoint;
    public Sprite sprite_hpPointBONUS;
    public Sprite sprite_hpEmptyPoint;
    public Sprite sprite_speedPoint;
    public Sprite sprite_speedPointBONUS;
    public Sprite sprite_speedEmptyPoint;
    public Sprite sprite_powerPoint;
    public Sprite sprite_powerPointBONUS;
    public Sprite sprite_powerEmptyPoint;

    public UIRobotAdvancedParameter[] ui_robotAbilities;
    public UIRobotAdvancedParameter[] ui_robotAdvancedParams;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Clears the static so a later instance can register in its Awake.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
    }

    public void EnableRobotStatUpButtons(bool enable)
    {
        foreach (Button button in btn_robotStats)
        {
            button.gameObject.SetActive(enable);
        }
    }

    /// <summary>
    /// The first percent x count images show point, the next lvl show bonus, the rest empty.
    /// </summary>
    public void SetPointsLevel(float percent, int lvl, Image[] images, Sprite point, Sprite bonus, Sprite empty)
    {
        // The cast truncates: with 10 images, percent 0.45 and lvl 2, points is 4, so images 0 to
        // 3 get point, 4 and 5 bonus, and 6 to 9 empty.
        int points = (int)(percent * images.Length);

        for (int i = 0; i < images.Length; i++)
        {
            // A percent of 1 or more fills every image with point and leaves no room for bonus; a
            // lvl of 0 gives no bonus images.
            if (i < points)
                images[i].sprite = point;
            else if (i < points + lvl)
                images[i].sprite = bonus;
            else
                images[i].sprite = empty;
        }
    }
}

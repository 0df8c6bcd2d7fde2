using UnityEngine;

/// <summary>
/// Shows the time left, the wiped share and the saved coins on the level's top bar.
/// </summary>
public class TopBarItemsController : MonoBehaviour
{
    public UILabel TimeLeftLabel;
    public UILabel PrecentageLabel;
    public UILabel CoinsLabel;

    public void setTimeLeft(string timeLeft)
    {
        TimeLeftLabel.text = timeLeft;
    }

    public void setPrecentage(float precentage)
    {
        // Shown as a whole percent: 0.934 shows 93%.
        PrecentageLabel.text = Mathf.RoundToInt(precentage * 100f) + "%";
    }

    public void UpdateCoinsAmount()
    {
        CoinsLabel.text = PlayerPrefsWrapper.GetCoinsAmount().ToString();
    }
}

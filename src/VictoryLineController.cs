/*
 * Fills one victory-screen row in one of two layouts. drawPercentage shows the progress row with
 * counts, XP and an optional bar. drawState shows the toggle row instead. Each call hides the
 * other row first.
 */
using UnityEngine;

public class VictoryLineController : MonoBehaviour
{
    [SerializeField]
    GameObject percentageLine;
    [SerializeField]
    GameObject stateLine;


    [SerializeField]
    GameObject toggleSelection;

    [SerializeField]
    UILabel toggleTitle;

    [SerializeField]
    UILabel percentageTitle;

    [SerializeField]
    UILabel percentageValues;

    [SerializeField]
    UILabel xpValue;

    [SerializeField]
    UIProgressBar bar;

    public void drawPercentage(string title, int currentValue, int maxValue, int percentage, int xp)
    {
        stateLine.SetActive(false);
        percentageLine.SetActive(true);

        percentageTitle.text = title;
        // The counts are shown as "current/max", for example "3/10".
        percentageValues.text = currentValue + "/" + maxValue;
        xpValue.text = xp + " xp";
        if (bar != null)
        {
            // Dividing by 100f keeps the fraction, so 45 gives 0.45 where integer division would
            // give 0.
            bar.value = (percentage / 100f);
        }
    }

    public void drawState(string title, bool state)
    {
        percentageLine.SetActive(false);
        stateLine.SetActive(true);

        toggleSelection.SetActive(state);
        toggleTitle.text = title;
    }
}

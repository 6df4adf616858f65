/*
 * Shows one achievement row. Init stores the data and calls Refresh, which checks Shared for
 * whether the achievement is reached, picks backgrounds and icon, copies the texts and reward,
 * passes progress to the bar and writes current over target counts. Refresh does nothing until
 * Init has supplied data.
 */
using UnityEngine;
using Prime31;

public class UIAchItem : MonoBehaviour 
{
    public GameObject bgProgress;
    public GameObject bgReached;
    public UnityEngine.UI.Image icon;
    public UnityEngine.UI.Text caption;
    public UnityEngine.UI.Text description;
    public UnityEngine.UI.Text progressText;
    public UnityEngine.UI.Text rewardText;
    public UnityEngine.UI.Text rewardTextInactive;
    public UIAchBar bar;
    public UIElement animatedContent;
    private UIAchivementData data;

    public void Refresh()
    {
        if (data == null) return;
        bool isAchived = Shared.IsAchReached(data.id);
        bgProgress.SetActive(!isAchived);
        bgReached.SetActive(isAchived);
        icon.sprite = isAchived ? data.icon : data.iconInactive;
        caption.text = data.caption;
        description.text = data.description;
        rewardText.text = data.reward.ToString();
        // The inactive reward label mirrors the active one, so both background states show the
        // same reward.
        rewardTextInactive.text = rewardText.text;
        bar.SetDelta(data.GetDelta());
        // Both counts use Util.Format_k with the same 100000 argument, so they are formatted
        // alike.
        progressText.text = "" + Util.Format_k(data.countRuntime, 100000) + "/" + Util.Format_k(data.rewardTargetCount, 100000);
    }

    public void Init(UIAchivementData _data)
    {
        data = _data;
        Refresh();
    }
}

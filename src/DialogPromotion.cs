/*
 * Shows a promotion dialog for one of three other apps. On the first Start, randomItem picks an
 * entry, fills the title text, icon sprite and store id, and activates DialogProm. playNow opens
 * the store page for the stored id, and closePromotion destroys the dialog object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogPromotion : MonoBehaviour
{
    public Sprite[] Items;
    public Text title;
    public Image icon;
    string appId;
    public GameObject DialogProm;
    int index;
    bool firstLoad;
    // Use this for initialization
    void Start()
    {
        if (!firstLoad)
        {
            randomItem();
            firstLoad = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void randomItem()
    {
        // Random.Range with ints excludes the max, so index is 0 to 3. Both 2 and 3 reach the last
        // branch, so that entry shows half the time. Items needs at least three sprites.
        index = Random.Range(0, 4);
        {
            if (index == 0)
            {
                title.text = "Chotto Escape";
                appId = "com.garvedor.chotto.escape.cutrope";
                icon.sprite = Items[index];
            }
            else if (index == 1)
            {
                title.text = "Summer Wheelie bike";
                appId = "com.garvedor.Summer.wheelie.bike2";
                icon.sprite = Items[index];
            }
            else
            {
                title.text = "Knock Balls Halloween";
                appId = "com.garvedor.knockball.knock.balls.happy.halloween";
                icon.sprite = Items[2];
            }
        }
        DialogProm.SetActive(true);
    }

    public void playNow()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + appId);
    }
    public void closePromotion()
    {
        Destroy(DialogProm);
    }
}

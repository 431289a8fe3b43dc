/*
 * Shows one cross-promotion entry from an inspector-set list, skipping apps already clicked and
 * rotating through the rest across launches via a stored index. Start shows the panel on half of
 * launches and destroys it otherwise; the click handler records the appID, opens the store page
 * and removes the panel. The clicked IDs are kept as one comma-joined string in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class MyCrossShare : MonoBehaviour
{
    public static readonly string PREF_ALREADY_CLICK_IDS = "cross_share_already_click"; // 交叉推广已经出现过的appID
    public static readonly string PREF_LAST_CLICK_INDEX = "cross_share_last_index"; // 上次交叉推广游戏的index

    [Serializable]
    public class CrossShareItem
    {
        public string name;
        public string url;
        public string appID;
        public Sprite screenshot;
    }

    [SerializeField] public CrossShareItem[] shareItems;

    [Space(20)] [SerializeField] public Button shareBtn;
    [SerializeField] public Image screenshotImg;
    [SerializeField] private Text shareNameText;

    private List<CrossShareItem> mList;
    private CrossShareItem currentShareItem;
    private int currentIndex;

    // Start is called before the first frame update
    void Start()
    {
        // 50%的概率出现
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            InitShareItems();
            shareBtn.onClick.AddListener(delegate { ClickShare(); });
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // 初始化交叉推广item
    public void InitShareItems()
    {
        mList = new List<CrossShareItem>();

        for (int i = 0; i < shareItems.Length; i++)
        {
            mList.Add(shareItems[i]);
        }

        // 移除已经点击过的item
        string[] clickedArray = GetAlreadyClickAppIDs();
        for (int i = 0; i < clickedArray.Length; i++)
        {
            for (int j = mList.Count - 1; j >= 0; j--)
            {
                if (clickedArray[i] == mList[j].appID)
                {
                    // Iterating backwards keeps the remaining indices valid after each RemoveAt.
                    mList.RemoveAt(j);
                }
            }
        }

        if (mList.Count > 0)
        {
            int lastIndex = PlayerPrefs.GetInt(PREF_LAST_CLICK_INDEX, 0);
            // The stored index refers to the filtered list, which shrinks as apps are clicked:
            // with 3 items, a stored 2 and one item removed, it falls back to 0.
            if (lastIndex < 0 || lastIndex >= mList.Count)
            {
                lastIndex = 0;
            }

            currentIndex = lastIndex;
            currentShareItem = mList[lastIndex];
            ShowShareItemView();

            // The next launch starts from the following item, wrapping to 0 after the last.
            lastIndex += 1;
            if (lastIndex >= mList.Count)
            {
                lastIndex = 0;
            }

            PlayerPrefs.SetInt(PREF_LAST_CLICK_INDEX, lastIndex);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public string[] GetAlreadyClickAppIDs()
    {
        return PlayerPrefs.GetString(PREF_ALREADY_CLICK_IDS, "").Split(',');
    }

    public void ClickShare()
    {
        // Overwrites the advanced index with the shown one; because this appID is filtered out
        // next launch, that index then points at the item that followed it.
        PlayerPrefs.SetInt(PREF_LAST_CLICK_INDEX, currentIndex);

        string appID = mList[currentIndex].appID;
        string clickIds = PlayerPrefs.GetString(PREF_ALREADY_CLICK_IDS, "");
        clickIds = clickIds + "," + appID;
        PlayerPrefs.SetString(PREF_ALREADY_CLICK_IDS, clickIds);

        Application.OpenURL(string.Format("https://itunes.apple.com/app/id{0}", appID));
        Destroy(gameObject);
    }

    public void ShowShareItemView()
    {
        shareNameText.text = mList[currentIndex].name;
        screenshotImg.sprite = mList[currentIndex].screenshot;
    }
}

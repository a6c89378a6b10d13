/*
 * Runs a balance-scale puzzle with two separate parts: a top tray of two slots that opens the
 * lock, and left and right pans of up to three weights each that only tilt the scale. Weights come
 * from the bag. A click with a weight selected uses that item and stores its weight value, and a
 * click with none selected hands every weight on that part back to the bag. Every slot is saved as
 * GameDataManager mission data and rebuilt by initWeight when CloseInit runs. Weight values map to
 * names and sprites through a shared index, so m_weightWeight, m_weightName and m_weightSprite
 * must line up.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BalanceScalePanel : LockBase {
    /// <summary>
    /// Target for getWeightCount on the top tray; the lock opens when the tray's counted total
    /// equals it.
    /// </summary>
    public int m_KeyCount;                              // 总正确数量
    /// <summary>
    /// Two top-tray slots, each holding a weight value, or 0 when empty.
    /// </summary>
    protected int[] m_MyKey;                            // 正确数组
    public Image[] m_weightImage;                       // 砝码图片集合
    public Sprite[] m_weightSprite;                     // 砝码材质集合
    public string[] m_weightName;                       // 砝码名称集合
    /// <summary>
    /// Parallel to m_weightName and m_weightSprite; getWeightIndex searches this array, so a value
    /// listed twice always resolves to its first index.
    /// </summary>
    public int[] m_weightWeight;                        // 砝码重量集合

    public Image m_topWeightImage;                      // 砝码图片

    /// <summary>
    /// Mission-data keys for the two top-tray slots; the left and right keys below hold the three
    /// pan slots in order.
    /// </summary>
    private const string m_topSaveName1 = "M5BalanceTop1";    //背包记录
    private const string m_topSaveName2 = "M5BalanceTop2";    //背包记录
    private const string m_leftSaveName1 = "m_leftSaveName1"; //背包记录
    private const string m_leftSaveName2 = "m_leftSaveName2"; //背包记录
    private const string m_leftSaveName3 = "m_leftSaveName3"; //背包记录
    private const string m_rightSaveName1 = "m_rightSaveName1"; //背包记录
    private const string m_rightSaveName2 = "m_rightSaveName2"; //背包记录
    private const string m_rightSaveName3 = "m_rightSaveName3"; //背包记录


    /// <summary>
    /// Count of filled left slots, and also the index the next left weight is written to.
    /// </summary>
    public int m_leftWeightNumber = 0;                  // 左砝码数量
    private int[] m_leftWeightWeight;                   // 左砝码重量
    public Image[] m_leftWeightImage;                   // 左砝码图片集合

    public int m_rightWeightNumber = 0;                 // 右砝码数量
    private int[] m_rightWeightWeight;                  // 右砝码重量
    public Image[] m_rightWeightImage;                  // 右砝码图片集合

    /// <summary>
    /// Capacity of each pan, and also the length of the left and right weight arrays.
    /// </summary>
    private const int m_WeightMaxNumber = 3;            // 天平最大容量

    public Image m_middleImage;                         // 天平中间物体
    public Image m_leftBalance;                         // 天平左边物体
    public Image m_rightBalance;                        // 天平右边物体

    protected override void OpenInit() {

        base.OpenInit();
    }

    /// <summary>
    /// If the panel's operation is already recorded, the top image is snapped with zero duration to
    /// local Y 116, the same position the solving tween ends at.
    /// </summary>
    public override void Btn_Open() {
        base.Btn_Open();
        if (GameDataManager.GetOperationData(m_OpreationName)) {

            m_topWeightImage.transform.DOLocalMoveY(116, 0);
        }
    }
    protected override void CloseInit() {
        // Arrays are allocated here, before initWeight fills them from saved data and before
        // base.CloseInit runs.
        m_MyKey = new int[2];                                    // 天平砝码的数量

        m_leftWeightWeight = new int[m_WeightMaxNumber];         // 左砝码重量
        m_rightWeightWeight = new int[m_WeightMaxNumber];         // 右砝码重量

        initWeight();
        base.CloseInit();
    }
    // 得到天平上砝码的数量
    private int getWeightNumber() {
        // Counts non-zero top-tray slots, giving 0, 1 or 2; Btn_TriggerClick uses it to pick a
        // slot and to refuse a third weight.
        int count = 0;
        for (int i = 0; i < m_MyKey.Length; i++) {
            if (m_MyKey[i] != 0) {
                count++;
            }
        }
        return count;
    }

    //初始化砝码
    private void initWeight() {
        // 橙色砝码
        m_MyKey[0] = GameDataManager.GetMissionData(m_topSaveName1,0);
        m_MyKey[1] = GameDataManager.GetMissionData(m_topSaveName2, 0);
        
        # region 初始化砝码
        // 初始化左砝码
        for (int i = 0; i < m_leftWeightWeight.Length; i++) {
            // Each pan slot i reads its own saved key, which defaults to 0. A value above 0 counts
            // as placed, raises the pan's count and shows that weight's sprite, while 0 leaves the
            // slot hidden.
            int weight = 0;
            if (i == 0) {
                weight = GameDataManager.GetMissionData(m_leftSaveName1, 0);
            } else if (i == 1) {
                weight = GameDataManager.GetMissionData(m_leftSaveName2, 0);
            } else if (i == 2) {
                weight = GameDataManager.GetMissionData(m_leftSaveName3, 0);
            }
            if (weight > 0) {
                m_leftWeightWeight[i] = weight;
                m_leftWeightNumber++;
                int weightIndex = getWeightIndex(weight);
                m_leftWeightImage[i].sprite = m_weightSprite[weightIndex];
                m_leftWeightImage[i].gameObject.SetActive(true);
            }
        }
        //初始化右砝码
        for (int i = 0; i < m_rightWeightWeight.Length; i++) {
            int weight = 0;
            if (i == 0) {
                weight = GameDataManager.GetMissionData(m_rightSaveName1, 0);
            } else if (i == 1) {
                weight = GameDataManager.GetMissionData(m_rightSaveName2, 0);
            } else if (i == 2) {
                weight = GameDataManager.GetMissionData(m_rightSaveName3, 0);
            }
            if (weight > 0) {
                m_rightWeightWeight[i] = weight;
                m_rightWeightNumber++;
                int weightIndex = getWeightIndex(weight);
                m_rightWeightImage[i].sprite = m_weightSprite[weightIndex];
                m_rightWeightImage[i].gameObject.SetActive(true);
            }
        }
#endregion
        // Tilts the scale to match the restored pans before the top tray's images are set.
        WeightAction();
        // 设置砝码图片
        for (int i = 0; i < m_MyKey.Length; i++) {
            if (m_MyKey[i] != 0) {
                int weightIndex = getWeightIndex(m_MyKey[i]);
                // A saved value not found in m_weightWeight stays in its slot but gets no image.
                if (weightIndex >= 0) {
                    m_weightImage[i].sprite = m_weightSprite[weightIndex];
                    m_weightImage[i].gameObject.SetActive(true);
                }
            }
        }
    }

    // 是否选择了Item里的砝码
    private bool isChooseWeight() {
        // True as soon as any name in m_weightName is the bag's current selection.
        bool isChosen = false;
        Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_weightName.Length; i++) {
            if (window_Bag.IsSelect(m_weightName[i])) {
                isChosen = true;
                break;
            }
        }
        return isChosen;
    }

    // 得到选择砝码重量
    private int getWeight() {
        // Returns the weight of the first selected name in m_weightName order, or 0 when none is
        // selected.
        int weight = 0;
        Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_weightName.Length; i++) {
            if (window_Bag.IsSelect(m_weightName[i])) {
                weight = m_weightWeight[i];
                break;
            }
        }
        return weight;
    }

    // 得到砝码名称
    private string getWeightName(int weight) {
        // Returns null when the weight is not in m_weightWeight; callers use that to skip a slot.
        string weightName = null;
        int weightIndex = getWeightIndex(weight);
        if (weightIndex >= 0) {
            weightName = m_weightName[weightIndex];
        }
        return weightName;
    }

    // 得到砝码索引
    private int getWeightIndex(int weight) {
        // Linear search giving the first matching index, or -1 when the weight is not listed.
        int index = -1;
        for (int i = 0; i < m_weightWeight.Length; i++) {
            if (m_weightWeight[i] == weight) {
                index = i;
                break;
            }
        }
        return index;
    }

    // 删除天平上的砝码
    private void removeWeight() {
        // Each filled top slot whose weight has a name gets its item added back to the bag, is
        // zeroed and has its image hidden. Both slots are then saved, so cleared ones persist as
        // 0.
        Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_MyKey.Length; i++) {
            if (m_MyKey[i] != 0) {
                string weightName = getWeightName(m_MyKey[i]);
                if (weightName != null) {
                    window_Bag.GetItem(GameDataManager.GetItemInfo(weightName), true, true);
                    m_MyKey[i] = 0;
                    m_weightImage[i].gameObject.SetActive(false);
                }
            }
        }
        GameDataManager.SaveMissionData(m_topSaveName1, m_MyKey[0].ToString());
        GameDataManager.SaveMissionData(m_topSaveName2, m_MyKey[1].ToString());
    }

    // 删除物品条砝码
    private void removeWeightItem() {
        // Removes every weight item from the bag; it runs only once the top tray is solved.
        Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_weightName.Length; i++) {
            window_Bag.DeleteItem(m_weightName[i]);
        }
    }

    // 得到天平上的砝码数量之和
    private int getWeightCount() {
        // Sums the top tray, counting a value of 10 as 1 and every other value at face value.
        // Slots {10, 3} give 1 + 3 = 4, and empty slots add 0.
        int weightCount = 0;
        for (int i = 0; i < m_MyKey.Length; i++) {
            if (m_MyKey[i] == 10) {
                weightCount++;
            } else {
                weightCount += m_MyKey[i];
            }
        }
        return weightCount;
    }

    // 得到天平左边砝码的数量之和
    private int getLeftWeightCount() {
        // Same rule as getWeightCount, applied to the three left slots; left {10, 10, 0} totals 2.
        int weightCount = 0;
        for (int i = 0; i < m_leftWeightWeight.Length; i++) {
            if (m_leftWeightWeight[i] == 10) {
                weightCount++;
            } else {
                weightCount += m_leftWeightWeight[i];
            }
        }
        return weightCount;
    }

    // 得到天平右边砝码的数量之和
    private int getRightWeightCount() {
        // Same rule, applied to the three right slots.
        int weightCount = 0;
        for (int i = 0; i < m_rightWeightWeight.Length; i++) {
            if (m_rightWeightWeight[i] == 10) {
                weightCount++;
            } else {
                weightCount += m_rightWeightWeight[i];
            }
        }
        return weightCount;
    }

    // 点击触发区域
    public override void Btn_TriggerClick(int index) {
        SoundManager.Instance.PlayEffect(m_touchSoundName);
        bool isChooseWeight_ = isChooseWeight();
        // With a weight selected, it goes into slot 0 when the tray is empty and slot 1 otherwise;
        // the bag item is used, the value saved and the sprite shown. A third weight is ignored.
        // With nothing selected, the tray is emptied back into the bag.
        if (isChooseWeight_) {
            // 计算托盘上的砝码数量
            int weightNumber = getWeightNumber();
            if (weightNumber < 2) {
                int weight = getWeight();
                // A selected item whose weight is not in m_weightWeight is left in the bag.
                int weightIndex = getWeightIndex(weight);
                if (weightIndex >= 0) {
                    if (weightNumber == 0) {
                        m_MyKey[0] = weight;
                        Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                        window_Bag.UseItem(true);
                        GameDataManager.SaveMissionData(m_topSaveName1, weight.ToString());
                        m_weightImage[0].sprite = m_weightSprite[weightIndex];
                        m_weightImage[0].gameObject.SetActive(true);
                    } else {
                        m_MyKey[1] = weight;
                        Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                        window_Bag.UseItem(true);
                        GameDataManager.SaveMissionData(m_topSaveName2, weight.ToString());
                        m_weightImage[1].sprite = m_weightSprite[weightIndex];
                        m_weightImage[1].gameObject.SetActive(true);
                    }
                }
            }
            // The total is checked after every click made with a weight selected, even one that
            // placed nothing because the tray was full.
            int weightNumberAndWeight = getWeightCount();
            if (weightNumberAndWeight == m_KeyCount) {
                removeWeightItem();
                // The weight items leave the bag first. The top image then slides to local Y 116
                // over 0.5 seconds, and the lock opens once that tween finishes.
                m_topWeightImage.transform.DOLocalMoveY(116, 0.5f).OnComplete(() => {
                    LockOpen();
                });
            }
        } else {
            removeWeight();
        }
    }

    // 左边放砝码
    public void Btn_LeftWeight() {
        SoundManager.Instance.PlayEffect(SoundName.button);
        bool isChooseWeight_ = isChooseWeight();
        if (isChooseWeight_) {
            // When the pan already holds three weights, the selected item is kept and only the
            // tilt is refreshed.
            if (m_leftWeightNumber < m_WeightMaxNumber) {
                int weight = getWeight();
                int weightIndex = getWeightIndex(weight);
                if (weightIndex >= 0) {
                    // The new weight goes to index m_leftWeightNumber, and the mission-data key
                    // for that same index is saved, so stored slots line up with the array.
                    m_leftWeightWeight[m_leftWeightNumber] = weight;
                    Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                    window_Bag.UseItem(true);
                    if (m_leftWeightNumber == 0) {
                        GameDataManager.SaveMissionData(m_leftSaveName1, weight.ToString());
                    } else if (m_leftWeightNumber == 1) {
                        GameDataManager.SaveMissionData(m_leftSaveName2, weight.ToString());
                    } else if (m_leftWeightNumber == 2) {
                        GameDataManager.SaveMissionData(m_leftSaveName3, weight.ToString());
                    }
                    m_leftWeightImage[m_leftWeightNumber].sprite = m_weightSprite[weightIndex];
                    m_leftWeightImage[m_leftWeightNumber].gameObject.SetActive(true);
                    // Incremented last because the lines above still need the old count as the
                    // index.
                    m_leftWeightNumber++;
                }
            }
        } else {
            removeLeftWeight();
        }
        // Runs on every click, placing or clearing, so the tilt always matches the pans.
        WeightAction();
    }

    // 删除天平上的砝码
    private void removeLeftWeight() {
        // Returns each named left weight to the bag and hides its image. It then resets the count
        // and saves all three left keys as "0", so the next weight starts at slot 0.
        Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_leftWeightWeight.Length; i++) {
            if (m_leftWeightWeight[i] != 0) {
                string weightName = getWeightName(m_leftWeightWeight[i]);
                if (weightName != null) {
                    window_Bag.GetItem(GameDataManager.GetItemInfo(weightName), true, true);
                    m_leftWeightWeight[i] = 0;
                    m_leftWeightImage[i].gameObject.SetActive(false);
                }
            }
        }
        m_leftWeightNumber = 0;
        GameDataManager.SaveMissionData(m_leftSaveName1, "0");
        GameDataManager.SaveMissionData(m_leftSaveName2, "0");
        GameDataManager.SaveMissionData(m_leftSaveName3, "0");
    }

    // 右边放砝码
    public void Btn_RightWeight() {
        SoundManager.Instance.PlayEffect(SoundName.button);
        bool isChooseWeight_ = isChooseWeight();
        if (isChooseWeight_) {
            if (m_rightWeightNumber < m_WeightMaxNumber) {
                int weight = getWeight();
                int weightIndex = getWeightIndex(weight);
                if (weightIndex >= 0) {
                    // Mirrors Btn_LeftWeight for the right pan, using the right slots, count and
                    // keys.
                    m_rightWeightWeight[m_rightWeightNumber] = weight;
                    Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                    window_Bag.UseItem(true);               
                    if (m_rightWeightNumber == 0) {
                        GameDataManager.SaveMissionData(m_rightSaveName1, weight.ToString());
                    } else if (m_rightWeightNumber == 1) {
                        GameDataManager.SaveMissionData(m_rightSaveName2, weight.ToString());
                    } else if (m_rightWeightNumber == 2) {
                        GameDataManager.SaveMissionData(m_rightSaveName3, weight.ToString());
                    }
                    m_rightWeightImage[m_rightWeightNumber].sprite = m_weightSprite[weightIndex];
                    m_rightWeightImage[m_rightWeightNumber].gameObject.SetActive(true);
                    m_rightWeightNumber++;
                }
            }
        } else {
            removeRightWeight();
        }
        WeightAction();
    }
    // 删除天平上的砝码
    private void removeRightWeight() {
        // Mirrors removeLeftWeight for the right pan.
        Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_rightWeightWeight.Length; i++) {
            if (m_rightWeightWeight[i] != 0) {
                string weightName = getWeightName(m_rightWeightWeight[i]);
                if (weightName != null) {
                    window_Bag.GetItem(GameDataManager.GetItemInfo(weightName), true, true);
                    m_rightWeightWeight[i] = 0;
                    m_rightWeightImage[i].gameObject.SetActive(false);
                }
            }
        }
        m_rightWeightNumber = 0;
        GameDataManager.SaveMissionData(m_rightSaveName1, "0");
        GameDataManager.SaveMissionData(m_rightSaveName2, "0");
        GameDataManager.SaveMissionData(m_rightSaveName3, "0");
    }

    // 天平动作
    private void WeightAction() {
        // Angles start at 0, so equal totals, including two empty pans, level the scale.
        float middle = 0;
        float left = 0;
        float right = 0;
        int leftWeight = getLeftWeightCount();
        int rightWeight = getRightWeightCount();
        // When the left is heavier, the middle turns to +20 degrees and both pans to -20; a
        // heavier right uses the opposite signs. Example: left {10, 10} totals 2 and right {3}
        // totals 3, so the middle goes to -20 and the pans to +20.
        if (leftWeight > rightWeight) {          // 左边重
            middle = 20;
            left = -20;
            right = -20;
        } else if (leftWeight < rightWeight) {      // 右边重
            middle = -20;
            left = 20;
            right = 20;
        }
        // All three parts tween about local Z over 1 second toward these angles.
        m_middleImage.transform.DOLocalRotate(new Vector3(0, 0, middle), 1);
        m_leftBalance.transform.DOLocalRotate(new Vector3(0, 0, left), 1);
        m_rightBalance.transform.DOLocalRotate(new Vector3(0, 0, right), 1);
    }

}

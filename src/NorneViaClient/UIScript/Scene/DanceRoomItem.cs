/*
 * Renders one dance room card from a DanceSceneBriefInfoNtf and sends a join attempt for that room
 * when clicked. RefreshUI is the single entry point: it stores the room index and then fans out to
 * helpers for the four-digit room number, mode icon, difficulty stars and seat icons. The stored
 * index is the only state kept between RefreshUI and OnClickTheRoom, so a click always targets the
 * room last rendered. Each helper indexes serialized sprite and image arrays, so their sizes in
 * the prefab must match the ranges the helpers use.
 */
using Protocols;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DanceRoomItem : MonoBehaviour
{
    [SerializeField] private GameObject m_BusyImage;
    [SerializeField] private GameObject m_WaitImage;
    [SerializeField] private GameObject m_IsLock;
    [SerializeField] private GameObject m_TopSign;
    [SerializeField] private GameObject[] m_YellowStars;
    [SerializeField] private Image[] m_PosImgState;
    [SerializeField] private Sprite[] m_PosSprites;
    [SerializeField] private Text m_RoomNameTxt;
    [SerializeField] private Sprite[] m_ModeSprites;
    [SerializeField] private Image m_ModeImage;
    [SerializeField] private Sprite[] m_NumSprs;
    [SerializeField] private Image[] m_NumImgs;

    /// <summary>
    /// Set by RefreshUI and read by OnClickTheRoom; stays 0 until the first refresh.
    /// </summary>
    private int roomIndex;

    public void RefreshUI(DanceSceneBriefInfoNtf roomInfo)
    {
        m_RoomNameTxt.text = roomInfo.sceneName;
        roomIndex = roomInfo.sceneIndex;
        SetRoomNum(roomInfo.sceneIndex);
        SetMode(roomInfo.info.mode);
        // Preparing, Playing, Ending and End show the busy badge, while Waiting and Idle show the
        // wait badge. A state outside both lists shows neither.
        m_BusyImage.SetActive(roomInfo.state == (int)EDanceSceneState.Preparing || roomInfo.state == (int)EDanceSceneState.Playing || roomInfo.state == (int)EDanceSceneState.Ending || roomInfo.state == (int)EDanceSceneState.End);
        m_WaitImage.SetActive(roomInfo.state == (int)EDanceSceneState.Waiting || roomInfo.state == (int)EDanceSceneState.Idle);
        m_IsLock.SetActive(roomInfo.hasPassword);
        // The top badge is always hidden here, whatever the room data holds.
        m_TopSign.SetActive(false);
        SetHardLevel(roomInfo.info.difficulty);
        SetPosState(roomInfo.dictPositionState);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Keys are seat indices into m_PosImgState. m_PosSprites is read in the order male, female,
    /// closed, empty, so it needs at least four entries. Seats missing from the dictionary keep
    /// their previous sprite.
    /// </summary>
    private void SetPosState(Dictionary<int, EPositionState> dictPositionState)
    {
        foreach (var posDict in dictPositionState)
        {
            int spriteIndex = 0;
            if (m_PosImgState.Length > posDict.Key)
            {
                EPositionState state = posDict.Value;
                Image posImage = m_PosImgState[posDict.Key];
                if (state == EPositionState.Male)
                {
                    spriteIndex = 0;
                }
                else if (state == EPositionState.Female)
                {
                    spriteIndex = 1;
                }
                else if (state == EPositionState.Closed)
                {
                    spriteIndex = 2;
                }
                else
                {
                    //default is empty
                    spriteIndex = 3;
                }
                posImage.sprite = m_PosSprites[spriteIndex];
            }
            else
            {
                // A seat index beyond the image array is logged and skipped rather than thrown.
                Debug.Log("the position index is too large:" + posDict.Key);
            }
        }
    }

    /// <summary>
    /// Shows level + 1 stars, so m_YellowStars needs at least three entries. For example, Hard
    /// gives level 2 and lights stars 0 to 2. Normal lights stars 0 and 1 and hides star 2. Any
    /// other difficulty lights only star 0.
    /// </summary>
    private void SetHardLevel(EDifficulty diffLevel)
    {
        int level = 0;
        if (diffLevel == EDifficulty.Normal)
            level = 1;
        else if (diffLevel == EDifficulty.Hard)
            level = 2;

        //逐级显示，低于该等级的热度干扰都要显示，三级以上就不显示
        int i = 0;
        for (i = 0; i <= level; ++i)
            m_YellowStars[i].SetActive(true);

        for (; i < 3; ++i)
            m_YellowStars[i].SetActive(false);
    }

    /// <summary>
    /// Splits the index into decimal digits, with image 0 holding the ones digit. For example, 1234
    /// puts 4, 3, 2 and 1 into images 0 to 3. An index of 10000 or more is logged and its thousands
    /// digit wraps: 12345 gives 12, and then 2.
    /// </summary>
    private void SetRoomNum(int roomIndex)
    {
        int firstNum = roomIndex / 1000;
        if (firstNum > 9)
        {
            Debug.LogError("roomindex is too large:" + roomIndex);
            firstNum = firstNum % 10;
        }
        m_NumImgs[3].sprite = m_NumSprs[firstNum];

        int secondNum = (roomIndex / 100) % 10;

        m_NumImgs[2].sprite = m_NumSprs[secondNum];

        int thirdNum = (roomIndex / 10) % 10;
        m_NumImgs[1].sprite = m_NumSprs[thirdNum];

        int forthNum = (roomIndex) % 10;
        m_NumImgs[0].sprite = m_NumSprs[forthNum];
    }

    /// <summary>
    /// An unknown mode maps to index 4, which shows a sprite only if the array has a fifth entry.
    /// Otherwise the sprite is cleared.
    /// </summary>
    private void SetMode(EDanceMode mode)
    {
        int index = ConvertModeToIndex(mode);
        if (index < m_ModeSprites.Length)
        {
            m_ModeImage.sprite = m_ModeSprites[index];
        }
        else
        {
            Debug.LogError("the mode image is not enough");
            m_ModeImage.sprite = null;
        }
    }

    private int ConvertModeToIndex(EDanceMode mode)
    {
        int index = 0;
        switch (mode)
        {
            case EDanceMode.Karaoke:
                index = 0;
                break;
            case EDanceMode.Audition:
                index = 1;
                break;
            case EDanceMode.Bubble:
                index = 2;
                break;
            case EDanceMode.Beatup:
                index = 3;
                break;
            default:
                index = 4;
                Debug.LogError("this mode is not exist:" + mode);
                break;
        }
        return index;
    }

    public void OnClickTheRoom()
    {
        // Sends a join attempt with the index stored by the last RefreshUI.
        SceneLogic.Instance.PlayerTryJoinSceneReq(roomIndex);
    }
}

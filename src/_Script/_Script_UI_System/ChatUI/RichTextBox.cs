/*
 * Lays out one chat message as wrapped lines of text, emotion images and clickable links inside a
 * fixed line width. ParseText first walks the message one character at a time, measures each piece
 * with m_ChText and records three things per line: the line's text, the emotions on it and the
 * link segments on it. RefreshUI then returns every object from the last layout to the pools,
 * rebuilds the lines top to bottom with pooled or new objects, and resizes this RectTransform to
 * the measured width and total height. Emotions and links sit in runs of spaces that ParseText
 * writes into the line text to reserve room for them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 可表情广义聊天消息框（支持文字、表情和超链接）
/// </summary>
public class RichTextBox : MonoBehaviour
{
    /// <summary>
    /// Has three jobs: it measures strings in GetStrWidth, it is the template cloned for extra line
    /// texts, and Awake puts it in the text pool so it can also show a line.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text m_ChText;   // 聊天Text

    [SerializeField]
    private RectTransform m_LineImagePrefab;    // 这行的图片的资源物体引用

    [SerializeField]
    private RectTransform m_LinkPrefab;     // 超链接的物体prefab

    /// <summary>
    /// Recycled images, texts and links are parked under this object between layouts and are taken
    /// back from index 0 of their pool list.
    /// </summary>
    [SerializeField]
    private RectTransform m_UnActiveRoot;   // 不激活物体的父物体

    private int m_WaveId;

    // CurWidth
    private float m_CurWidth;    // 文字这一行的宽度
    /// <summary>
    /// Added after every line, so a negative value makes lines overlap a little; RefreshUI takes it
    /// back off once for the last line.
    /// </summary>
    private float m_HorizontalInterval = -2;     // 行间的间隔
    private float m_LineDefaultHeight = 24;     // 每一行默认的高度

    // 保存掉落掉的LineImage 以重用
    List<GameObject> m_UnActiveImages = new List<GameObject>();

    // 挂载LineImage的Text
    List<GameObject> m_Images = new List<GameObject>();

    /// <summary>
    /// Pool of free line texts, seeded with m_ChText in Awake.
    /// </summary>
    List<UnityEngine.UI.Text> m_UnActiveTexts = new List<UnityEngine.UI.Text>();

    List<UnityEngine.UI.Text> m_Texts = new List<UnityEngine.UI.Text>();

    // 保存掉落掉的Link 以重用
    List<GameObject> m_UnactiveLinks = new List<GameObject>();

    List<GameObject> m_Links = new List<GameObject>();
   
    public float HorizontalInterval { 
        get { return m_HorizontalInterval; } 
        set { m_HorizontalInterval = value; }
    }

    public List<GameObject> Links {
        get { return m_Links; }
    }

    /// <summary>
    /// Moves the measuring text out of the visible layout and makes it the first pooled line text.
    /// </summary>
    void Awake()
    {
        m_ChText.transform.SetParent(m_UnActiveRoot);
        m_UnActiveTexts.Add(m_ChText);
    }

    /// <summary>
    /// Must be called before TextColor is set, because TextColor only recolours the line texts this
    /// call creates.
    /// </summary>
    public void RefreshUI(string chatContent, float lineWidth, bool isMiniVoice = false)
    {
        // Parsing runs before any line text is assigned, because measuring overwrites
        // m_ChText.text and m_ChText may itself be one of the shown lines.
        ParseText(chatContent, lineWidth);

        // Returns every image, text and link of the previous layout to its pool so the new layout
        // can reuse them.
        for (int i = 0; i < m_Images.Count; i++)
        {
            m_Images[i].transform.SetParent(m_UnActiveRoot);
            m_UnActiveImages.Add(m_Images[i]);
        }
        m_Images.Clear();

        for (int i = 0; i < m_Texts.Count; i++)
        {
            m_Texts[i].transform.SetParent(m_UnActiveRoot);
            m_UnActiveTexts.Add(m_Texts[i]);
        }
        m_Texts.Clear();

        for (int i = 0; i < m_Links.Count; i++)
        {
            m_Links[i].transform.SetParent(m_UnActiveRoot);
            m_UnactiveLinks.Add(m_Links[i]);
        }
        m_Links.Clear();
        
        List<string> lineEmotions = new List<string>();
        List<ChatLinkData> chatLinks = new List<ChatLinkData>();
        Vector2 chSizeDelta = m_ChText.GetComponent<RectTransform>().sizeDelta;
        // Set before the loop so that line texts cloned from m_ChText get the same width.
        m_ChText.GetComponent<RectTransform>().sizeDelta = new Vector2(lineWidth, chSizeDelta.y);
        float curY = 0;
        // 每行
        for( int i = 0; i <= curLineNo; i++ )
        {
            // A line is as tall as its tallest emotion but never shorter than the default; e.g.
            // emotions 20 and 32 high on a 24 line make it 32.
            float curLineHeight = m_LineDefaultHeight;
            if (emotions.ContainsKey(i))
            {
                lineEmotions = emotions[i];
                for (int j = 0; j < lineEmotions.Count; j++)
                {
                    string[] e = lineEmotions[j].Split('|');
                    float height = LineImageControl.GetEmotionSize(int.Parse(e[0])).y;
                    if (height > curLineHeight)
                    {
                        curLineHeight = height;
                    }
                }
            }
            else
            {
                lineEmotions = null;
            }

            if (links.ContainsKey(i))
            {
                chatLinks = links[i];
            }
            else
            {
                chatLinks = null;
            }

            // 有表情
            if (lineEmotions != null)
            {
                for (int j = 0; j < lineEmotions.Count; j++)
                {
                    string[] e = lineEmotions[j].Split('|');
                    float posX = float.Parse(e[1]);
                    int emotionId = int.Parse(e[0]);
                    // mini 表情不在这里制作
                    if (LineImageControl.GetEmotionType(emotionId) == EEmotionType.None)
                    {
                        continue;
                    }

                    GameObject gb = null;
                    // Takes from the front of the pool and instantiates the prefab only when the
                    // pool is empty; the same pattern is used for links and texts below.
                    if (m_UnActiveImages.Count > 0)
                    {
                        gb = m_UnActiveImages[0];
                        m_UnActiveImages.RemoveAt(0);
                    }
                    else
                    {
                        gb = Object.Instantiate(m_LineImagePrefab.gameObject);
                    }

                    m_Images.Add(gb);
                    gb.transform.SetParent(transform);
                    gb.transform.localScale = Vector3.one;
                    gb.transform.localPosition = Vector3.zero;
                    RectTransform imgRect = gb.GetComponent<RectTransform>();
                    LineImageControl imgCtl = gb.GetComponent<LineImageControl>();
                    imgCtl.EmotionId = emotionId;

                    // Centres the image vertically in its line; e.g. an image 32 high in a 32 line
                    // at curY 22 gives y = 0 - 22, and an image 20 high in the same line gives 6 -
                    // 22.
                    imgRect.anchoredPosition = new Vector2(posX, (imgRect.sizeDelta.y - curLineHeight) / 2 - curY);

                }
            }

            // 有超链接
            if (chatLinks != null)
            {
                for (int j = 0; j < chatLinks.Count; j++)
                {
                    string[] e = chatLinks[j].ShowText.Split('|');
                    float posX = float.Parse(e[1]);
                    GameObject linkObj = null;
                    if (m_UnactiveLinks.Count > 0)
                    {
                        linkObj = m_UnactiveLinks[0];
                        m_UnactiveLinks.RemoveAt(0);
                    }
                    else
                    {
                        linkObj = Object.Instantiate(m_LinkPrefab.gameObject);
                    }
                    m_Links.Add(linkObj);
                    linkObj.transform.SetParent(transform);
                    linkObj.transform.localScale = Vector3.one;
                    linkObj.transform.localPosition = Vector3.zero;
                    ChatLinkUI link = linkObj.GetComponent<ChatLinkUI>();
                    link.RefreshData(chatLinks[j]);
                    RectTransform linkRect = linkObj.GetComponent<RectTransform>();
                    linkRect.sizeDelta = new Vector2(link.PreferredWidth(), m_LineDefaultHeight);
                    // Pushes the link to the bottom of a taller line, in the same way as the line
                    // text below.
                    linkRect.anchoredPosition = new Vector2(posX, m_LineDefaultHeight - curLineHeight - curY);
                }
            }

            // Lines that hold only a link segment, or whose text was never added, get no text
            // object, but their height still counts.
            if (i < lineContent.Count)
            {
                UnityEngine.UI.Text txt;
                if (m_UnActiveTexts.Count > 0)
                {
                    txt = m_UnActiveTexts[0];
                    m_UnActiveTexts.RemoveAt(0);
                }
                else
                {
                    txt = Object.Instantiate(m_ChText);
                }
                m_Texts.Add(txt);
                txt.text = lineContent[i];
                txt.transform.SetParent(transform);
                txt.transform.localScale = Vector3.one;
                txt.transform.localPosition = Vector3.zero;
                RectTransform rect = txt.GetComponent<RectTransform>();
                // Bottom-aligns the text in a taller line; e.g. default 24 and line height 32 give
                // y = -8 - curY.
                rect.anchoredPosition = new Vector2(0, m_LineDefaultHeight - curLineHeight - curY);
            }
            
            // e.g. two plain lines with the -2 interval: curY goes 0, 22, 44.
            curY = curY + curLineHeight + m_HorizontalInterval;

        }

        // GameObject
        RectTransform thisrect = gameObject.GetComponent<RectTransform>();
        // Removes the interval added after the last line; two plain lines give 44 + 2 = 46. The
        // width is the one ParseText worked out.
        thisrect.sizeDelta = new Vector2(m_CurWidth, curY - m_HorizontalInterval);

    }

    //《====================================属性扩展===================================》
    public Color TextColor
    {
        // Only affects the line texts that exist now; the next RefreshUI may take texts from the
        // pool that still have an older colour.
        set
        {
            for( int i = 0; i < m_Texts.Count; i++ )
            {
                m_Texts[i].color = value;
            }
        }
    }

    public float PreferedWidth
    {
        get { return gameObject.GetComponent<RectTransform>().sizeDelta.x; }
    }

    public float PreferedHeight
    {
        get { return gameObject.GetComponent<RectTransform>().sizeDelta.y; }
    }

    //《========================================解析文本============================================》
    List<string> lineContent = null;    // 每行的文本
    // 表情甜腻结构 li : { "xx|aa|li", "xx|cc|li" } li为表情出现的第几行，aa为左上角位置， cc为中心位置
    Dictionary<int, List<string>> emotions = null;
    /// <summary>
    /// Link segments per line; each ShowText is set to "segment|posX|lineNo", which RefreshUI
    /// splits on '|'.
    /// </summary>
    Dictionary<int, List<ChatLinkData>> links = null;

    int curLineNo = 0;  // 当前处理的行数
    float curLineUsedWidth = 0; // 当前行已用掉的宽度
    string oneLineTxt = string.Empty;

    void ParseText(string chatContent, float lineWidth)
    {
        lineContent = new List<string>();
        emotions = new Dictionary<int, List<string>>();
        links = new Dictionary<int, List<ChatLinkData>>();
        curLineNo = 0;
        curLineUsedWidth = 0;
        oneLineTxt = string.Empty;
        // 每轮处理一个字符，可以是表情
        for (int index = 0; index < chatContent.Length; )
        {
            char curCh = chatContent[index];
            if (curCh == '#')
            {
                int next = chatContent.IndexOf('#', index + 1);
                int eleId;
                // Only a closing '#' with a whole number between the two marks counts as an
                // emotion; "#ab#" or a lone '#' is shown as text.
                if (next != -1 && int.TryParse(chatContent.Substring(index + 1, next - index - 1), out eleId))
                {
                    Vector2 size = LineImageControl.GetEmotionSize(eleId);
                    float width = size.x;
                    // Rounds the emotion width up to whole spaces; e.g. width 24 with 5-wide
                    // spaces gives 4 + 1 = 5 spaces, 25 wide.
                    int spaceNum = (int)(width / GetOneSpaceWidth()) + 1;
                    
                    // 大于允许的最大宽度
                    float posX;
                    // An emotion is never split; if it does not fit, the current line is closed
                    // and the emotion starts the next one.
                    if (curLineUsedWidth + width > lineWidth)
                    {
                        lineContent.Add(oneLineTxt);
                        oneLineTxt = AddSpaceStr(spaceNum);
                        curLineUsedWidth = spaceNum * GetOneSpaceWidth();
                        // posX is the centre of the reserved spaces, 12.5 in the 5-space example,
                        // offset by the width already used when the emotion stays on the same
                        // line.
                        posX = spaceNum * GetOneSpaceWidth() / 2;
                        curLineNo++;
                    }
                    else
                    {
                        oneLineTxt = oneLineTxt + AddSpaceStr(spaceNum);
                        posX = curLineUsedWidth + (spaceNum * GetOneSpaceWidth() / 2);
                        curLineUsedWidth = curLineUsedWidth + spaceNum * GetOneSpaceWidth();
                    }
                    string emotion = eleId + "|" + posX + "|" + curLineNo;
                    AddToDic(curLineNo, emotion, emotions);
                    index = next + 1;
                }
                else
                {
                    ParsePlainText(curCh, lineWidth);
                    ++index;
                }
            }
            else if (curCh == '{')
            {
                // Without a closing '}' the '{' is shown as text, and the rest of the message is
                // parsed normally.
                int next = chatContent.IndexOf('}', index + 1);
                if (next != -1)
                {
                    string linkstr = chatContent.Substring(index + 1, next - index - 1);
                    ChatLinkData curlink = ChatLinkData.Parse(linkstr);
                    if (curlink != null)
                    {
                        linkstr = curlink.Text;
                        string str = string.Empty;
                        float width = 0;
                        // Leaves 5 units of padding before the link, and 5 more after it at the
                        // end.
                        curLineUsedWidth = curLineUsedWidth + 5;
                        float posX = curLineUsedWidth;
                        for (int j = 0; j < linkstr.Length; j++)
                        {
                            float linkTempWidth = GetStrWidth(linkstr[j].ToString());
                            // A link is broken per character. The segment built so far is stored
                            // as a cloned ChatLinkData on the current line, and the next segment
                            // starts at x 0 on a new line.
                            if (curLineUsedWidth + linkTempWidth > lineWidth)
                            {
                                string txtpos = str + "|" + posX + "|" + curLineNo;
                                ChatLinkData link = curlink.CloneData();
                                link.ShowText = txtpos;
                                AddChatLinkDataToDic(curLineNo, link, links);
                                str = linkstr[j].ToString();
                                posX = 0;
                                curLineNo++;
                                lineContent.Add(oneLineTxt);
                                oneLineTxt = string.Empty;
                                curLineUsedWidth = linkTempWidth;
                                width = linkTempWidth;
                            }
                            else
                            {
                                str = str + linkstr[j].ToString();
                                curLineUsedWidth = curLineUsedWidth + linkTempWidth;
                                width = width + linkTempWidth;
                            }
                        }
                        string txt = str + "|" + posX + "|" + curLineNo;
                        curlink.ShowText = txt;
                        AddChatLinkDataToDic(curLineNo, curlink, links);
                        width = width + 5;
                        curLineUsedWidth = curLineUsedWidth + 5;
                        // Reserves spaces in the line text only for the width of the last segment
                        // plus its padding, because width is reset when the link wraps.
                        int spaceNum = (int)(width / GetOneSpaceWidth()) + 1;
                        oneLineTxt = oneLineTxt + AddSpaceStr(spaceNum);
                        index = next + 1;
                    }
                    else
                    {
                        ParsePlainText(curCh, lineWidth);
                        ++index;
                    }
                }
                else
                {
                    ParsePlainText(curCh, lineWidth);
                    ++index;
                }
            }
            else
            {
                ParsePlainText(curCh, lineWidth);
                ++index;
            }
        }
        // The last line is added only if it has text; RefreshUI still lays out the line number and
        // can leave it without a text object.
        if (oneLineTxt != string.Empty)
            lineContent.Add(oneLineTxt);

        // A message that wrapped takes the full line width; a single line takes only the width it
        // used.
        if( curLineNo > 0 ) 
           m_CurWidth = lineWidth;
        else 
           m_CurWidth = curLineUsedWidth;
    }

    /// <summary>
    /// Characters that measure 0 wide are dropped. A character that does not fit opens a new line
    /// and starts it.
    /// </summary>
    void ParsePlainText(char curCh, float lineWidth)
    {
        float chWidth = GetStrWidth(curCh.ToString());
        if (chWidth == 0)
        {
            
        }
        // 大于允许的最大宽度
        else if (chWidth + curLineUsedWidth > lineWidth)
        {
            lineContent.Add(oneLineTxt);
            oneLineTxt = curCh.ToString();
            curLineUsedWidth = chWidth;
            curLineNo++;
        }
        else
        {
            oneLineTxt = oneLineTxt + curCh;
            curLineUsedWidth = curLineUsedWidth + chWidth;
        }
    }

    /// <summary>
    /// Groups entries by line number and creates the list on a line's first entry;
    /// AddChatLinkDataToDic does the same for links.
    /// </summary>
    void AddToDic(int lineNo, string str, Dictionary<int, List<string>> dic)
    {
        List<string> tempLists;
        if (dic.TryGetValue(lineNo, out tempLists))
        {
            tempLists.Add(str);
        }
        else
        {
            tempLists =new List<string>();
            tempLists.Add(str);
            dic.Add(lineNo, tempLists);
        }

    }

    void AddChatLinkDataToDic(int lineNo, ChatLinkData data, Dictionary<int, List<ChatLinkData>> dic)
    {
        List<ChatLinkData> tempLists;
        if (dic.TryGetValue(lineNo, out tempLists))
        {
            tempLists.Add(data);
        }
        else
        {
            tempLists = new List<ChatLinkData>();
            tempLists.Add(data);
            dic.Add(lineNo, tempLists);
        }

    }
    //《=======================================辅助========================================》

    string AddSpaceStr(int n)
    {
        string spaceStr = string.Empty;
        for( int i = 0;  i < n;  i++ )
        {
            spaceStr = spaceStr + " ";
        }
        return spaceStr;
    }

    /// <summary>
    /// Measures a space as the difference between the same two characters with and without a space
    /// between them.
    /// </summary>
    float GetOneSpaceWidth()
    {
        string str1 = "中国";
        string str2 = "中 国";
        return GetStrWidth(str2) - GetStrWidth(str1);
    }

    float GetStrWidth(string str)
    {
        float width = 0;
        // A lone space is measured through that difference instead of directly. The two measured
        // strings are never a single space, so this does not loop.
        if (str == " ")
        {
            width = GetOneSpaceWidth();
        }
        else
        {
            // Measuring changes the text m_ChText shows, which is why layout in RefreshUI assigns
            // line texts only after parsing.
            m_ChText.text = str;
            try
            {
                width = m_ChText.preferredWidth;
            }catch(System.ArgumentException)
            {
                Debug.Log("Error!!!ChatItemControl.GetStrWidth:无法解析的字符串");
                width = 0;
            }
            
        }
        return width;
    }

}

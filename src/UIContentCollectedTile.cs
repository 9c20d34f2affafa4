/*
 * One row of the collected-tile list, showing a level's icon color, number and count. Its Text and
 * Image parts are found by the child names Level, Icon and Count on first use and then cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIContentCollectedTile : MonoBehaviour
{
    int m_level;
    int m_count;
    Text m_levelText;
    Image m_iconImage;
    Text m_countText;

    public int level { 
        get { return m_level; } 
        set {
            m_level = value;
            // The icon color is colors[level] with no clamping, so level 3 reads colors[3], the
            // same entry a level-3 tile uses.
            color = Singleton<GameManager>.Instance.tileEmitter.colors[m_level];
            levelText.text = level.ToString();
        } 
    }

    public int count { 
        get { return m_count; } 
        set {
            m_count = value;
            countText.text = m_count.ToString();
        } 
    }

    Color color
    { 
        get { return iconImage.color; } 
        set { iconImage.color = value; } 
    }

    Text levelText {
        get
        {
            if (m_levelText == null)
                return m_levelText = transform.Find("Level").GetComponent<Text>();
            else
                return m_levelText;
        }
    }

    Image iconImage
    {
        get
        {
            if (m_iconImage == null)
                return m_iconImage = transform.Find("Icon").GetComponent<Image>();
            else
                return m_iconImage;
        }
    }

    Text countText
    {
        get
        {
            if (m_countText == null)
                return m_countText = transform.Find("Count").GetComponent<Text>();
            else
                return m_countText;
        }
    }
}

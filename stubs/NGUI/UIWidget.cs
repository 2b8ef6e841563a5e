// Stand-in for NGUI's widgets (UIWidget, UISprite, UISlicedSprite, UIFilledSprite, UILabel, UITexture, UIAtlas, UIFont): values held for the game, sized for layout; nothing is drawn.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    // Size in units of the widget's local scale, as UITable lays widgets out.
    public virtual Vector2 relativeSize
    {
        get { return Vector2.one; }
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UILabel : UIWidget
{
    public UIFont font;
    public string text = "";
    public int lineWidth = 0;

    // One line is one unit high; a character is the font's charWidth wide (colour markup excluded).
    public override Vector2 relativeSize
    {
        get
        {
            string[] lines = UIFont.StripMarkup(text ?? "").Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Mathf.Max(longest, line.Length);
            }
            float cw = (font != null) ? font.charWidth : UIFont.defaultCharWidth;
            return new Vector2(longest * cw, lines.Length);
        }
    }
}

// An atlas of sprites; the game only passes it around and hands it to sprites.
public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
    public const float defaultCharWidth = 0.5f;
    static readonly Regex markup = new Regex(@"\[[0-9a-fA-F]{6}\]|\[-\]");

    // Width of one character in units of the font size (a fixed-width font).
    public float charWidth = defaultCharWidth;

    public static string StripMarkup(string text)
    {
        return markup.Replace(text, "");
    }

    // Breaks text into lines no wider than maxWidth (in units of the font size) at spaces. A
    // maxLineCount above 0 keeps at most that many lines; with encoding, colour markup takes no width.
    public string WrapText(string text, float maxWidth, int maxLineCount, bool encoding)
    {
        int maxChars = Mathf.FloorToInt(maxWidth / charWidth);
        if (maxChars < 1 || text == null)
        {
            return text;
        }
        List<string> lines = new List<string>();
        foreach (string paragraph in text.Split('\n'))
        {
            StringBuilder line = new StringBuilder();
            int width = 0;
            foreach (string word in paragraph.Split(' '))
            {
                int w = encoding ? StripMarkup(word).Length : word.Length;
                if (line.Length > 0 && width + 1 + w > maxChars)
                {
                    lines.Add(line.ToString());
                    line.Length = 0;
                    width = 0;
                }
                if (line.Length > 0)
                {
                    line.Append(' ');
                    width++;
                }
                line.Append(word);
                width += w;
            }
            lines.Add(line.ToString());
        }
        if (maxLineCount > 0 && lines.Count > maxLineCount)
        {
            lines.RemoveRange(maxLineCount, lines.Count - maxLineCount);
        }
        return string.Join("\n", lines);
    }
}

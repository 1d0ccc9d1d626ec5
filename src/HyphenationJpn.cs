/*
 * Wraps a string for the Text on the same object by estimating each character's width from the
 * font size and inserting a line break when the next character would pass the Text's width, except
 * before characters that may not start a line.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 同じオブジェクトのTextに、禁則処理（行頭に閉じ括弧・句読点などを置かない）をして改行した文字列を表示する
/// </summary>
public class HyphenationJpn : MonoBehaviour
{
    // 行頭禁則文字（行頭に来る場合は前の行の末尾にぶら下げる）
    private const string NOT_LINE_START = "。、，．・：；？！ー―…‥」』）】］｝〕〉》ぁぃぅぇぉっゃゅょゎァィゥェォッャュョヮヵヶ,.:;?!)]}";

    public void GetText(string text)
    {
        Text uiText = GetComponent<Text>();
        float maxWidth = uiText.rectTransform.sizeDelta.x;
        float fontSize = uiText.fontSize;

        // 幅が決まっていない場合はそのまま表示
        if (maxWidth <= 0 || fontSize <= 0)
        {
            uiText.text = text;
            return;
        }

        // 1文字の幅は全角がフォントサイズ、半角がその半分とみなす
        StringBuilder result = new StringBuilder();
        float lineWidth = 0;
        foreach (char c in text)
        {
            if (c == '\n')
            {
                // An existing newline resets the running width; a carriage return is copied but
                // adds no width.
                lineWidth = 0;
            }
            else if (c != '\r')
            {
                // ASCII and halfwidth katakana (U+FF61 to U+FF9F) count as half width: with
                // fontSize 20, 'A' adds 10 and 'あ' adds 20.
                float charWidth = (c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F)) ? fontSize / 2 : fontSize;
                // Breaks only when the line already has width, so one character wider than
                // maxWidth still gets placed. With maxWidth 100 and fontSize 20, five fullwidth
                // characters fill 100: a sixth 'あ' starts a new line, but '。' stays on the line,
                // making it 120.
                if (lineWidth > 0 && lineWidth + charWidth > maxWidth && NOT_LINE_START.IndexOf(c) < 0)
                {
                    result.Append('\n');
                    lineWidth = 0;
                }
                lineWidth += charWidth;
            }
            result.Append(c);
        }
        uiText.text = result.ToString();
    }
}

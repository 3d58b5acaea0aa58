/*
 * Inserts line breaks into label text so that each line fits the label width and follows Japanese
 * line-breaking rules. TextAdjust prepares NGUI's shared text settings from the label and splits
 * the text on newlines. It sends each line to CheckTextLine, which adds up measured character
 * widths and inserts a break when the line nears the edge. At a break, HyphenationBack first moves
 * a trailing opening bracket to the next line. If that does not apply, HyphenationFront pulls
 * closing punctuation onto the current line and widens the label to make room.
 */
using System.Collections.Generic;
using UnityEngine;
public class AppModuleTextAdjustHelper : aeMonoBehaviourBase
{
    /// <summary>
    /// Characters that must not begin a line. HyphenationFront looks them up just after a break
    /// point and keeps them on the current line.
    /// </summary>
    private char[] m_hyphenation_front = @"､｡,)]｝、。）〕〉》」』】〙〗〟’”｠»ｧｨｩｪｫｬｭｮｯァィゥェォッャュョヮヵヶっぁぃぅぇぉっゃゅょゎ‐゠–〜ー?!！？‼⁇⁈⁉・:;。.ﾟﾞ".ToCharArray();
    /// <summary>
    /// Characters that must not end a line. HyphenationBack looks them up at a break point and
    /// pushes them to the next line.
    /// </summary>
    private char[] m_hyphenation_back = @"([｛〔〈《「『【〘〖〝‘“｟«（[{｢".ToCharArray();

	[SerializeField]
	private int HYPHENATION_FRONT_COUNT = 1;
	[SerializeField]
	private int HYPHENATION_BACK_COUNT = 1;

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public virtual string TextAdjust(aeNGUILabelExtend label, string orgText)
    {
        if(label==null || string.IsNullOrEmpty(orgText))
            return null;

        // The width is read before MakePixelPerfect, so any resize it makes does not change the
        // wrap width. UpdateNGUIText loads the label's settings into NGUIText, which
        // CalculatePrintedSize measures with.
        float width = label.width;
		
        label.MakePixelPerfect();
        label.UpdateNGUIText();

        // CRLF is normalised first so that each original line is wrapped on its own and the
        // running width restarts at each original newline.
        string[] splitText = orgText.Replace("\r\n","\n").Split('\n');
        string resultText = string.Empty;

        for (int i = 0; i < splitText.Length; i++)
        {
            splitText[i] = CheckTextLine(label,width,splitText[i]);

            // Splitで切られた改行分を再付加
            if(i < splitText.Length - 1)
				splitText[i] = splitText[i] + "\n";
            resultText += splitText[i];
        }

        return resultText;
    }

    protected virtual string CheckTextLine(aeNGUILabelExtend label,float area_width,string text)
    {
        // 改行まで計算が終わった後に元の改行位置で改行される際のため
        string result = string.Empty; 

        if(label == null || string.IsNullOrEmpty(text))
            return result;

        float totalWidth = 0;

        for (int i = 0; i < text.Length; i++)
        {
			result += text[i];

            // Control characters are copied but not measured.
            if(text[i] < ' ')
                continue;

            // A markup symbol that NGUIText parses is copied whole and adds no width.
            if(CheckTextEncoding(text,ref result,ref i))
                continue;

            float val = NGUIText.CalculatePrintedSize(text[i].ToString()).x;
            totalWidth += val;

			// フォントサイズと差分1を加算してる理由は尾繰り補正にフォントサイズが使われている為と
			// 文字が枠線に干渉していた為
            if(totalWidth >= area_width - (NGUIText.fontSize + 1))
            {
                totalWidth = 0;

                if( HyphenationBack(text,ref result,ref i) == false)
                {
                    HyphenationFront(label,area_width,text,ref result,ref i);

					// 尾繰りで最後に改行がはいった場合を除外するため
					if(i < text.Length - 1)
                    	result += '\n';
                }
            }
        }

        return result;
    }

    private bool CheckTextEncoding(string org_text,ref string new_text,ref int index)
    {
        int pre_idx = 0;
        pre_idx = index;
        if (NGUIText.encoding && NGUIText.ParseSymbol(org_text, ref index))
        {
            for (int j = pre_idx + 1; j < index; j++)
            {
				// The first character of the symbol was already appended by the caller, so copying
				// starts at the next one. The index is stepped back one so the loop's increment
				// lands just after the symbol.
				new_text += org_text[j];
            }
            index = index - 1;
            return true;
        }
        return false;
    }

    private bool HyphenationBack(string org_text,ref string new_text,ref int index)
    {
        for (int j = HYPHENATION_BACK_COUNT; j > 0; j--)
        {
            if( 0 <= index - j && IsExistsHyphenationBack(org_text[index - (j - 1)]) != false)
            {
                // With a count of 1 this removes the bracket just appended and breaks before it.
                // Stepping the index back makes the loop append the bracket again as the first
                // character of the new line.
                new_text = new_text.Remove(new_text.Length - j, j);
                new_text += '\n';
                index = index - j;
                return true;
            }
        }
        return false;
    }

    private bool IsExistsHyphenationBack(char chr)
    {
        for (int j = 0; j < m_hyphenation_back.Length; j++)
        {
            if (m_hyphenation_back[j] == chr)
            {
                return true;
            }
        }
        return false;
    }

    private bool HyphenationFront(aeNGUILabelExtend label, float area_width, string org_text,ref string new_text,ref int index)
    {
        for (int j = HYPHENATION_FRONT_COUNT; j > 0; j--)
		{
			if(index < org_text.Length - j)
			{
            	if( IsExistsHyphenationFront(org_text[index + j]) != false)
				{
            		string chrString = string.Empty;
            		for (int k = 1; k <= j; k++)
            		{
            		    chrString += org_text[index + k];
            		}

            		// The label grows to the wrap width plus the pulled characters' printed width
            		// plus 1, but never shrinks. Later lines still wrap against the width read in
            		// TextAdjust.
            		int zurashi_width = (int)(area_width + NGUIText.CalculatePrintedSize(chrString).x) + 1 ;
            		label.width = (label.width >= zurashi_width) ? label.width : zurashi_width;
            		index = index + j;
            		new_text = new_text + chrString;
            		return true;
            	}
			}
        }
        return false;
    }

    private bool IsExistsHyphenationFront(char chr)
    {
        for (int j = 0; j < m_hyphenation_front.Length; j++)
        {
            if (m_hyphenation_front[j] == chr)
            {
                return true;
            }
        }
        return false;
    }
}

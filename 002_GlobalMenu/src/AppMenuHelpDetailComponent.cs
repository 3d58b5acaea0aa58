/*
 * Shows one help entry: a title and a scrollable text in which inline markers of the form
 * [@atlas:sprite] are replaced by small sprite icons. Initialize copies the sTextInfo it receives,
 * or a fixed error text when none is given. InitializeItemList then deletes the previous icons,
 * and InitText strips the markers while recording where each icon belongs. CreatePicture spawns
 * the icons, and finally the message collider and scroll panel are reset. Back navigation asks
 * AppMenuHelpComponent for the Top menu and hands it the entry's parentID.
 */
using System;
using UnityEngine;

// 詳細メニュー
public class AppMenuHelpDetailComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	#region enum

	public enum eButtonID
	{
		Takeover,
	}

	private enum eStatusID
	{
		Invalid,
		Standby,
		ActionBase,		///< アクション取得.
		WaitRequest,
		MenuEnd,
	};

	#endregion

	#region Struct

	public struct sTextInfo
	{
		public string title;
		public string text;
		public int fontSize;
		/// <summary>
		/// Help id of the entry's parent. OnBackMenu passes it back so the list reopens at that
		/// level.
		/// </summary>
		public int parentID;

		public void Set(sTextInfo info)
		{
			title = info.title;
			text = info.text;
			fontSize = info.fontSize;
			parentID = info.parentID;
		}
	}

	public struct sPictureLanguageData
	{
		public Vector3 position;
		public string atlas_path;
		public string sprite_name;
	}

	#endregion

	#region variable

	public const string REQUEST_NAME = "AppMenuHelpDetailComponent";

	//オブジェクト
	[SerializeField] private aeNGUILabelExtend TITLE_OBJ = null;	///< アイテム名.
	[SerializeField] private GameObject MESSAGE_AREA = null;
	[SerializeField] private aeNGUILabelExtend MESSAGE = null;	///< 説明.

	private sTextInfo m_setting_info;
    /// <summary>
    /// Built by InitText with one entry per marker, in text order. CreatePicture makes one sprite
    /// per entry.
    /// </summary>
    private aeList<sPictureLanguageData> m_picture_data_list;
    private GameObject[] m_picture_obj;

	#endregion

	#region main

	void Awake()
	{
	}

	public override void Initialize( object data = null, cCallbackInfo callback = null )
	{
		if (data != null)
		{
			m_setting_info.Set((sTextInfo)data);
		}
		else
		{
			m_setting_info.title = "エラーメニュー";
			m_setting_info.text = "データが設定されていません。\n";
			m_setting_info.fontSize = 64;
		}

		InitializeTitleLabel();
		InitializeItemList();
	}

	public override void OnBackMenu()
	{
		AppMenuHelpComponent.RequestChangeMenu(AppMenuHelpComponent.eMenuID.Top, REQUEST_NAME, m_setting_info.parentID);
	}

	private void InitializeTitleLabel()
	{
		if (TITLE_OBJ == null)
		{
			return;
		}
		TITLE_OBJ.text = m_setting_info.title;
	}

	private void InitializeItemList()
	{
        DeletePicture();

        InitText(m_setting_info.text);
        CreatePicture();

        BoxCollider boxCol;

		boxCol = aeGameObject.GetComponent<BoxCollider>(MESSAGE.gameObject);
		// The box is centred half the label's width to the right and half its height downward, so
		// it covers the resized text measured from the label's origin.
		boxCol.center = new Vector3(MESSAGE.localSize.x/2.0f, -MESSAGE.localSize.y/2.0f, 0);
		boxCol.size = new Vector3(MESSAGE.localSize.x, MESSAGE.localSize.y, 1);

		InitializePanelArea();
    }

    private void InitText(string data)
    {
        MESSAGE.text = string.Empty;

        if(m_picture_data_list != null)
        {
            m_picture_data_list.Clear();
            m_picture_data_list = null;
        }
        m_picture_data_list = new aeList<sPictureLanguageData>(32);

        //Clone
        GameObject clone;
        aeNGUILabelExtend labelClone;

        // A throwaway copy of MESSAGE, set to shrink its content, measures only the last wrapped
        // line without touching the real label. It is deleted after the loop.
        clone = aeGameObject.Copy<GameObject>(this.MESSAGE.gameObject);
        labelClone = aeGameObject.GetComponent<aeNGUILabelExtend>(clone);
        labelClone.overflowMethod = UILabel.Overflow.ShrinkContent;

        //画像データ取得
        while (true)
        {
            string[] buffer;

            // Splitting into at most two parts takes the text before the first marker; when no
            // marker remains, the split has one part and the loop ends. Example: 'Tap
            // [@UI/Icons:star] now' gives 'Tap ' and 'UI/Icons:star] now'. That rest is split into
            // atlas 'UI/Icons', sprite 'star' and ' now'.
            buffer = data.Split(new string[] { "[@" }, 2, StringSplitOptions.None);
            this.MESSAGE.text += buffer[0];

            if (buffer.Length <= 1)
            {
                break;
            }

            string wrapped;
            Vector2 pos;

            // If wrapping fails, the unwrapped text is used, so the last line is whatever follows
            // its last explicit newline.
            if (!MESSAGE.Wrap(this.MESSAGE.text, out wrapped))
            {
                wrapped = this.MESSAGE.text;
            }

            // 最終行(折り返しありの場合)
            string[] wrappedLines;
            wrappedLines = wrapped.Split(new char[] { '\n' });

            this.MESSAGE.text = wrapped;
            labelClone.text = wrappedLines[wrappedLines.Length - 1];
            labelClone.SetDimensions();

            // x is the width of the last line, so the icon starts where that line ends. y is the
            // label height minus one font size, which is the top of the last line measured down
            // from the label's top.
            pos.x = labelClone.localSize.x;
            pos.y = MESSAGE.localSize.y - this.MESSAGE.fontSize;

            sPictureLanguageData data_set = new sPictureLanguageData();

            buffer = buffer[1].Split(new char[] { ':' }, 2, StringSplitOptions.None);
            data_set.atlas_path = buffer[0];

            buffer = buffer[1].Split(new char[] { ']' }, 2, StringSplitOptions.None);
            data_set.sprite_name = buffer[0];

            // Label-local offsets are added to the label's own local position, with y subtracted
            // because lines run downward.
            data_set.position = new Vector3(aeGameObject.GetLocalPosition(this.MESSAGE.GetTransform()).x + pos.x, aeGameObject.GetLocalPosition(this.MESSAGE.GetTransform()).y - pos.y, 0);
            m_picture_data_list.Add(data_set);

            data = buffer[1];
            // The full-width space reserves room in the text where the icon is drawn, before the
            // next pass appends the remaining text.
            this.MESSAGE.text += "　";
        }

        // クローン削除
        if (clone != null)
        {
            aeGameObject.Delete(clone);
            clone = null;
            labelClone = null;
        }
        for (int i = 0; i < m_picture_data_list.GetCount(); i++)
        {
            aeDebug.Log(m_picture_data_list[i].atlas_path + "\n" + m_picture_data_list[i].sprite_name + "\n"+ m_picture_data_list[i].position);
        }
    }

    private void CreatePicture()
    {
        //画像描画
        if (m_picture_obj == null && m_picture_data_list != null && m_picture_data_list.GetCount() > 0)
        {
            m_picture_obj = new GameObject[m_picture_data_list.GetCount()];
            for (int i = 0; i < m_picture_data_list.GetCount(); i++)
            {
                m_picture_obj[i] = new GameObject();
                aeNGUISpriteExtend compornent = m_picture_obj[i].AddComponent<aeNGUISpriteExtend>();
                // A top-left pivot matches the positions computed in InitText. Each icon is a
                // square the size of the message font, drawn at the message's depth, so it lines
                // up with the text.
                compornent.pivot = UIWidget.Pivot.TopLeft;
                aeGameObject.AddChild(this.MESSAGE_AREA, m_picture_obj[i]);

                aeGameObject.SetLocalPosition(m_picture_obj[i], m_picture_data_list[i].position);

                aeGameObject.SetLocalScale(m_picture_obj[i], Vector3.one);
                compornent.atlas = aeResource.Load<UIAtlas>(m_picture_data_list[i].atlas_path);
                compornent.spriteName = m_picture_data_list[i].sprite_name;
                compornent.width = this.MESSAGE.fontSize;
                compornent.height = this.MESSAGE.fontSize;

                compornent.depth = this.MESSAGE.depth;

            }
        }
    }

    private void DeletePicture()
    {
        if (m_picture_obj != null)
        {
            for (int i = 0; i < m_picture_obj.Length; i++)
            {
                aeGameObject.Delete(m_picture_obj[i]);
                m_picture_obj[i] = null;
            }
            m_picture_obj = null;
        }

    }

    private void InitializePanelArea()
    {
        // Scrolls back to the start, hides the bar and stops leftover drag motion so a newly
        // opened entry shows from its top. A SpringPanel still running is retargeted to zero so it
        // does not pull toward an old position.
        MESSAGE_AREA.GetComponent<UIScrollView>().ResetPosition();
        MESSAGE_AREA.GetComponent<UIScrollView>().verticalScrollBar.alpha = 0;
        MESSAGE_AREA.GetComponent<UIScrollView>().currentMomentum = Vector3.zero;

        SpringPanel spring = MESSAGE_AREA.GetComponent<SpringPanel>();
        if (spring != null)
        {
            MESSAGE_AREA.GetComponent<SpringPanel>().target = Vector3.zero;
        }
    }

    #endregion
}

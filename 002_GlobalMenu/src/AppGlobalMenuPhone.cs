/*
 * Positions a phone-style status display. In Awake it moves the object right by half the
 * horizontal screen gap. Show and Hide both deactivate the object, and Update does nothing.
 */
using UnityEngine;

public class AppGlobalMenuPhone : aeMonoBehaviourBase
{
	private const float RENEW_BATTERY_INTERVAL = 60.0f;			//バッテリー情報のリニューア間隔[秒]

    [SerializeField]
    private GameObject BG;
	[SerializeField]
	private aeNGUILabelExtend TIME;

	[SerializeField]
    private aeNGUISpriteExtend BATTERY;
	[SerializeField]
	private aeNGUISpriteExtend[] BATTERY_LEVEL;

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Awake()
    {
        Vector2 gap_size = AppUIHelper.GetScreenGapSizeFromViewSize();
        
        // 端末情報はローディング画面で行っているため、再度実行は不要。

        // ギャップ分のずらし
        if (0 < gap_size.x)
        {
            Vector3 tmp_pos = base.gameObject.transform.localPosition;
            tmp_pos.x += (gap_size.x * 0.5f);
            base.gameObject.transform.localPosition = tmp_pos;
        }
    }
    
	/// <summary>
	/// 解放.
	/// </summary>
	public void Release()
    {

    }
	public override void OnDestroy()
    {
        Release();
        
        base.OnDestroy();
    }

    private void Update()
    {
    }

	/// <summary>
	/// 表示.
	/// </summary>
	public void Show()
    {
		Hide();
    }
    
	/// <summary>
	/// 非表示.
	/// </summary>
	public void Hide()
    {
		SetActive(false);
    }
}

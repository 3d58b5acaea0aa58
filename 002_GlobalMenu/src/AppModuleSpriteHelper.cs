/*
 * Renders integers onto a row of NGUI digit sprites and applies common button and gauge styling.
 * The GameObject overload of SetDigitsSpriteName collects the sprite components and passes the
 * absolute value to the sprite overload, which assigns one character sprite per slot. It then
 * places a separate plus or minus object just left of the highest shown digit.
 * SetActiveButtonStyle chains SetButtonActive and SetButtonColor, so a disabled button is also
 * dimmed. SetGauge scales a sprite's width by value over maximum and hides it at zero.
 */
using System;
using UnityEngine;

/// <summary>
/// ボタンの色
/// </summary>
public class AppModuleSpriteHelper
{
    /// <summary>
    /// ボタンの色フラグ
    /// </summary>
    public enum eButtonColor
    {
        /// <summary>
        /// Full white tint, or the Positive mode colour when the button has an
        /// AppButtonStyleComponent.
        /// </summary>
        ClearColor,
        /// <summary>
        /// Half grey tint (0.5, alpha kept at 1), or the Negative mode colour when the button has
        /// an AppButtonStyleComponent.
        /// </summary>
        HalfColor,
    }

    /// <summary>
    /// Sets the digits sprite.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <param name="objects">Objects.</param>
    /// <param name="prefix">Prefix.</param>
    /// <param name="bZeroFill">If set to <c>true</c> b zero fill.</param>
    /// <param name="bLeftAlign">If set to <c>true</c> b left align.</param>
    /// <param name="plus_obj">Plus object.</param>
    /// <param name="minus_obj">Minus object.</param>
    /// <param name="bClip">If set to <c>true</c> clip.</param>
    /// <param name="bPercent">If set to <c>true</c> b percent.</param>
    /// <param name="percent">Percent.</param>
    public static void SetDigitsSpriteName(int value, GameObject[] objects, string prefix, bool bZeroFill, bool bLeftAlign = false, GameObject plus_obj = null, GameObject minus_obj = null, bool bClip = true, bool bPercent = false, string percent = null)
    {
        if (objects == null)
        {
            return;
        }

        // A slot whose object has no aeNGUISpriteExtend stays null, and the sign search below
        // skips such slots.
        aeNGUISpriteExtend[] sprites = new aeNGUISpriteExtend[objects.Length];

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i] = aeGameObject.GetComponent<aeNGUISpriteExtend>(objects[i]);
        }

        // Digits are always drawn from the absolute value, so the sign is shown only through
        // plus_obj and minus_obj, and zero gets neither.
        SetDigitsSpriteName(Math.Abs(value), sprites, prefix, bZeroFill, bLeftAlign, bClip, bPercent, percent);

        if (plus_obj != null || minus_obj != null)
        {
            bool bPlus = value > 0;
            bool bMinus = value < 0;

            Vector3 position = Vector3.zero;
            if (bPlus || bMinus)
            {
                // The search walks from the highest index down to the first active slot, which is
                // the leftmost shown digit in right-aligned mode. For -42 on four slots without
                // zero fill, slots 0 and 1 hold 2 and 4, and the minus object lands one sprite
                // width left of slot 1.
                for (int i = sprites.Length - 1; i >= 0; i--)
                {
                    if (sprites[i] == null)
                    {
                        continue;
                    }

                    if (aeGameObject.IsActive(sprites[i].gameObject))
                    {
                        position = sprites[i].GetTransform().localPosition;
                        position.x -= sprites[i].width;
                        break;
                    }
                }
            }

            // A sign object is moved only when it is shown and is hidden otherwise, so for 0 both
            // signs are hidden and position stays at zero.
            if (plus_obj != null)
            {
                if (bPlus)
                {
                    plus_obj.transform.localPosition = position;
                }
                aeGameObject.SetActive(plus_obj, bPlus);
            }

            if (minus_obj != null)
            {
                if (bMinus)
                {
                    minus_obj.transform.localPosition = position;
                }
                aeGameObject.SetActive(minus_obj, bMinus);
            }
        }
    }

    /// <summary>
    /// Sets the digits sprite.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <param name="sprites">Sprites.</param>
    /// <param name="prefix">Prefix.</param>
    /// <param name="bZeroFill">If set to <c>true</c> b zero fill.</param>
    /// <param name="bLeftAlign">If set to <c>true</c> b left align.</param>
    /// <param name="bClip">If set to <c>true</c> clip.</param>
    /// <param name="bPercent">If set to <c>true</c> b percent.</param>
    /// <param name="percent">Percent.</param>
    public static void SetDigitsSpriteName(int value, aeNGUISpriteExtend[] sprites, string prefix, bool bZeroFill, bool bLeftAlign = false, bool bClip = true, bool bPercent = false, string percent = null)
    {
        if (sprites == null)
        {
            return;
        }

        // ClipScore receives the slot count so the value can be limited before it is turned into
        // characters.
        if (bClip)
        {
            value = AppModuleScoreHelper.ClipScore(value, sprites.Length);
        }

        string val = value.ToString();

        int sp_idx = 0;
        // In left-aligned mode the last slot is the leftmost position and gets the most
        // significant digit. For 123 on five slots, slots 4, 3 and 2 get 1, 2 and 3, the optional
        // percent goes to slot 1, and slot 0 is hidden.
        if (bLeftAlign)
        {
            int val_len = val.Length;
            // When the number has more characters than there are slots, only the leading
            // characters are drawn.
            if (val_len > sprites.Length)
            {
                val_len = sprites.Length;
            }

            sp_idx = sprites.Length - 1;
            for (int i = 0; i < val_len; i++)
            {
                if (sp_idx < 0)
                {
                    break;
                }

                sprites[sp_idx].spriteName = prefix + val[i];
                aeGameObject.SetActive(sprites[sp_idx].gameObject, true);
                sp_idx--;
            }

            if (bPercent && !string.IsNullOrEmpty(percent))
            {
                if (0 <= sp_idx)
                {
                    // The percent sprite goes just after the last digit and is activated here.
                    sprites[sp_idx].spriteName = percent;
                    aeGameObject.SetActive(sprites[sp_idx].gameObject, true);
                    sp_idx--;
                }
            }

            // Leftover slots are hidden, so bZeroFill has no effect in left-aligned mode.
            for (; 0 <= sp_idx; sp_idx--)
            {
                aeGameObject.SetActive(sprites[sp_idx].gameObject, false);
            }
        }
        else
        {
            // In right-aligned mode slot 0 takes the percent sprite name and the digits start from
            // slot 1.
            if (bPercent && !string.IsNullOrEmpty(percent))
            {
                sprites[0].spriteName = percent;
                sp_idx++;
            }

            // Digits go from least significant upward, so slot 0 (or slot 1 after a percent) is
            // the ones place. Characters beyond the last slot are dropped, which keeps the low
            // digits.
            for (int i = val.Length - 1; i >= 0; i--)
            {
                if (sp_idx < sprites.Length)
                {
                    sprites[sp_idx].spriteName = prefix + val[i];
                    aeGameObject.SetActive(sprites[sp_idx].gameObject, true);
                    sp_idx++;
                }
            }

            // Unused high slots get the prefix plus 0 and are shown only with bZeroFill. For 42 on
            // four slots with zero fill, the row reads 0042.
            for (; sp_idx < sprites.Length; sp_idx++)
            {
                sprites[sp_idx].spriteName = prefix + "0";
                aeGameObject.SetActive(sprites[sp_idx].gameObject, bZeroFill);
            }
        }

        val = null;
    }

    /// <summary>
    /// ボタンの有効設定
    /// </summary>
    /// <param name="button">ボタン</param>
    /// <param name="active">有効/無効</param>
    /// <returns>成功フラグ</returns>
    public static bool SetButtonActive(GameObject button, bool active)
    {
        if (button == null)
            return false;

        // A style component handles enabling by itself. Without one, the object's collider and
        // aeButtonComponent are toggled directly.
        AppButtonStyleComponent btCom = button.GetComponent<AppButtonStyleComponent>();

        if (btCom != null)
        {
            btCom.SetEnableButton(active);
        }
        else
        {
            // Only the first collider kind found is toggled, checked in the order BoxCollider,
            // BoxCollider2D, CapsuleCollider.
            BoxCollider boxCol = button.GetComponent<BoxCollider>();
            if (boxCol != null)
            {
                boxCol.enabled = active;
            }
            else
            {
                BoxCollider2D boxCol2d = button.GetComponent<BoxCollider2D>();
                if (boxCol2d != null)
                {
                    boxCol2d.enabled = active;
                }
                else
                {
                    CapsuleCollider capCol = button.GetComponent<CapsuleCollider>();
                    if (capCol != null)
                    {
                        capCol.enabled = active;
                    }
                }
            }

            aeButtonComponent aCom = button.GetComponent<aeButtonComponent>();
            if (aCom != null)
            {
                aCom.enabled = active;
            }
        }

        // Any non-null button reports success, even when none of these components was found.
        return true;
    }

    /// <summary>
    /// ボタンの色設定
    /// </summary>
    /// <param name="button">ボタン</param>
    /// <param name="color">色</param>
    /// <returns>成功フラグ</returns>
    public static bool SetButtonColor(GameObject button, eButtonColor color)
    {
        if (button == null)
            return false;

        AppButtonStyleComponent btCom = button.GetComponent<AppButtonStyleComponent>();
        if (btCom != null)
        {
            // The false argument is passed unchanged to SetButtonModeColor for both colours.
            switch (color)
            {
                case eButtonColor.ClearColor:
                    btCom.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
                    break;
                case eButtonColor.HalfColor:
                    btCom.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
                    break;
            }
        }
        else
        {
            // Without a style component, the enum becomes a sprite tint: white for ClearColor and
            // 50% grey for HalfColor, both fully opaque.
            Color temp_color = new Color(1f, 1f, 1f, 1f);
            switch (color)
            {
                case eButtonColor.ClearColor:
                    temp_color = new Color(1f, 1f, 1f, 1f);
                    break;
                case eButtonColor.HalfColor:
                    temp_color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    break;
            }

            return SetButtonColor(button, temp_color);
        }
        return true;
    }

    /// <summary>
    /// ボタンの色設定
    /// </summary>
    /// <param name="button">ボタン</param>
    /// <param name="color">色</param>
    /// <returns>成功フラグ</returns>
    public static bool SetButtonColor(GameObject button, Color color)
    {
        if (button == null)
            return false;

        // Fails when the object has no aeNGUISpriteExtend, so the enum overload can return false
        // in its fallback path.
        aeNGUISpriteExtend sprite = button.GetComponent<aeNGUISpriteExtend>();
        if (sprite == null)
        {
            return false;
        }

        sprite.color = color;
        return true;
    }

    /// <summary>
    /// ボタンの有効状態と色
    /// </summary>
    /// <param name="button">ボタン</param>
    /// <param name="active">有効/無効</param>
    /// <returns>成功フラグ</returns>
    public static bool SetActiveButtonStyle(GameObject button, bool active)
    {
        // A null button stops here, so no colour is applied.
        if (!SetButtonActive(button, active))
        {
            return false;
        }

        // Enabled buttons get ClearColor and disabled ones HalfColor.
        eButtonColor color = eButtonColor.ClearColor;
        if (!active)
        {
            color = eButtonColor.HalfColor;
        }

        return SetButtonColor(button, color);
    }

    /// <summary>
    /// ゲージ量を設定します。
    /// </summary>
    /// <param name="gauge">ゲージのスプライトスクリプト</param>
    /// <param name="value">現在値</param>
    /// <param name="max_value">最大値</param>
    /// <param name="gauge_max_width">ゲージの最大値での幅</param>
    public static bool SetGauge(aeNGUISpriteExtend gauge, float value, float max_value, float gauge_max_width)
    {
        // A null gauge or a non-positive full width returns false and leaves the gauge unchanged.
        if (gauge == null || gauge_max_width <= 0f)
        {
            return false;
        }

        float rate = 0f;
        // A zero or negative value or maximum gives rate 0, which hides the gauge below. The
        // division is only reached when both are positive.
        if (value > 0f && max_value > 0f)
        {
            rate = value / max_value;
        }
        else
        {
            rate = 0f;
        }
        rate = Mathf.Clamp(rate, 0f, 1f);

        if (rate > 0f)
        {
            gauge.gameObject.SetActive(true);
            // The width is truncated to an int. With value 30, maximum 120 and full width 200, the
            // rate is 0.25 and the width becomes 50.
            gauge.width = (int)(gauge_max_width * rate);
        }
        else
        {
            // 0%の時は幅が0になるとスプライトが固まって表示したままになることがあるので非表示
            gauge.gameObject.SetActive(false);
        }

        return true;
    }
}

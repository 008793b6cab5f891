/*
 * Runs a skin shop made of a vertical list of skin-name labels, one per entry of the player's shop
 * skin list, with the selected skin shown as a rotatable 3D preview. load_shop builds the labels
 * once. set_shop colours them by state and positions the list. Update then snaps the list and
 * steps the selection, and reload_preview_skin swaps the preview and the accept, back and
 * crown-lock elements. Label colour carries state: white for owned, orange for equipped,
 * half-white for locked. Later code reads this colour back instead of the skin data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class NUI_shop : MonoBehaviour {
    
    public Transform content;
    public Transform cur_skin;
    public Transform _SR_controller;
    public Transform shop_skins;
    public ScrollRect _SR;
    public ScrollRect _PREV_SR;

    public NUI_elements accept_btn;
    public NUI_elements back_btn;
    public NUI_elements crown_lock;
    public NUI_elements crown_lock_crown;
    
    /// <summary>
    /// 1-based label index once set_shop finishes. Values of 0 or above the label count make
    /// reload_preview_skin do nothing.
    /// </summary>
    public int selected_skin = 1;
    /// <summary>
    /// Seconds during which Update will not step the selection on its own. NUI_skin_select_this
    /// sets it to 0.5 when a label is tapped.
    /// </summary>
    public float select_hold;
    /// <summary>
    /// Height of one label row in list units. Every position formula here uses it.
    /// </summary>
    float skin_txt_size = 60;
    /// <summary>
    /// Set on the first load_shop so the labels are created only once. clear_shop leaves it true,
    /// so a later load_shop creates no new labels.
    /// </summary>
    bool loaded;
    public void clear_shop()
    {
        if (cur_skin)
        {
            Destroy(cur_skin.gameObject);
        }
        // Destroy takes effect at the end of the frame, so childCount still includes these labels
        // until then.
        foreach (Transform t in shop_skins)
        {
            Destroy(t.gameObject);
        }
    }
    public void reset_shop()
    {
        // The labels must exist before set_shop, which reaches them by GetChild(i).
        load_shop();
        set_shop();
    }   
    public void set_shop()
    {
        // When start_from_new_npc is set, the first skin not yet owned is unlocked and becomes the
        // selection. If all skins are owned, first_new_skin stays 0.
        int first_new_skin = 0;
        if (_S.LVLS.start_from_new_npc)
        {
            for (int i = 0; i < _S.PL.skins_SHOP.Count; i++)
            {
                if (!_S.PL.skins_SHOP[i].status)
                {
                    _S.PL.skins_SHOP[i].status = true;
                    first_new_skin = i;
                    break;
                }
            }
        }
        // Assumes label i matches skins_SHOP[i], which load_shop's creation order provides.
        for (int i = 0; i < _S.PL.skins_SHOP.Count; i++)
        {           
            if (_S.PL.skins_SHOP[i].status)
            {
                if (_S.PL.current_skin == _S.PL.skins_SHOP[i].GO)
                {
                    shop_skins.transform.GetChild(i).GetComponent<Text>().color = new Color(0.898f, 0.341f, 0.156f);
                    selected_skin = i;
                }
                else
                {
                    shop_skins.transform.GetChild(i).GetComponent<Text>().color = Color.white;
                }
                // This overrides the equipped index whenever a new skin was just unlocked.
                if (_S.LVLS.start_from_new_npc)
                {
                    selected_skin = first_new_skin;
                }
            }
            else
            {
                shop_skins.transform.GetChild(i).GetComponent<Text>().color = Color.white * 0.5f ;
            }
        }
        // The flag is cleared and saved together with the shop, so the unlock happens only once.
        if (_S.LVLS.start_from_new_npc)
        {
            _S.LVLS.start_from_new_npc = false;
            _S.SL.save_start_from();
            _S.SL.save_shop();
        }
        // Gives the list offset that brings label selected_skin, still 0-based here, to the
        // container origin. With 5 labels and index 0: 0 − 150 + 30 = −120, and label 0 sits at y
        // 120, so it ends up at 0.
        float set_pos_y = selected_skin * skin_txt_size
                        - shop_skins.transform.childCount * skin_txt_size * 0.5f
                        + skin_txt_size * 0.5f;
        shop_skins.transform.localPosition = new Vector3(0, set_pos_y, 0);
        accept_btn.status = NUI_elements._element_status.off;
        crown_lock.status = NUI_elements._element_status.off;
        crown_lock_crown.status = NUI_elements._element_status.off;
        // Converts the selection to the 1-based form that Update, select_this and
        // reload_preview_skin expect.
        selected_skin ++;
        reload_preview_skin();
    }    
    public void load_shop()
    {
        if (!loaded)
        {
            loaded = true;
            // Centres the labels on 0. With 5 skins, start_pos_y is −120, so labels sit at y 120,
            // 60, 0, −60 and −120 from top to bottom.
            float start_pos_y = _S.PL.skins_SHOP.Count * skin_txt_size * -0.5f + skin_txt_size * 0.5f;
            float skin_off = 0;
            // The height covers the span between the first and last labels plus 650 units of
            // padding.
            shop_skins.GetComponent<RectTransform>().sizeDelta = new Vector2(270, (_S.PL.skins_SHOP.Count - 1) * skin_txt_size + 50 + 600);
            foreach (player._skin skin in _S.PL.skins_SHOP)
            {
                GameObject go = (GameObject)Instantiate(_S.IC.UI.skin_name, default(Vector3), Quaternion.identity);
                go.transform.parent = shop_skins;
                go.transform.localEulerAngles = default(Vector3);
                go.transform.localPosition = new Vector3(0, -start_pos_y - skin_off, 0);
                go.transform.localScale = new Vector3(1, 1, 1);
                List<string> ids = new List<string>();
                ids.Add(skin.GO.name);
                // The skin prefab's name is the only string ID handed to the label's get_string.
                go.GetComponent<get_string>().set_ID(ids);
                skin_off += skin_txt_size;
            }
        }
    }
    void LateUpdate()
    {
        if (cur_skin)
        {
            // The preview's yaw mirrors the scroll controller's x, one degree per unit. Wrapping
            // by 7200, which is 20 full turns, keeps x bounded without changing the angle.
            cur_skin.transform.localEulerAngles = new Vector3(0, -_SR_controller.localPosition.x, 0);
            if (_SR_controller.localPosition.x > 7200)
            {
                _SR_controller.localPosition = new Vector3(_SR_controller.localPosition.x - 7200, 0, 0);
            }
            if (_SR_controller.localPosition.x < -7200)
            {
                _SR_controller.localPosition = new Vector3(_SR_controller.localPosition.x + 7200, 0, 0);
            }
        }
    }
    public void select_this()
    {
        if (_S.NUI.shop.active)
        {
            // Converts the 1-based selection to a list index. Nothing happens while the shop is
            // inactive.
            _S.PL.current_skin = _S.PL.skins_SHOP[selected_skin - 1].GO;
            _S.PL.reload_hero();
            _S.SL.save_shop();
        }
    }

    void reload_preview_skin()
    {        
        _S.AU.play(_S.AU.WOF.click);
        print("selected_skin " + selected_skin); 
        crown_lock.status = NUI_elements._element_status.off;
        crown_lock_crown.status = NUI_elements._element_status.off;
        // Out-of-range selections leave the old preview and buttons as they are.
        if (selected_skin > 0 & selected_skin <= shop_skins.childCount)
        {
            // скины
            if (cur_skin)
            {
                Destroy(cur_skin.gameObject);
            }
            player._skin skin = _S.PL.skins_SHOP[selected_skin - 1];
            // Each change destroys the old preview and creates a new one from the skin's
            // shop_skin_GO under content.
            GameObject go = (GameObject)Instantiate(skin.shop_skin_GO, default(Vector3), Quaternion.identity);
            go.transform.parent = content;
            go.transform.localPosition = default(Vector3);
            go.transform.localEulerAngles = default(Vector3);
            go.transform.localScale = new Vector3(1, 1, 1);
            cur_skin = go.transform;
            MeshRenderer MR = cur_skin.GetComponent<MeshRenderer>();
            // The label colour decides the buttons. Only white (r 1.0) passes the 0.9 test. The
            // equipped orange (r about 0.898) and the locked grey (r 0.5) both take the else
            // branch.
            Color skin_sel_color = shop_skins.transform.GetChild(selected_skin - 1).GetComponent<Text>().color;
            if (skin_sel_color.r > 0.9f)
            {
                // кнопка выбора       
                accept_btn.status = NUI_elements._element_status.on;
                accept_btn.gameObject.active = true;
                // When the other button is on, this hands the visible state over: this button gets
                // phase 1 and press_this, and the other is reset to phase 0 and off.
                if (back_btn.status==NUI_elements._element_status.on)
                {
                    accept_btn.phase = 1;
                    accept_btn.press_this();
                    back_btn.phase = 0; 
                    back_btn.status = NUI_elements._element_status.off; 
                }
            }
            else
            {
                // Кнопка покупки
                back_btn.status = NUI_elements._element_status.on;
                back_btn.gameObject.active = true;
                if (accept_btn.status == NUI_elements._element_status.on)
                {
                    back_btn.phase = 1;
                    back_btn.press_this();
                    accept_btn.phase = 0;
                    accept_btn.status = NUI_elements._element_status.off;                    
                }
            }
            // Only the grey, locked label is below 0.55. Its preview gets an outline, and one of
            // two lock elements is shown depending on whether the decoded crown count reaches
            // skin.crowns.
            if (skin_sel_color.r < 0.55f)
            {
                MR.material.SetFloat("_Outline", 0.018f);
                // надпись купить
                if (skin.crowns <= quavevan.decod(_S.PL.crown_count))
                {
                    if (!crown_lock.gameObject.active)
                    {
                        crown_lock.gameObject.active = true;
                    }
                    else
                    {
                        crown_lock.press_this();
                    }
                    crown_lock.status = NUI_elements._element_status.on;
                }
                else
                {
                    // Shows progress as the decoded crown count over the price, for example 3/10.
                    crown_lock_crown.transform.GetChild(0).GetComponent<Text>().text = quavevan.decod(_S.PL.crown_count) + "/" + skin.crowns;
                    if (!crown_lock_crown.gameObject.active)
                    {
                        crown_lock_crown.gameObject.active = true;
                    }
                    else
                    {
                        crown_lock_crown.press_this();
                    }
                    crown_lock_crown.status = NUI_elements._element_status.on;
                }
                                
            }
            else
            {
                MR.material.SetFloat("_Outline", 0f);
            }
            // Restarts the preview scroll at its left end with a rightward push of 500 on each
            // change.
            _PREV_SR.horizontalNormalizedPosition = 0;
            _PREV_SR.velocity = new Vector2(500, 0);
        }        
    }           
    void Update()
    {
        // Same centring offset as in set_shop, using the 1-based selection: the list position at
        // which the selected label sits at the origin.
        float own_pos_y = (selected_skin-1) * skin_txt_size
                        - shop_skins.transform.childCount * skin_txt_size * 0.5f
                        + skin_txt_size * 0.5f;
        float cur_pos_y = shop_skins.localPosition.y;
        int old_select = selected_skin;
        // During a tap hold the selection is frozen. The hold ends when time runs out or the list
        // is within half a row of the tapped label, and then the preview reloads.
        if (select_hold>0)
        {
            select_hold -= Time.unscaledDeltaTime;
            if (select_hold <= 0 | Mathf.Abs(own_pos_y - cur_pos_y) < skin_txt_size * 0.5f)                
            {
                select_hold = 0;
                reload_preview_skin();
            }
        }
        // Once the list drifts more than half a row from the selected label, the selection moves
        // one step per frame toward it, within 1..childCount.
        if (select_hold == 0)
        {
            if (cur_pos_y < own_pos_y - skin_txt_size * 0.5f & selected_skin > 1)
            {
                selected_skin--;
            }
            if (cur_pos_y > own_pos_y + skin_txt_size * 0.5f & selected_skin < shop_skins.childCount)
            {
                selected_skin++;
            }
        }
        // With no change, a spring pulls the list toward the selected label. Being 20 units off
        // gives a velocity of 500 back toward it, and during a hold this same spring scrolls to
        // the tapped label.
        if (old_select == selected_skin)
        {
            float mod_dist = cur_pos_y - own_pos_y;
            _SR.velocity = new Vector2(0, -mod_dist * 25);
        }
        else
        {
            // The spring is stopped when the selection changes, so the next frame starts from the
            // new target.
            _SR.velocity = new Vector2();
            reload_preview_skin();
        }
    }
}

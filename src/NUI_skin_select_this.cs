/*
 * Handles a tap on a label. It finds this label's sibling index and, if that label is not already
 * selected, stores it as the shop's 1-based selection with a half-second hold so that NUI_shop's
 * Update scrolls to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NUI_skin_select_this : MonoBehaviour {

	public void select_this()
    {
        NUI_shop SHOP = _S.NUI.shop.GetComponent<NUI_shop>();
        int self_N = 0;
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.parent.GetChild(i).gameObject == gameObject)
            {
                self_N = i;
                break;
            }
        }
        if (SHOP.selected_skin != self_N+1)
        {
            SHOP.selected_skin = self_N + 1;
            SHOP.select_hold = 0.5f;
        }
    }
}

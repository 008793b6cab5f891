/*
 * Defines a Button subclass carrying an integer lvl. While the button is held it accumulates frame
 * time in timer_delegate, and it clears that value on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
public class NUI_weapon_btn : Button , IPointerClickHandler{

    public int lvl;
   
    float timer_delegate;

    void Start () {
		
	}

    void Update()
    {        

        if (IsPressed())
        {
            timer_delegate += Time.deltaTime;
            if (timer_delegate > 0.1f)
            {
            }
        }
        else
        {            
            timer_delegate = 0;
        }
    }
    public override void OnPointerClick(PointerEventData eventData)
    {        
        // Runs the Button's own click handling so that onClick listeners still fire.
        base.OnPointerClick(eventData);
        if (transform.GetChild(0).gameObject.active)
        {
        }
    }
}

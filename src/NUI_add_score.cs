/*
 * Floating score label taken from a pool. When enabled, it is placed one unit above the hero bike
 * inside the addscore rect and given a random upward velocity that eases to zero. It shrinks along
 * a curve of its remaining life. After about two-thirds of a second it returns to the pool parent
 * and deactivates.
 */
using UnityEngine;

public class NUI_add_score : MonoBehaviour {

public RectTransform RT;
Vector3 Veloc;
float life;



void OnEnable () 
{
if ((_S.PL) && (_S.PL.HeroBikeT))
	{
	Vector2 screen_point = RectTransformUtility.WorldToScreenPoint(Camera.main, _S.PL.HeroBikeT.position+new Vector3(0,1,0) );

	Vector3 world_point;
	if (RectTransformUtility.ScreenPointToWorldPointInRectangle (_S.POOL.addscore, screen_point, Camera.main, out world_point )) 
		{
		RT.position = world_point;
		}
	}

Veloc = new Vector3 (Random.Range (-250f,250f), Random.Range (300f,500f), 0);
life = 1;	
}


void Update () 
{
RT.localPosition += Veloc*Time.deltaTime;

Veloc = Vector3.Lerp (Veloc, Vector3.zero, Time.deltaTime* 10);

// life starts at 1 and falls by 1.5 per second, so a label lasts about 0.67 s.
life -= Time.deltaTime*1.5f;
if (life<0) 
	{
	RT.parent = _S.POOL.addscore_pool;
	gameObject.active = false;
	}
	
RT.localScale = new Vector3(_S.POOL.addscore_scale.Evaluate(life), _S.POOL.addscore_scale.Evaluate(life), _S.POOL.addscore_scale.Evaluate(life));

// INTERPOLATION //------
foreach (Transform T2 in _S.POOL.addscore) 
	if (T2!=RT)	
		{	
		// A label that sits above a sibling but less than 30 units above it is pushed to exactly
		// 30 above, so labels that rise together stack instead of overlapping.
		if ((RT.localPosition.y> T2.localPosition.y ) && 
			((RT.localPosition.y-30) < T2.localPosition.y)) 
			RT.localPosition = new Vector3(RT.localPosition.x, T2.localPosition.y+30,0);
		}
//--------------------		


}// Update -------
}//c
